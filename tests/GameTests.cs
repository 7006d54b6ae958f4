// The game scene's jobs (play, win, tutorials, power-ups, shop, pause) and the rules they rest on, played through the example's commands.
using System.Linq;
using Example;
using UnityEngine;
using UnityHost;
using Xunit;

public class GameTests : SceneTest
{
	static NewMapData Map(string id, NewMapData from = null)
	{
		for (NewMapData m = from ?? Maps.First; m != null; m = m.child_right)
		{
			if (m.mapID == id) return m;
			if (m.child_up != null && Map(id, m.child_up) != null) return Map(id, m.child_up);
		}
		return null;
	}

	// The app starts: the logo with its kept singletons (music, sounds, the store), then the map screen.
	static void Launch()
	{
		Engine.LoadScene(Scenes.Logo);
		Run("wait 1.1");
	}

	// The game scene on that map, as the play dialog loads it.
	static void Load(string id)
	{
		SceneParams.currentMap = Map(id);
		Engine.LoadScene(Constants.GameSceneName);
		Engine.Step();
	}

	// Tap to continue, the camera's flight, a second's pause and GO: the car has just set off.
	static Player Go()
	{
		Run("press tap_to_continue", "wait 3.55");
		return Car;
	}

	static Player Car { get { return Object.FindObjectOfType<Player>(); } }

	static int Count(int type) { return PowerupLoader.LoadPowerupData(type).count; }

	static void Give(int type, int count)
	{
		PowerUpItem item = PowerupLoader.LoadPowerupData(type);
		item.count = count;
		item.SaveData();
	}

