// The game scene ("test2") as the editor would have held it: the level's tile prefabs and the car, the camera, the HUD and the dialogs.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

namespace Example
{
	/// <summary>
	/// Rebuilds the game scene in two phases: prefabs inside an Engine.BuildPrefabs scope, then the
	/// live camera, floor, creator, dialogs and HUD that refer to them.
	/// </summary>
	public static class GameScene
	{
		// The layers that the car's masks name (4 is the engine's own "Water" layer).
		const int WaterLayer = 4, WallLayer = 8, JumpLayer = 9, FinishLayer = 10, CoinLayer = 11, ButtonLayer = 12, ObstacleLayer = 13, IceLayer = 14, CarLayer = 15;

		// A ramp's path, in its own axes from the ramp's top: up, over the next tile and down on the one after it.
		static readonly Vector3[] rampPath = { Vector3.zero, new Vector3(0f, 1.5f, 1f), new Vector3(0f, 2f, 2f), new Vector3(0f, 1.5f, 3f), new Vector3(0f, 0f, 4f) };

		/// <summary>Builds the scene, and its prefabs afresh, as loading "test2" would.</summary>
		public static void Build()
		{
			// Declared outside the using block so the prefabs made inside it stay reachable once
			// the scope has closed.
			NewTile[] tiles;
			GameObject tutorial1, tutorial2, tutorialMagnet, tutorialSlowMo, tutorialShield;
			// Everything created until this block ends is made as a prefab; everything after it is
			// a live scene object.
			using (Engine.BuildPrefabs())
			{
				// The car is made first because Tiles needs it as the Spawner prefab of each start
				// tile.
				tiles = Tiles(Car());
				// Only the first two tutorials get the finger hint and the got-it button.
				tutorial1 = Tutorial("tutorial_1", "Hold the screen to turn right", true);
				tutorial2 = Tutorial("tutorial_2", "Collect the stars on your way to the finish", true);
				tutorialMagnet = Tutorial("tutorial_magnet", "Tap the magnet: it pulls the stars to you", false);
				tutorialSlowMo = Tutorial("tutorial_slowmo", "Tap the slow motion to slow the time down", false);
				tutorialShield = Tutorial("tutorial_shield", "Tap the shield: a crash only throws you back", false);
			}

			GameObject cam = new GameObject("Main Camera");
			// The tag is what makes Camera.main return this camera.
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 25f, 0f);
			// 25 units up and pitched 85°, so the camera looks almost straight down on the level.
			cam.transform.rotation = Quaternion.Euler(85f, 0f, 0f);
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraBounds>();
			cam.AddComponent<PerlinShake>();

			// The floor under the level, that the car rides on.
			BoxCollider floor = new GameObject("floor").AddComponent<BoxCollider>();
			// A 200 × 200 slab 1 unit thick, centred half a unit down so its top surface lies at y
			// = 0.
			floor.center = new Vector3(0f, -0.5f, 0f);
			floor.size = new Vector3(200f, 1f, 200f);

			new GameObject("GameCreator").AddComponent<NewGameCreator>().tilesPrefabs = tiles;

			// Uses the dialog prefabs that Dialogs.Build made earlier; this method does not build
			// them.
			DialogManager dialogs = Dialogs.Create().GetComponent<DialogManager>();

			GameObject hud = Ui.Node("hud", null);
			hud.AddComponent<Canvas>();
			GameUI gameUI = hud.AddComponent<GameUI>();
			gameUI.GoText = Ui.Text("go", hud.transform, "GO!").gameObject;
			gameUI.starsUI = Ui.Node("stars", hud.transform).AddComponent<StarsUI>();
			gameUI.starsUI.stars = new GameObject[3];
			// The HUD stars are three "*" texts named star_1 to star_3.
			for (int i = 0; i < 3; i++) gameUI.starsUI.stars[i] = Ui.Text("star_" + (i + 1), gameUI.starsUI.transform, "*").gameObject;

