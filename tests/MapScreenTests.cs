// The jobs of the logo and map screens, played through the example's commands as a player would.
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityHost;
using Xunit;

/// <summary>
/// Each test saves progress through PrefsHelper before loading a scene through Engine, then drives
/// it with Run commands and checks the text Show reports; after changing saved progress mid-test,
/// the tests load the map scene again before checking it.
/// </summary>
public class MapScreenTests : SceneTest
{
	// The app starts: the logo, then the map screen, settled.
	static void Launch()
	{
		// The logo is still up at 0.9 s and the menu is showing by 1.1 s (see Start), so waiting
		// 1.4 s leaves the map scene loaded and its first frames run.
		Engine.LoadScene(Scenes.Logo);
		Run("wait 1.4");
	}

	// A map won with this many coins, saved as the game scene saves it.
	static void Finish(string id, int coins) { PrefsHelper.setCollectedCoins(id, coins); }

	// The active object of that name, or null.
	static GameObject Find(string name)
	{
		// FindObjectsOfType returns only active objects, so an inactive or destroyed object gives
		// null; names of instantiated prefabs carry Unity's "(Clone)" suffix, as callers pass
		// them.
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).FirstOrDefault();
	}

	/// <summary>
	/// Type is the int of POWERUP_TYPE; the tests add up types 0, 1 and 2 as the power-ups a chest
	/// can give.
	/// </summary>
	static int Count(int type) { return PowerupLoader.LoadPowerupData(type).count; }

	/// <summary>
	/// Sets the saved count to the given value rather than adding to it.
	/// </summary>
	static void Give(int type, int count)
	{
		PowerUpItem item = PowerupLoader.LoadPowerupData(type);
		item.count = count;
		item.SaveData();
	}

	// The maps up to the gate finished with 4 stars, 2 short of its limit of 6: the gate is locked.
	static void LockedGateInView()
	{
		// Stars add up to 1 + 1 + 2 + 0 = 4, and the Gate test shows 2 missing; finishing
		// MAP_WITH_SLOWMO here, even with 0 coins, starts its gate timer, which Gate then reads as
		// just under 24 hours.
		Finish(Constants.MAP_TUTORIAL, 1);
		Finish(Constants.MAP_2, 1);
		Finish(Constants.MAP_3, 2);
		Finish(Constants.MAP_WITH_SLOWMO, 0);
		// With the chest after MAP_3 opened, the next map is reachable; MapScreen shows MAP_4
		// staying disabled while that chest is shut.
		PrefsHelper.setTreasureAsOpened(Constants.MAP_3);
		// Camera at 24 keeps the gate at 30 on screen, so "tapon gate" can hit it right after
		// Launch.
		PrefsHelper.setCameraX(24);
		Launch();
	}

	[Fact]
	public void Start()
	{
		Engine.LoadScene(Scenes.Logo);
		Run("wait 0.9");
		// The logo scene is still showing at 0.9 s but has moved on to new_menu by 1.1 s.
		Assert.StartsWith("scene logo", Show());
		Run("wait 0.2");
		Assert.StartsWith("scene new_menu", Show());
		// After a second pass through map and logo, each of these objects is expected once, not
		// once per load.
		Engine.LoadScene(Constants.MapSelectName);
		Engine.LoadScene(Scenes.Logo);
		Run("wait 1.1");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MusicPlayer>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundSystem>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Purchaser>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ScreenMaterialUpdate>());
		// One AudioSource each, so the Sound test's GetComponent reads the source that actually
		// plays.
		Assert.Single(MusicPlayer.instance.GetComponents<AudioSource>());
		Assert.Single(SoundSystem.instance.GetComponents<AudioSource>());
	}

	[Fact]
	public void MapScreen()
	{
		Finish(Constants.MAP_TUTORIAL, 1);
		Finish(Constants.MAP_2, 1);
		// Marking MAP_2 as played and last played makes it show last_played instead of enabled.
		PrefsHelper.setPlayed(Constants.MAP_2);
		PrefsHelper.setLastPlayedGame(Constants.MAP_2);
		Finish(Constants.MAP_3, 3);
		Launch();
		string show = Show();
		// 1 + 1 + 3 coins give the 5 stars.
		Assert.Contains("text stars: 5", show);
		// Maps sit 6 apart along x, with the treasure at 18 and the gate at 30 in between; MAP_2's
		// 1 coin shows one star on and one off.
		Assert.Contains("map MAP_1 at 0: enabled, number 1, stars star_on\n", show);
		Assert.Contains("map MAP_2 at 6: last_played, number 2, stars star_on star_off\n", show);
		Assert.Contains("map MAP_3 at 12: enabled, number 3, stars star_on star_on star_on", show);
		// MAP_3 was just finished and its chest is still shut, so the map after it waits; the gate after that is not reached.
		Assert.Contains("map MAP_4 at 24: disabled, stars", show);
		Assert.Contains("treasure at 18: treasure_enabled, closed", show);
		// Not yet reached, the gate is gate_disabled with star_off; LockedGateInView shows the
		// reached state, gate_locked with star_on, even with fewer stars.
		Assert.Contains("gate at 30: gate_disabled, locked, star star_off, limit 6", show);
		Run("drag -1900", "wait 2", "drag -1900", "wait 2");
		// Two long drags still stop the camera at 30, the locked gate's x.
		Assert.Contains("camera at 30", Show());

		// All of it finished: the camera stops 20 short of the to-be-continued mark.
		foreach (string id in new[] { Constants.MAP_WITH_SLOWMO, Constants.MAP_BEFORE_SHIELD, Constants.MAP_WITH_SHIELD, Constants.MAP_BEFORE_MAGNET })
			Finish(id, 3);
		// Opening MAP_3's chest too lets the map after it leave the disabled state it had above.
		PrefsHelper.setTreasureAsOpened(Constants.MAP_3);
		Engine.LoadScene(Constants.MapSelectName);
		// The short wait lets the reloaded scene build before the drags; three drags are needed to
		// travel from the start to the stop at 60.
		Run("wait 0.1", "drag -1900", "wait 2", "drag -1900", "wait 2", "drag -1900", "wait 2");
		show = Show();
		Assert.Contains("map MAP_4 at 24: enabled, number 4", show);
		Assert.Contains("map MAP_7 at 51: never_played, number 7", show);
		Assert.Contains("gate at 30: open", show);
		Assert.Contains("camera at 60", show);
	}

	[Fact]
	public void Scroll()
	{
		Launch();
		// A 480-pixel drag leaves the camera between 10 and 11 at release; over the next second it
		// keeps coasting at least 1 further but not past 30.
		Run("drag -480");
		float released = Camera.main.transform.position.x;
		Assert.InRange(released, 10f, 11f);
		Run("wait 1");
		float coasted = Camera.main.transform.position.x;
		Assert.InRange(coasted, released + 1f, 30f);
		// background_2 is checked at a fixed x of 56 after the camera has moved.
		Assert.Equal(56f, Find("background_2").transform.position.x);
		// A drag right longer than the distance travelled brings the camera back to its stop at 0.
		Run("drag 1800", "wait 2");
		Assert.Contains("camera at 0", Show());
	}

	[Fact]
	public void ChooseALevel()
	{
		Finish(Constants.MAP_TUTORIAL, 1);
		Finish(Constants.MAP_2, 2);
		Finish(Constants.MAP_3, 2);
		Launch();
		// Run returns text, and tapping MAP_3 is expected to leave it empty.
		Assert.Equal("", Run("tapon MAP_3"));
		string show = Show();
		Assert.Contains("dialogs, top first: play_game, backdrop", show);
		Assert.Contains("text label: Level 3", show);
		// MAP_3's 2 coins show star_1 and star_2 in the play dialog.
		Assert.Contains("top dialog shows: star_1 star_2\n", show);
		// The wait comes before the press, past the 0.2 s after opening in which a close is
		// ignored.
		Run("wait 0.3", "press play");
		Assert.StartsWith("scene test2", Show());
		// Play loads scene test2 with SceneParams.currentMap set to the tapped map.
		Assert.Equal(Constants.MAP_3, SceneParams.currentMap.mapID);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1");
		// Back on the map, the camera stands at 6, not at 0.
		Assert.Contains("camera at 6", Show());
	}

	[Fact]
	public void Treasure()
	{
		Finish(Constants.MAP_TUTORIAL, 1);
		Finish(Constants.MAP_2, 1);
		Finish(Constants.MAP_3, 3);
		Launch();
		// MAP_3's 3 coins make the chest at 18 tappable, while MAP_4 stays disabled until that
		// chest is opened.
		Assert.Contains("map MAP_4 at 24: disabled", Show());
		Run("tapon treasure", "wait 0.5");
		string show = Show();
		Assert.Contains("dialogs, top first: treasure_opened, backdrop", show);
		Assert.Contains("text title: Slow motion", show);
		Assert.Contains("top dialog shows: slow_motion\n", show);
		Assert.Contains("treasure at 18: treasure_enabled, opened", show);
		Assert.Contains("map MAP_4 at 24: never_played, number 4", show);
		// The first chest gave one slow motion.
		Assert.Equal(1, Count((int)POWERUP_TYPE.SLOWMOTION));

		Finish(Constants.MAP_WITH_SLOWMO, 3);
		Finish(Constants.MAP_BEFORE_SHIELD, 1);
		Finish(Constants.MAP_WITH_SHIELD, 1);
		Finish(Constants.MAP_BEFORE_MAGNET, 1);
		// "tapon treasure" hits the chest on screen, so the camera x chooses it: 36 gives the
		// Magnet chest, 54 the Shield chest.
		PrefsHelper.setCameraX(36);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1", "tapon treasure", "wait 0.5");
		Assert.Contains("text title: Magnet", Show());
		Assert.Equal(1, Count((int)POWERUP_TYPE.MAGNET));
		PrefsHelper.setCameraX(54);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1", "tapon treasure", "wait 0.5");
		Assert.Contains("text title: Shield", Show());
		Assert.Equal(1, Count((int)POWERUP_TYPE.SHIELD));

		// A fourth chest (the first shut again) gives one of the three at random.
		PlayerPrefs.DeleteKey(PrefsHelper.PREF_SURPRISE + Constants.MAP_BEFORE_MAGNET);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1", "tapon treasure", "wait 0.5");
		// One each from the three named chests plus the random prize makes 4 across types 0 to 2;
		// no key was given.
		Assert.Equal(4, Count(0) + Count(1) + Count(2));
		Assert.Equal(0, Count((int)POWERUP_TYPE.KEY));
	}

	[Fact]
	public void Gate()
	{
		LockedGateInView();
		// Once reached, the gate is gate_locked with star_on, and the first of its two roads is
		// enabled.
		Assert.Contains("gate at 30: gate_locked, locked, star star_on, limit 6, roads road_enabled road_disabled", Show());
		Assert.Contains("map MAP_5 at 36: disabled", Show());
		Run("tapon gate");
		string show = Show();
		Assert.Contains("dialogs, top first: gate, backdrop", show);
		Assert.Contains("text missing_stars: 2", show);
		// The timer started when MAP_WITH_SLOWMO was finished during setup; only the first digit
		// of the seconds is matched, which allows for the time taken by the test.
		Assert.Contains("text timer: 23 : 59 : 5", show);

		// Watching the ad takes 4 hours off, bringing it to just under 20 hours, and greys the
		// button.
		Run("press watch_ad", "wait 1");
		Assert.Contains("text timer: 19 : 59 : 5", Show());
		Assert.Contains("button watch_ad \"-4 HOURS\": can't press", Show());
		// The saved time till opening lies within 10 s under 20 hours, so the 4 hours were written
		// to prefs.
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(Constants.MAP_WITH_SLOWMO), 20 * 3600 - 10, 20 * 3600);
		// Within 12 hours of the last ad, a second one is refused, even when pressed as the dialog opens.
		Run("press close", "wait 0.5", "tapon gate", "press watch_ad", "wait 1");
		Assert.Contains("button watch_ad \"-4 HOURS\": can't press", Show());
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(Constants.MAP_WITH_SLOWMO), 20 * 3600 - 10, 20 * 3600);

		// No key: the shop opens on the key tab over the gate.
		Run("press key");
		Assert.Contains("dialogs, top first: shop, backdrop, gate", Show());
		Assert.Contains("text warning: Not enought Keys! Do you want to buy some?", Show());
		// The wait comes before close, since a close within 0.2 s of a dialog opening is ignored.
		Run("wait 0.3", "press close");

		Give((int)POWERUP_TYPE.KEY, 1);
		// With one key, pressing key spends it and opens the gate at once: the timer is 0, every
		// dialog is gone after 2.1 s, and MAP_5 beyond it becomes playable.
		Run("press key", "wait 2.1");
		Assert.Equal(0, Count((int)POWERUP_TYPE.KEY));
		Assert.Equal(0, PrefsHelper.timeInSecTillGateOpen(Constants.MAP_WITH_SLOWMO));
		show = Show();
		Assert.DoesNotContain("dialogs", show);
		Assert.Contains("gate at 30: open", show);
		Assert.Contains("map MAP_5 at 36: never_played, number 5", show);
	}

	[Fact]
	public void Shop()
	{
		LockedGateInView();
		Run("tapon gate", "press key");
		string show = Show();
		// All three key packs show their counts, and the larger two also show a discount, at the
		// same price.
		Assert.Contains("button item_1 \"x 3 | $0.99\": can press", show);
		Assert.Contains("button item_2 \"x 10 | 20% OFF | $0.99\": can press", show);
		Assert.Contains("button item_3 \"x 45 | 50% OFF | $0.99\": can press", show);
		Assert.Contains("text have: 0", show);

		// Without the paid flag the purchase does not complete, so no keys are added.
		Run("press item_1");
		Assert.Equal(0, Count((int)POWERUP_TYPE.KEY));
		try
		{
			// The flag marks purchases as paid; finally clears it, so a failing press cannot leave
			// it set for later tests.
			UnityPurchasing.paidForTests = true;
			Run("press item_2");
		}
		finally { UnityPurchasing.paidForTests = false; }
		// item_2 added its 10 keys, and the tab's "have" text follows.
		Assert.Equal(10, Count((int)POWERUP_TYPE.KEY));
		Assert.Contains("text have: 10", Show());

		// The watch-ad offer of the tab adds one.
		Run("press item_ads");
		Assert.Equal(11, Count((int)POWERUP_TYPE.KEY));
		// After the ad is used, the offer is greyed, like the gate's ad button.
		Assert.Contains("button item_ads \"x 1 | Watch Ads\": can't press", Show());
	}

	[Fact]
	public void AdsButton()
	{
		Launch();
		// Watching through the ads button gives one random chest prize and removes the button,
		// which stays gone after a reload.
		Run("press ads_button", "wait 0.3", "press watch", "wait 0.1");
		string show = Show();
		Assert.Contains("dialogs, top first: treasure_opened, backdrop", show);
		Assert.Equal(1, Count(0) + Count(1) + Count(2));
		Assert.DoesNotContain("ads_button", show);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1");
		Assert.DoesNotContain("ads_button", Show());
	}

	[Fact]
	public void Rate()
	{
		Finish(Constants.MAP_RATE_1, 1);
		Launch();
		// Finishing a rate map doesn't open the dialog at the first load; it shows after 9 more
		// seconds and a new load of the map.
		Assert.DoesNotContain("dialogs", Show());
		Run("wait 9");
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.3");
		Assert.Contains("dialogs, top first: rate, backdrop", Show());
		Run("press rate");
		// Pressing rate opens one store URL and closes the dialog.
		Assert.Equal(new[] { "market://details?id=com.telvidex.turnright" }, Engine.OpenedUrls);
		Assert.DoesNotContain("dialogs", Show());
		// The answer outlives a quit and a new start.
		Run("key escape", "press quit");
		Engine.Reset();
		Launch();
		Run("wait 9");
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.3");
		Assert.DoesNotContain("dialogs", Show());
		// Once answered, a second rate map brings no dialog either; RateDialogShowsOncePerRateMap
		// covers the unanswered case.
		Finish(Constants.MAP_RATE_2, 1);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.3");
		Assert.DoesNotContain("dialogs", Show());
	}

	[Fact]
	public void EscapeOnTheMap()
	{
		LockedGateInView();
		Run("tapon gate", "press key");
		Assert.Contains("dialogs, top first: shop, backdrop, gate", Show());
		// Escape closes only the top dialog; the time scale is 0 while a dialog is up and 1 again
		// once the last one closes.
		Run("key escape");
		Assert.StartsWith("scene new_menu, time scale 0\ndialogs, top first: gate, backdrop\n", Show());
		Run("key escape");
		Assert.StartsWith("scene new_menu, time scale 1\ntext", Show());
		// The backdrop clone goes with the last dialog.
		Assert.Null(Find("backdrop(Clone)"));
		// With no dialog open, escape opens the quit dialog.
		Run("key escape");
		Assert.Contains("dialogs, top first: quit, backdrop", Show());
		Run("press quit");
		Assert.True(Engine.QuitRequested);
	}

	// A close within 0.2 s of a dialog opening is ignored, so a double tap doesn't close it at once.
	[Fact]
	public void CloseRightAfterOpeningIsIgnored()
	{
		Launch();
		Run("key escape", "press close");
		Assert.Contains("dialogs, top first: quit", Show());
		// After 0.2 s the same press closes it.
		Run("wait 0.2", "press close");
		Assert.DoesNotContain("dialogs", Show());
	}

	[Fact]
	public void Sound()
	{
		Launch();
		AudioSource music = MusicPlayer.instance.GetComponent<AudioSource>();
		AudioSource click = SoundSystem.instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Contains("button sound (sound_on)", Show());
		// Turning sound off saves the setting and stops the music.
		Run("press sound");
		Assert.False(PrefsHelper.isSound());
		Assert.False(music.isPlaying);
		Assert.Contains("button sound (sound_off)", Show());
		// With sound off, pressing close plays no click.
		Run("key escape", "wait 0.3", "press close");
		Assert.Equal(0, click.playCount);
		Run("press sound");
		Assert.True(PrefsHelper.isSound());
		Assert.True(music.isPlaying);
		Assert.Contains("button sound (sound_on)", Show());
		// Turning sound back on plays exactly one click.
		Assert.Equal(1, click.playCount);
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1");
		// The sound setting holds across a reload.
		Assert.Contains("button sound (sound_on)", Show());
	}

	[Fact]
	public void Intro()
	{
		Launch();
		// The block clone moves while idle: its y changes within 0.5 s.
		Transform block = Find("block(Clone)").transform;
		float y = block.position.y;
		Run("wait 0.5");
		Assert.NotEqual(y, block.position.y);
		Run("press play_intro", "wait 1.2");
		// Unity's overloaded == makes a destroyed Transform equal null, so this checks that
		// play_intro destroyed the block.
		Assert.True(block == null);
		Assert.DoesNotContain("play_intro", Show());
		// The intro stays gone after a reload.
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.1");
		Assert.DoesNotContain("play_intro", Show());
		Assert.Null(Find("block(Clone)"));
	}

	// Back on the map after 10 s with more than 15 stars, the interstitial shows, then not within 6 minutes.
	[Fact]
	public void Interstitial()
	{
		// Six maps at 3 stars make 18, above the 15 needed.
		foreach (string id in new[] { Constants.MAP_TUTORIAL, Constants.MAP_2, Constants.MAP_3, Constants.MAP_WITH_SLOWMO, Constants.MAP_BEFORE_SHIELD, Constants.MAP_WITH_SHIELD })
			Finish(id, 3);
		Launch();
		// 1.4 s from Launch plus 9 s passes the 10 s mark.
		Run("wait 9");
		Assert.True(PrefsHelper.canShowChartboostAds());
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.6");
		// The first return stores the time of showing.
		string shown = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MENU_ADS_TIME, "");
		Assert.NotEqual("", shown);
		Assert.False(ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen));
		Engine.LoadScene(Constants.MapSelectName);
		Run("wait 0.6");
		// The second return, within 6 minutes, leaves the stamp unchanged, and an interstitial is
		// now reported ready.
		Assert.Equal(shown, EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MENU_ADS_TIME, ""));
		Assert.True(ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen));
	}

	// A finished map keeps its best stars and its first finish time after the scenes load again.
	[Fact]
	public void ProgressIsKept()
	{
		Finish(Constants.MAP_TUTORIAL, 1);
		Finish(Constants.MAP_2, 2);
		string firstFinish = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + Constants.MAP_2, "");
		// A worse finish after a better one.
		Finish(Constants.MAP_2, 1);
		Launch();
		// Launching twice checks that loading the scenes doesn't reset progress.
		Launch();
		Assert.Contains("map MAP_2 at 6: enabled, number 2, stars star_on star_on", Show());
		Assert.Equal(firstFinish, EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + Constants.MAP_2, ""));
	}
}

