// The map screen ("new_menu") as the editor would have held it, with its prefabs.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Keeps the map screen's prefabs in static fields: BuildPrefabs fills them and Build hands
	/// them to MapCreator, so BuildPrefabs must have run first.
	/// </summary>
	public static class MapScene
	{
		static MapButtonItem mapItem;
		static GateItem gateItem;
		static TreasureItem treasureItem;
		static RoadItem roadItem;
		static GameObject block;

		/// <summary>Makes the map screen's prefabs; call inside Engine.BuildPrefabs.</summary>
		internal static void BuildPrefabs()
		{
			// The star and road materials are shared by the map button, the gate and the road.
			Material starOn = Ui.Material("star_on"), starOff = Ui.Material("star_off");
			Material roadOn = Ui.Material("road_enabled"), roadOff = Ui.Material("road_disabled");

			mapItem = Clickable<MapButtonItem>("map_button");
			mapItem.materiaEnabled = Ui.Material("enabled");
			mapItem.materiaDisabled = Ui.Material("disabled");
			mapItem.materiaGreen = Ui.Material("never_played");
			mapItem.materiaOrange = Ui.Material("last_played");
			mapItem.materiaStarEnabled = starOn;
			mapItem.materiaStarDisabled = starOff;
			// The button mesh starts with the disabled material.
			mapItem.buttonMeshRendered = Ui.Mesh("button", mapItem.transform, mapItem.materiaDisabled);
			// The number is a TextMesh child, not a UI text.
			mapItem.textNumner = new GameObject("number").AddComponent<TextMesh>();
			mapItem.textNumner.transform.SetParent(mapItem.transform, false);
			mapItem.stars = new MeshRenderer[3];
			// Stars at x = -1, 0 and 1, half a unit up and one unit forward, all starting off.
			for (int i = 0; i < 3; i++) mapItem.stars[i] = Ui.Mesh("star_" + (i + 1), mapItem.transform, starOff, new Vector3(i - 1, 0.5f, 1f));
			Light light = new GameObject("light").AddComponent<Light>();
			light.transform.SetParent(mapItem.transform, false);
			light.transform.localPosition = Vector3.up * 2f;
			// A light 2 units above the button, reaching 3 units.
			light.range = 3f;
			mapItem.lights = new[] { light.gameObject };

			gateItem = Clickable<GateItem>("gate");
			gateItem.materialDisabled = Ui.Material("gate_disabled");
			gateItem.materialLocked = Ui.Material("gate_locked");
			gateItem.materialEnabled = Ui.Material("gate_enabled");
			gateItem.materialStarEnabled = starOn;
			gateItem.materialStarDisabled = starOff;
			gateItem.materialRoadEnabled = roadOn;
			gateItem.materialRoadDisabled = roadOff;
			gateItem.buttonMeshRenderer = Ui.Mesh("button", gateItem.transform, gateItem.materialDisabled);
			// The two road meshes sit 3 units to either side of the gate.
			gateItem.leftRoadMeshRender = Ui.Mesh("road_left", gateItem.transform, roadOff, Vector3.right * -3f);
			gateItem.rightRoadMeshRender = Ui.Mesh("road_right", gateItem.transform, roadOff, Vector3.right * 3f);
			gateItem.lockedIcon = Ui.Mesh("lock", gateItem.transform, Ui.Material("lock")).gameObject;
			gateItem.unlockedObj = Ui.Mesh("open_gate", gateItem.transform, gateItem.materialEnabled).gameObject;
			gateItem.starMesh = Ui.Mesh("star", gateItem.transform, starOff, Vector3.up);
			// The limit text is added as a child, but no field keeps it.
			new GameObject("limit").AddComponent<TextMesh>().transform.SetParent(gateItem.transform, false);

			treasureItem = Clickable<TreasureItem>("treasure");
			treasureItem.materialEnabled = Ui.Material("treasure_enabled");
			treasureItem.materialDisabled = Ui.Material("treasure_disabled");
			MeshRenderer chest = Ui.Mesh("chest", treasureItem.transform, treasureItem.materialDisabled);
			// The chest and lid share the disabled material; the lid, half a unit up, is also
			// topPart.
			MeshRenderer lid = Ui.Mesh("lid", treasureItem.transform, treasureItem.materialDisabled, Vector3.up * 0.5f);
			treasureItem.meshRenderes = new[] { chest, lid };
			treasureItem.topPart = lid.gameObject;
			treasureItem.particleObj = Ui.Mesh("sparkles", treasureItem.transform, Ui.Material("sparkles")).gameObject;
			// The sparkles start inactive.
			treasureItem.particleObj.SetActive(false);

			roadItem = new GameObject("road").AddComponent<RoadItem>();
			roadItem.materialEnabled = roadOn;
			roadItem.materialDisabled = roadOff;
			// The road's mesh starts empty; only its renderer is kept in a field.
			roadItem.meshRender = roadItem.gameObject.AddComponent<MeshRenderer>();
			roadItem.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "road" };

			// block is the prefab given to FunnyMenu.oneWall.
			block = new GameObject("block");
			Ui.Mesh("cube", block.transform, Ui.Material("block")).GetComponent<MeshFilter>().sharedMesh.vertices = new Vector3[12];
		}

		// A map item: its script and the collider that MapCreator's tap ray meets.
		static T Clickable<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			// A 3 × 1 × 3 box that the map tap ray can hit.
			go.AddComponent<BoxCollider>().size = new Vector3(3f, 1f, 3f);
			return go.AddComponent<T>();
		}

		public static void Build()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			// 14 up, 15.5 back and pitched 45°, so the camera looks down at the map from the
			// front.
			cam.transform.position = new Vector3(0f, 14f, -15.5f);
			cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
			cam.AddComponent<Camera>();
			ScrollingCamera scrolling = cam.AddComponent<ScrollingCamera>();
			Material background = Ui.Material("background");
			// Two background panels sharing one material.
			scrolling.bgPanels = new[] { Ui.Mesh("background_1", null, background).transform, Ui.Mesh("background_2", null, background).transform };

			Light sun = new GameObject("sun").AddComponent<Light>();
			sun.type = LightType.Directional;
			sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);

			// Maps.First is only set once Maps.Build has run.
			new GameObject("MapsHolder").AddComponent<MapsHolder>().firstMap = Maps.First;

			// The dialog manager also serves the ads button below through its showAdsDialog.
			GameObject dialogs = Dialogs.Create();

			GameObject ui = Ui.Node("ui", null);
			ui.AddComponent<Canvas>();
			// The stars text is passed to MapCreator as textStars.
			Text stars = Ui.Text("stars", ui.transform);
			ButtonSound sound = Ui.Button("sound", ui.transform, null).gameObject.AddComponent<ButtonSound>();
			sound.soundOn = Ui.Sprite("sound_on");
			sound.soundOff = Ui.Sprite("sound_off");
			GameObject ads = Ui.Node("ads", ui.transform);
			ads.AddComponent<ButtonAds>().adsButton = Ui.Button("ads_button", ads.transform, "FREE POWER-UP", dialogs.GetComponent<DialogManager>().showAdsDialog).gameObject;

			Transform toBeContinued = Ui.Mesh("to_be_continued", null, Ui.Material("to_be_continued")).transform;
			// The "to be continued" mesh is placed at x = 80.
			toBeContinued.position = new Vector3(80f, 0f, -1.5f);

			MapCreator creator = new GameObject("MapCreator").AddComponent<MapCreator>();
			creator.mapItem = mapItem;
			creator.gateItem = gateItem;
			// The treasure prefab goes to the field named surpriseItem.
			creator.surpriseItem = treasureItem;
			creator.road = roadItem;
			creator.textStars = stars;
			creator.toBeContinued = toBeContinued;

			FunnyMenu intro = new GameObject("FunnyMenu").AddComponent<FunnyMenu>();
			intro.oneWall = block;
			// The intro canvas holds a PLAY button whose listener is the ButtonPlay added to it.
			intro.thisCanvas = Ui.Node("intro", null).AddComponent<Canvas>();
			Button play = Ui.Button("play_intro", intro.thisCanvas.transform, "PLAY");
			play.onClick.AddListener(play.gameObject.AddComponent<ButtonPlay>().doPlay);
			Light warm = new GameObject("light_warm").AddComponent<Light>();
			warm.transform.position = new Vector3(-6f, 3f, 2f);
			// A warm orange light on the left and a cold blue light on the right, both 3 units up.
			warm.color = new Color(1f, 0.6f, 0.2f, 1f);
			Light cold = new GameObject("light_cold").AddComponent<Light>();
			cold.transform.position = new Vector3(8f, 3f, -4f);
			cold.color = new Color(0.2f, 0.5f, 1f, 1f);
		}
	}
}