			GameSystem system = new GameObject("GameSystem").AddComponent<GameSystem>();
			system.tutorialOne = tutorial1;
			system.tutorialTwo = tutorial2;
			system.tutorialPowerup = tutorialMagnet;
			system.tutorialPowerupSlowMo = tutorialSlowMo;
			system.tutorialPowerupShield = tutorialShield;
			// A 1 × 1 texture named car_light.
			system.carLightTexture = new Texture2D(1, 1) { name = "car_light" };
			system.buttonTapToContinue = Ui.Button("tap_to_continue", hud.transform, "TAP TO CONTINUE", system.doTapToContinue).gameObject;

			// The power-up buttons, in POWERUP_TYPE's order; each but the key shows a mark in its place once used.
			string[] kinds = { "magnet", "shield", "slowmo", "key" };
			// The panel holds one "activated" text per power-up, indexed like the buttons.
			PowerupActivatedUI activated = hud.AddComponent<PowerupActivatedUI>();
			activated.panel = Ui.Node("powerup_activated", hud.transform);
			activated.objectsToShow = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				Button b = Ui.Button(kinds[i], hud.transform, null);
				PowerupHUD button = b.gameObject.AddComponent<PowerupHUD>();
				// The cast assumes POWERUP_TYPE's values 0 to 3 follow kinds' order: magnet,
				// shield, slowmo, key.
				button.type = (POWERUP_TYPE)i;
				button.textCount = Ui.Text("count", b.transform);
				// The click listener is the PowerupHUD's own doClick, added here in code.
				b.onClick.AddListener(button.doClick);
				// i < 3 leaves out the key (i = 3), so the key button has no used mark.
				if (i < 3) button.objectAfterClick = Ui.Text(kinds[i] + "_used", hud.transform, kinds[i] + " on").gameObject;
				activated.objectsToShow[i] = Ui.Text(kinds[i] + "_activated", activated.panel.transform, kinds[i] + " activated!").gameObject;
			}