// The rules under the gate, ad and rate jobs.
public class PrefsRuleTests : SceneTest
{
	/// <summary>
	/// Writes the time as its ToBinary number in text, the form the pref time keys are read in, so
	/// a test can move a stored time into the past.
	/// </summary>
	static void Stamp(string key, DateTime time) { EncryptedPlayerPrefs.SetString(key, time.ToBinary().ToString()); }

	[Fact]
	public void GateTimerRunsFromTheFirstFinish()
	{
		string id = Constants.MAP_WITH_SLOWMO;
		// -1 and DateTime.MinValue stand for a map with no recorded finish.
		Assert.Equal(-1, PrefsHelper.timeInSecTillGateOpen(id));
		Assert.Equal(DateTime.MinValue, PrefsHelper.timeWhenGateOpen(id));
		PrefsHelper.setCollectedCoins(id, 1);
		// A first finish sets justFinishedMap; a later finish leaves it null.
		Assert.Equal(id, SceneParams.justFinishedMap);
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(id), 24 * 3600 - 10, 24 * 3600);
		PrefsHelper.setGateTimeMinusXhours(id, 4);
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(id), 20 * 3600 - 10, 20 * 3600);
		SceneParams.justFinishedMap = null;
		PrefsHelper.setCollectedCoins(id, 3);
		Assert.Null(SceneParams.justFinishedMap);
		// A second finish doesn't restart the timer: the 4 hours taken off still count.
		Assert.InRange(PrefsHelper.timeInSecTillGateOpen(id), 20 * 3600 - 10, 20 * 3600);
		Stamp(PrefsHelper.PREF_MAP_TIME + id, DateTime.Now.AddHours(-30));
		// With the finish 30 hours back, the 24-hour wait has passed, and the time till opening is
		// 0, not negative.
		Assert.Equal(0, PrefsHelper.timeInSecTillGateOpen(id));
		Assert.True(PrefsHelper.timeWhenGateOpen(id) < DateTime.Now);

		// A key on a map never finished counts from now: finished, and its gate open.
		PrefsHelper.setGateTimeMinusXhours(Constants.MAP_2, 24);
		Assert.True(PrefsHelper.isMapFinished(Constants.MAP_2));
		Assert.Equal(0, PrefsHelper.timeInSecTillGateOpen(Constants.MAP_2));
	}

	[Fact]
	public void AdCooldowns()
	{
		// Each ad place has its own stamp: AD_SHOP on cooldown leaves AD_GATE free.
		Assert.True(PrefsHelper.canShowAds(Constants.AD_SHOP));
		PrefsHelper.setLastAdsDate(Constants.AD_SHOP);
		Assert.False(PrefsHelper.canShowAds(Constants.AD_SHOP));
		Assert.True(PrefsHelper.canShowAds(Constants.AD_GATE));
		Stamp(PrefsHelper.PREF_ADS + Constants.AD_SHOP, DateTime.Now.AddHours(-12).AddSeconds(5));
		// 12 hours less 5 s back is still refused, and 12 hours and 5 s back is allowed, so the
		// cooldown is 12 hours.
		Assert.False(PrefsHelper.canShowAds(Constants.AD_SHOP));
		Stamp(PrefsHelper.PREF_ADS + Constants.AD_SHOP, DateTime.Now.AddHours(-12).AddSeconds(-5));
		Assert.True(PrefsHelper.canShowAds(Constants.AD_SHOP));

		PrefsHelper.setChartboostShowed();
		Assert.False(PrefsHelper.canShowChartboostAds());
		// 6 minutes and 5 s back allows the interstitial again.
		Stamp(PrefsHelper.PREF_MENU_ADS_TIME, DateTime.Now.AddMinutes(-6).AddSeconds(-5));
		Assert.True(PrefsHelper.canShowChartboostAds());
	}

	[Fact]
	public void RateDialogShowsOncePerRateMap()
	{
		Assert.False(PrefsHelper.canShowRateDialog());
		PrefsHelper.setCollectedCoins(Constants.MAP_RATE_1, 1);
		// Asking returns true once after a rate map is finished and false after that, so asking
		// itself uses up the offer.
		Assert.True(PrefsHelper.canShowRateDialog());
		Assert.False(PrefsHelper.canShowRateDialog());
		PrefsHelper.setCollectedCoins(Constants.MAP_RATE_2, 1);
		Assert.True(PrefsHelper.canShowRateDialog());
		Assert.False(PrefsHelper.canShowRateDialog());
	}

	[Fact]
	public void GateCountdownFormat()
	{
		// 3725 s is 1 h 2 min 5 s; negative seconds show as zeros; hours go past 24, so 90000 s
		// shows 25.
		Assert.Equal("01 : 02 : 05", DialogGate.secToTime(3725));
		Assert.Equal("00 : 00 : 00", DialogGate.secToTime(-5));
		Assert.Equal("25 : 00 : 00", DialogGate.secToTime(90000));
	}
}