	static bool Active(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name == name || t.name == name + "(Clone)"); }

	static float Heading(Player car) { return (float)(System.Math.Atan2(car.transform.forward.x, car.transform.forward.z) * 180 / System.Math.PI); }

	[Fact]
	public void Play()
	{
		Launch();
		Run("press play_intro", "wait 2", "tapon MAP_1", "press play");
		Run("wait 2.1");
		Assert.Equal(Map(Constants.MAP_TUTORIAL).tileData.Length, Object.FindObjectsOfType<NewTile>().Length);
		Run("press got_it");
		Transform cam = Camera.main.transform;
		Assert.True(cam.position.y >= 50f, "the camera waits high above the level");
		Assert.Contains("button tap_to_continue", Show());

		Run("press tap_to_continue", "wait 3.1");
		Assert.Equal(25f, cam.position.y, 3);
		string screen = Show();
		Assert.Contains("text go: GO!", screen);
		Assert.Contains("car at 0 0.5 -5, parked", screen);
		Assert.DoesNotContain("text star_1", screen);

		Run("wait 0.75");
		Player car = Car;
		Assert.True(car.isDriving);
		Assert.Contains("text star_1: *", Show());
		Assert.Equal(0f, Heading(car), 1);
		// After the intro the camera follows the car, 6 behind it, within the map's bounds.
		Assert.Equal(car.transform.position.z - 6f, cam.position.z, 2);

		Run("hold 0.2");
		Assert.InRange(Heading(car), 45f, 75f);
		CameraBounds bounds = cam.GetComponent<CameraBounds>();
		Assert.Equal(Mathf.Clamp(car.transform.position.x, bounds.topLeft.x, bounds.bottomRight.x), cam.position.x, 2);

		Run("wait 0.5");
		Assert.True(car == null, "the car is gone");
		Assert.True(Active("explosion"), "it exploded on the wall");
		Assert.False(Active("coin"), "the coin was taken");
		Run("wait 0.75");
		Assert.Contains("car at 0 0.5 -5, parked", Show());
		Assert.True(Active("coin"), "a new run shows the coins again");
		Assert.DoesNotContain("text star_1", Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Win()
	{
		Launch();
		Load(Constants.MAP_TUTORIAL);
		Run("wait 2.1", "press got_it");
		Go();
		Run("wait 1");
		string screen = Show();
		Assert.Contains("dialogs, top first: winner, backdrop", screen);
		Assert.Contains("top dialog shows: star_1\n", screen);
		Assert.Equal(1, PrefsHelper.getCollectedCoins(Constants.MAP_TUTORIAL));
		string firstFinish = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + Constants.MAP_TUTORIAL, "");
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(Constants.MAP_TUTORIAL), 24 * 3600 - 60, 24 * 3600);

		Run("wait 0.25", "press replay");
		screen = Show();
		Assert.DoesNotContain("dialogs", screen);
		Assert.Contains("scene test2, time scale 1", screen);
		Assert.Contains("button tap_to_continue", screen);
		Go();
		Run("wait 1");
		Assert.Contains("dialogs, top first: winner, backdrop", Show());
		Assert.Equal(firstFinish, EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + Constants.MAP_TUTORIAL, ""));

		// Closing the winner dialog goes back to the map, where the next map is now enabled.
		Run("wait 0.25", "press close", "wait 0.5");
		screen = Show();
		Assert.Contains("scene new_menu, time scale 1", screen);
		Assert.Contains("map MAP_1 at 0: last_played, number 1, stars star_on", screen);
		Assert.Contains("map MAP_2 at 6: never_played, number 2", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Tutorials()
	{
		Load(Constants.MAP_TUTORIAL);
		Assert.Contains("text tutorial: Hold the screen to turn right", Show());
		Run("wait 1.5", "press got_it");
		Assert.True(Active("tutorial_1"), "the got-it button works only after 2 seconds");
		Run("wait 0.6", "press got_it");
		Assert.False(Active("tutorial_1"));
		Assert.Contains("button tap_to_continue", Show());

		Load(Constants.MAP_2);
		Assert.Contains("text tutorial: Collect the stars on your way to the finish", Show());

		// The power-up tutorials show to a player who has that power-up, and end when it is used.
		Give(POWERUP.MAGNET, 1);
		Load(Constants.MAP_WITH_MAGNET);
		Go();
		Assert.Contains("text tutorial: Tap the magnet: it pulls the stars to you", Show());
		Assert.Null(Car);
		Run("press magnet", "wait 1.1");
		Assert.False(Active("tutorial_magnet"));
		Assert.NotNull(Car);

		// On the slow-motion and shield maps it shows after the first crash.
		Load(Constants.MAP_WITH_SHIELD);
		Go();
		Run("hold 0.3", "wait 1.5");
		Assert.DoesNotContain("text tutorial", Show());
		Assert.NotNull(Car);

		Give(POWERUP.SLOWMOTION, 1);
		Load(Constants.MAP_WITH_SLOWMO);
		Go();
		Run("hold 0.1", "wait 1.5");
		Assert.Contains("text tutorial: Tap the slow motion to slow the time down", Show());
		Assert.Null(Car);
		Run("press slowmo", "wait 1.8");
		Assert.False(Active("tutorial_slowmo"));
		Assert.NotNull(Car);
		Assert.True(PrefsHelper.wasTutorialDone() && PrefsHelper.wasTutorialSlowMotionDone() && !PrefsHelper.wasTutorialShieldDone());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PowerUps()
	{
		PrefsHelper.setTutorialDone();
		Give(POWERUP.MAGNET, 2);
		Give(POWERUP.SHIELD, 1);
		Give(POWERUP.SLOWMOTION, 3);
		Load(Constants.MAP_WITH_MAGNET);
		Assert.Contains("button slowmo \"3\": can press", Show());
		Player car = Go();
		// The camera follows the car within the map's bounds: here it stops at their right edge.
		Assert.Equal(8f, car.transform.position.x, 1);
		Assert.Equal(Camera.main.GetComponent<CameraBounds>().bottomRight.x, Camera.main.transform.position.x);

		// Shield: a crash throws the car back instead of blowing it up.
		Run("press shield");
		Assert.Contains("text shield_activated: shield activated!", Show());
		Run("hold 0.3");
		Run("wait 1");
		Assert.True(car != null, "the shield saved the car");

		// Slow motion: the time runs at 0.6.
		Run("press slowmo");
		Assert.Equal(0.6f, Time.timeScale);

		// Magnet: the coins within reach fly to the car; those further away wait till it comes near.
		Load(Constants.MAP_WITH_MAGNET);
		car = Go();
		Run("press magnet", "wait 0.1");
		CoinTile[] far = Object.FindObjectsOfType<CoinTile>().Where(c => !c.isTaken).ToArray();
		Assert.Equal(2, far.Length);
		Assert.All(far, c => Assert.Equal(-8f, c.coin.transform.position.x));
		while (car.transform.position.x > 0f) Engine.Step();
		Assert.All(far, c => Assert.True(c.coin.transform.position.x > -7f, "pulled while the car is still on the ground"));
		Run("wait 0.4");
		Assert.Equal(3, GameSystem.instance.collectedCoins);

		// Each use spends one and saves the count; the used buttons give way to their marks.
		Assert.Equal(new[] { 1, 0, 2 }, new[] { Count(POWERUP.MAGNET), Count(POWERUP.SHIELD), Count(POWERUP.SLOWMOTION) });
		string screen = Show();
		Assert.Contains("text magnet_used: magnet on", screen);
		Assert.DoesNotContain("button magnet", screen);

		// With none left, a click opens the shop on that power-up's tab.
		Run("press shield");
		screen = Show();
		Assert.Contains("dialogs, top first: shop, backdrop", screen);
		Assert.Contains("text warning: Not enought Shields! Do you want to buy some?", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KeyShowsNotAvailableAndKeepsTheKeys()
	{
		Give(POWERUP.KEY, 2);
		Load(Constants.MAP_RATE_1);
		Run("press key");
		Assert.Contains("dialogs, top first: not_available, backdrop", Show());
		Assert.Equal(2, Count(POWERUP.KEY));
		Assert.Contains("button key \"2\": can press", Show());
	}

	[Fact]
	public void Shop()
	{
		// Before the store has answered, the items of the tab have their counts and discounts but no price.
		Engine.LoadScene(Scenes.Logo);
		Object.FindObjectOfType<Purchaser>().enabled = false;
		Load(Constants.MAP_RATE_1);
		Run("press shield");
		string screen = Show();
		Assert.Contains("text description: Shield protects you from crash.", screen);
		Assert.Contains("button item_1 \"x 10 | BUY\": can press", screen);
		Assert.Contains("button item_2 \"x 33 | 10% OFF | BUY\": can press", screen);
		Run("wait 0.25", "press item_2");
		Assert.Contains("dialogs, top first: purchase_error, backdrop, shop", Show());
		Assert.Equal(0, Count(POWERUP.SHIELD));
	}

	[Fact]
	public void Pause()
	{
		Launch();
		Load(Constants.MAP_RATE_1);
		Go();
		Run("key escape");
		Assert.Contains("scene test2, time scale 0\ndialogs, top first: pause, backdrop", Show());
		Run("wait 0.25", "press restart");
		string screen = Show();
		Assert.Contains("scene test2, time scale 1", screen);
		Assert.DoesNotContain("dialogs", screen);
		Assert.Contains("button tap_to_continue", screen);
		Assert.Null(Car);

		Run("key escape", "wait 0.25", "press menu", "wait 0.1");
		Assert.Contains("scene new_menu, time scale 1", Show());
		Assert.Empty(Engine.Errors);
	}

	static Obstacle[] Barriers(string colour) { return Object.FindObjectsOfType<Obstacle>().Where(o => o.CompareTag(colour)).ToArray(); }

	[Fact]
	public void ARampCarriesTheCarOverTheWaterThatSinksItOtherwise()
	{
		Load(Constants.MAP_WITH_SLOWMO);
		Player car = Go();
		float highest = 0f;
		for (int i = 0; i < 60 && car != null && car.transform.position.z < 4f; i++)
		{
			Engine.Step();
			if (car != null) highest = Mathf.Max(highest, car.transform.position.y);
		}
		Assert.True(car != null, "the car landed beyond the water");
		Assert.True(highest > 2f, "it flew over it");
		Run("wait 0.75", "press replay");

		car = Go();
		Run("hold 0.1", "wait 0.2");
		Assert.True(car.transform.position.y < 0f, "the car sinks");
		Run("wait 0.2");
		Assert.True(car == null);
		Assert.True(Active("splash") && !Active("explosion"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnIceTheCarSlidesInsteadOfTurning()
	{
		Load(Constants.MAP_WITH_SHIELD);
		Assert.DoesNotContain(Object.FindObjectsOfType<Obstacle>(), o => o.isOn);
		Player car = Go();
		while (car.transform.position.z < -0.9f) Engine.Step();
		Run("hold 0.05");
		float onIce = Heading(car);
		Assert.InRange(onIce, 0.5f, 3f);
		Assert.True(car.carObject.localEulerAngles.y > onIce + 2f, "the body slides sideways");
		Run("wait 0.1");
		Assert.True(Heading(car) > onIce + 2f, "off the ice the car turns as it slid");
	}

	[Fact]
	public void AButtonSwitchesTheObstaclesOfItsColour()
	{
		Load(Constants.MAP_BEFORE_SHIELD);
		Player car = Go();
		Assert.True(Barriers("Green").All(o => o.isOn) && Barriers("Red").All(o => o.isOn));
		Run("wait 0.25");
		Assert.True(car.transform.position.z > 1f, "the car crossed the green button");
		Assert.True(Barriers("Green").All(o => !o.isOn) && Barriers("Red").All(o => o.isOn));
		Run("wait 0.2");
		Assert.True(car == null, "the red barrier stopped it");
		Assert.True(Active("explosion"));
		Run("wait 1.1");
		Assert.True(Barriers("Green").All(o => o.isOn), "a new run raises them again");
	}

	[Fact]
	public void LeavingTheMapEndsTheRun()
	{
		// The car's row has a gap in the wall: past the coin, its last tile, the car is out of the map.
		Load(Constants.MAP_3);
		Player car = Go();
		Run("wait 0.2");
		Assert.Equal(1, GameSystem.instance.collectedCoins);
		Assert.True(car != null, "on the coin's tile the car is still in");
		Run("wait 0.1");
		Assert.True(car == null, "out through the gap, the run ends");
		Assert.True(Active("explosion"));
	}

	[Fact]
	public void AMapWithWaterAndBigWallsOnItsEdgesLoadsAndKnowsItsInside()
	{
		NewMapData edges;
		using (Engine.BuildPrefabs())
		{
			edges = Maps.Map("EDGES", new[] {
				"~~..B",
				"~>...",
				".....",
				"..B.." }, new Material { name = "ground" });
		}
		SceneParams.currentMap = edges;
		Engine.LoadScene(Constants.GameSceneName);
		Engine.Step();
		Assert.Empty(Engine.Errors);
		Assert.Equal(edges.tileData.Length, Object.FindObjectsOfType<NewTile>().Length);
		// The start tile is inside the map (a tile in its row and column); beyond the map's edge is outside.
		Assert.True(GameSystem.instance.isCarInMap(NewGameCreator.AreaPozToObject(new Vector2(1, 2), 5, 4)));
		Assert.False(GameSystem.instance.isCarInMap(NewGameCreator.AreaPozToObject(new Vector2(7, 2), 5, 4)));
	}
}