			Ui.Button("pause", hud.transform, null, dialogs.showPauseDialog);
			Button back = Ui.Button("back", hud.transform, null);
			// The back button's listener is the goBack of the ButtonBack added to that same
			// button.
			back.onClick.AddListener(back.gameObject.AddComponent<ButtonBack>().goBack);
		}

		// The car, with its audio, magnet beam, shield, shadow, skid points, trails, explosions and victory burst.
		static Player Car()
		{
			GameObject go = new GameObject("car");
			// Layer 15, which every mask below excludes through notCar.
			go.layer = CarLayer;
			Player car = go.AddComponent<Player>();
			PLayerAudio engine = go.AddComponent<PLayerAudio>();
			engine.lowAccelClip = Ui.Clip("engine_low_accel");
			engine.lowDecelClip = Ui.Clip("engine_low_decel");
			engine.highAccelClip = Ui.Clip("engine_high_accel");
			engine.highDecelClip = Ui.Clip("engine_high_decel");
			engine.skidClip = Ui.Clip("skid");
			// The horn is a child AudioSource; the switch sound is only a clip.
			car.sfxHonk = new GameObject("horn").AddComponent<AudioSource>();
			car.sfxHonk.transform.SetParent(go.transform, false);
			car.sfxSwitch = Ui.Clip("switch");

			car.carObject = Ui.Mesh("body", go.transform, Ui.Material("car")).transform;
			car.shadowObj = Ui.Mesh("shadow", go.transform, Ui.Material("car_shadow")).gameObject;
			car.magnetLight = new GameObject("magnet").AddComponent<MagnetLight>();
			car.magnetLight.transform.SetParent(go.transform, false);
			car.magnetLight.m = Ui.Material("magnet_beam");
			// The beam mesh uses the same material instance that magnetLight.m holds.
			car.magnetLight.objectMagnet = Ui.Mesh("beam", car.magnetLight.transform, car.magnetLight.m).transform;
			ShieldController shield = go.AddComponent<ShieldController>();
			shield.shieldMaterial = Ui.Material("shield");
			shield.shieldObj = Ui.Mesh("shield", go.transform, shield.shieldMaterial).gameObject;
			car.skidTrailPoz = new[] {
				new GameObject("skid_left").transform, new GameObject("skid_right").transform };
			for (int i = 0; i < 2; i++)
			{
				car.skidTrailPoz[i].SetParent(go.transform, false);
				// Left point at x = -0.5 and right at x = 0.5, both 0.8 back along local z.
				car.skidTrailPoz[i].localPosition = new Vector3(i == 0 ? -0.5f : 0.5f, 0f, -0.8f);
			}
			// The trail prefabs are made with no parent, so they are separate objects and not
			// children of the car.
			car.skidTrailPrefab = Ui.Mesh("skid_trail", null, Ui.Material("skid")).gameObject;
			car.trails = Ui.Mesh("jump_trail", null, Ui.Material("trail")).gameObject;

			Explosion explosion = Burst<Explosion>("explosion", Ui.Material("car_part"));
			explosion.pLight = explosion.GetComponent<Light>();
			// Finds the child that Burst names "sound"; renaming it there would make Find return
			// null here.
			explosion.explosionSound = explosion.transform.Find("sound").gameObject;
			car.explosion = explosion.gameObject;
			Explosion splash = Burst<Explosion>("splash", Ui.Material("water_drop"));
			splash.pLight = splash.GetComponent<Light>();
			splash.explosionSound = splash.transform.Find("sound").gameObject;
			car.explosionWater = splash.gameObject;
			// The victory burst gets a light but no explosionSound.
			Victory victory = Burst<Victory>("victory", Ui.Material("confetti"));
			victory.pLight = victory.GetComponent<Light>();
			car.victory = victory.gameObject;

			// Each mask has the single bit of its layer, e.g. WallLayer 8 gives 1 << 8 = 256;
			// notCar has every bit set except bit 15.
			car.wallLayer = 1 << WallLayer;
			car.waterLayer = 1 << WaterLayer;
			car.jumpLayer = 1 << JumpLayer;
			car.finishLayer = 1 << FinishLayer;
			car.coinLayer = 1 << CoinLayer;
			car.button = 1 << ButtonLayer;
			car.obstacle = 1 << ObstacleLayer;
			car.iceLayer = 1 << IceLayer;
			car.notCar = ~(1 << CarLayer);
			return car;
		}

		// A burst: its script, a flash of light, a few loose parts and its sound (off until played).
		static T Burst<T>(string name, Material part) where T : Component
		{
			GameObject go = new GameObject(name);
			// The light comes first so callers can fetch it with GetComponent.
			go.AddComponent<Light>();
			// Three loose parts, each with a Rigidbody.
			for (int i = 0; i < 3; i++) Ui.Mesh("part_" + (i + 1), go.transform, part).gameObject.AddComponent<Rigidbody>();
			AudioSource sound = new GameObject("sound").AddComponent<AudioSource>();
			sound.clip = Ui.Clip(name);
			sound.transform.SetParent(go.transform, false);
			// The sound child starts inactive.
			sound.gameObject.SetActive(false);
			// T is added last, once the light, parts and sound already exist.
			return go.AddComponent<T>();
		}

		// A tile prefab for every tile type that the maps use.
		static NewTile[] Tiles(Player car)
		{
			NewTile wall = Tile(TILE_TYPE.WALL, "wall");
			wall.gameObject.AddComponent<WallTile>();
			// Scaled 2 × 4 × 2 over a unit box, so the wall's collider measures 2 × 4 × 2.
			wall.transform.localScale = new Vector3(2f, 4f, 2f);
			Box(wall.gameObject, WallLayer, Vector3.zero, Vector3.one);
			NewTile bigWall = Tile(TILE_TYPE.WALL_BIG, "wall");
			// Not scaled: a 4 × 4 × 4 box shifted by (1, 0, -1), so over 2-unit cells it spans a 2
			// × 2 block reaching +x and -z from its own cell.
			Box(bigWall.gameObject, WallLayer, new Vector3(1f, 0f, -1f), new Vector3(4f, 4f, 4f));
			NewTile finish = Tile(TILE_TYPE.FINISH, "finish");
			Flat(finish.gameObject, FinishLayer);

			// The coin root has no mesh or collider; the coin mesh half a unit up carries the
			// coin-layer box.
			NewTile coin = Tile(TILE_TYPE.COIN, null);
			CoinTile coinTile = coin.gameObject.AddComponent<CoinTile>();
			coinTile.coin = Ui.Mesh("coin", coin.transform, Ui.Material("coin"), Vector3.up * 0.5f).gameObject;
			Box(coinTile.coin, CoinLayer, Vector3.zero, Vector3.one);
			coinTile.objSound = new GameObject("sound").AddComponent<AudioSource>().gameObject;
			coinTile.objSound.GetComponent<AudioSource>().clip = Ui.Clip("coin");
			coinTile.objLight = new GameObject("light").AddComponent<Light>().gameObject;
			// The sound and the light are children of the coin tile and start inactive.
			foreach (GameObject effect in new[] { coinTile.objSound, coinTile.objLight })
			{
				effect.transform.SetParent(coin.transform, false);
				effect.SetActive(false);
			}

			NewTile water = Tile(TILE_TYPE.WATER, null);
			// A 2 × 2 quad in the x–z plane at y = 0, matching the 2-unit cell.
			Mesh quad = new Mesh { name = "water", vertices = new[] { new Vector3(-1f, 0f, -1f), new Vector3(1f, 0f, -1f), new Vector3(-1f, 0f, 1f), new Vector3(1f, 0f, 1f) } };
			quad.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			// Both triangles wind clockwise seen from above, so Unity draws the surface from
			// above.
			quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
			Ui.Mesh("surface", water.transform, Ui.Material("water")).GetComponent<MeshFilter>().sharedMesh = quad;
			Flat(water.gameObject, WaterLayer);

			NewTile redButton = Tile(TILE_TYPE.BUTTON_RED, "button_red"), greenButton = Tile(TILE_TYPE.BUTTON_GREEN, "button_green");
			// Flat returns the GameObject, so the button tags are set in the same line; they match
			// the barriers' tags.
			Flat(redButton.gameObject, ButtonLayer).tag = "Red";
			Flat(greenButton.gameObject, ButtonLayer).tag = "Green";

			NewTile ice = Tile(TILE_TYPE.ICE, "ice");
			// A 2 × 1 × 2 box centred half a unit down, so its top is at the tile's base.
			Box(ice.gameObject, IceLayer, new Vector3(0f, -0.5f, 0f), new Vector3(2f, 1f, 2f));

			NewTile bomb = Tile(TILE_TYPE.BOMB, null);
			ObstacleBomb bombScript = bomb.gameObject.AddComponent<ObstacleBomb>();
			bombScript.bombObject = Ui.Mesh("bomb", bomb.transform, Ui.Material("bomb"), Vector3.up * 0.6f).gameObject;
			// The bomb's collider uses WallLayer, not ObstacleLayer.
			Box(bombScript.bombObject, WallLayer, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f));
			bombScript.explosionParticles = Ui.Mesh("bomb_explosion", bomb.transform, Ui.Material("fire")).gameObject;

			// Twenty-one prefabs, each carrying the TILE_TYPE that Tile set.
			return new[] {
				wall, bigWall, finish, coin, water, redButton, greenButton, ice, bomb,
				StartTile(TILE_TYPE.START, car), StartTile(TILE_TYPE.START_DOWN, car), StartTile(TILE_TYPE.START_LEFT, car), StartTile(TILE_TYPE.START_RIGHT, car),
				Ramp(TILE_TYPE.JUMP_UP, 0f), Ramp(TILE_TYPE.JUMP_RIGHT, 90f), Ramp(TILE_TYPE.JUMP_DOWN, 180f), Ramp(TILE_TYPE.JUMP_LEFT, 270f),
				Barrier(TILE_TYPE.OBSTACLE_RED, "Red"), Barrier(TILE_TYPE.OBSTACLE_RED_DOWN, "Red"),
				Barrier(TILE_TYPE.OBSTACLE_GREEN, "Green"), Barrier(TILE_TYPE.OBSTACLE_GREEN_DOWN, "Green") };
		}

		// A tile root named after its type, with a mesh of the given material when one is given.
		static NewTile Tile(TILE_TYPE type, string material)
		{
			// Named after the type, e.g. "WALL_BIG"; with no material the root is an empty
			// GameObject.
			GameObject go = material == null ? new GameObject(type.ToString()) : Ui.Mesh(type.ToString(), null, Ui.Material(material)).gameObject;
			NewTile tile = go.AddComponent<NewTile>();
			tile.type = type;
			return tile;
		}

		/// <summary>
		/// Sets the layer on the same object that gets the box, and returns that object for
		/// chaining.
		/// </summary>
		static GameObject Box(GameObject go, int layer, Vector3 center, Vector3 size)
		{
			go.layer = layer;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
			return go;
		}

		// A low pad inside the tile's edges, that the car meets when it drives over it.
		static GameObject Flat(GameObject go, int layer)
		{
			// 1.6 × 0.4 × 1.6, which leaves 0.2 of margin on each side of a 2-unit cell.
			return Box(go, layer, Vector3.zero, new Vector3(1.6f, 0.4f, 1.6f));
		}

		static NewTile StartTile(TILE_TYPE type, Player car)
		{
			NewTile start = Tile(type, "start");
			// Every start tile spawns the same car prefab.
			start.gameObject.AddComponent<Spawner>().prefab = car;
			return start;
		}

		// A ramp turned to its direction; the car rides its path from the ramp's top.
		static NewTile Ramp(TILE_TYPE type, float yaw)
		{
			// Yaw 0, 90, 180 and 270 give JUMP_UP, JUMP_RIGHT, JUMP_DOWN and JUMP_LEFT.
			NewTile tile = Tile(type, null);
			GameObject ramp = Ui.Mesh("ramp", tile.transform, Ui.Material("ramp"), Vector3.up * 0.5f).gameObject;
			ramp.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
			// All four ramps share the one rampPath array instance, so changing it at runtime
			// changes every ramp.
			ramp.AddComponent<jump>().jumpPoints = rampPath;
			// The box centre of -0.5 cancels the mesh's +0.5 lift, so the box sits around the
			// tile's base.
			Box(ramp, JumpLayer, new Vector3(0f, -0.5f, 0f), new Vector3(1.6f, 0.6f, 1.6f));
			return tile;
		}

		// A barrier of one colour that its buttons raise and lower; the _DOWN types start lowered.
		static NewTile Barrier(TILE_TYPE type, string colour)
		{
			NewTile tile = Tile(type, null);
			// The material is chosen by colour, e.g. "Red" gives barrier_red.
			GameObject barrier = Ui.Mesh("barrier", tile.transform, Ui.Material("barrier_" + colour.ToLowerInvariant())).gameObject;
			// The tag matches the button pads' tags, Red or Green.
			barrier.tag = colour;
			barrier.AddComponent<Animator>();
			barrier.AddComponent<Obstacle>();
			// A 2-unit-tall box centred half a unit up.
			Box(barrier, ObstacleLayer, Vector3.up * 0.5f, new Vector3(1.6f, 2f, 1.6f));
			return tile;
		}

		// A tutorial canvas; the first two maps' have a tap hint and a got-it button.
		static GameObject Tutorial(string name, string text, bool gotIt)
		{
			GameObject go = Ui.Node(name, null);
			go.AddComponent<Canvas>();
			Ui.Text("tutorial", go.transform, text);
			if (gotIt)
			{
				AnimatorHelper hint = go.AddComponent<AnimatorHelper>();
				hint.fingerImage = Ui.Image("finger", go.transform, Ui.Sprite("finger"));
				hint.fingerShadow = Ui.Image("finger_shadow", go.transform, Ui.Sprite("finger_shadow"));
				hint.circles = new Image[3];
				// The three circles share one sprite.
				for (int i = 0; i < 3; i++) hint.circles[i] = Ui.Image("circle_" + (i + 1), go.transform, Ui.Sprite("circle"));
				Button b = Ui.Button("got_it", go.transform, "GOT IT");
				// The CanvasGroup is added before ButtonTutorialGotIt.
				b.gameObject.AddComponent<CanvasGroup>();
				b.onClick.AddListener(b.gameObject.AddComponent<ButtonTutorialGotIt>().doClick);
			}
			return go;
		}
	}
}
