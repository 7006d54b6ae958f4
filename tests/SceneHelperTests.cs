// The small scene helpers' jobs, grouped: overlays, cameras that follow the car, UI spinners, spikes, walls, Fps, magnet and shield.
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

/// <summary>
/// Each test builds a bare scene from new GameObjects, adds the component under test, runs Engine
/// for a step or a span, then checks transforms, materials or fields.
/// </summary>
public class SceneHelperTests : SceneTest
{
	/// <summary>
	/// SetParent with false keeps local values; a null parent leaves the object at the root, where
	/// its local position is its world position.
	/// </summary>
	static Transform Child(string name, Transform parent, Vector3 localPosition)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = localPosition;
		return t;
	}

	[Fact]
	public void CameraOverlaysSizeTheirQuadsToTheView()
	{
		Camera perspective = new GameObject("overlay camera").AddComponent<CameraOverlay>().GetComponent<Camera>();
		perspective.fieldOfView = 60;
		Transform quad = Child("quad", perspective.transform, new Vector3(0, 0, 10));
		Camera orthographic = new GameObject("flat camera").AddComponent<CameraOverlay>().GetComponent<Camera>();
		orthographic.orthographic = true;
		orthographic.orthographicSize = 5;
		Transform flatQuad = Child("flat quad", orthographic.transform, new Vector3(0, 0, 3));
		CameraOverlayPasive pasive = new GameObject("passive camera").AddComponent<CameraOverlayPasive>();
		pasive.transform.position = new Vector3(0, 20, 0);
		pasive.GetComponent<Camera>().fieldOfView = 90;
		pasive.quad = Child("passive quad", null, new Vector3(0, 20, 4));

		Engine.Step();

		// The view's height at distance d is 2 d tan(fov / 2), its width that times 1920 / 1080.
		float height = 20 * Mathf.Tan(30 * Mathf.Deg2Rad);
		// fov 60 at distance 10 gives a height of 2 × 10 × tan 30° ≈ 11.55 and a width of ≈ 20.53;
		// the quads turn to face back toward the camera.
		Approx.Equal(new Vector3(height * 16 / 9f, height, 1), quad.localScale);
		Approx.Equal(new Vector3(0, 0, -1), quad.forward);
		// The orthographic size of 5 gives a height of 10, whatever the distance of 3.
		Approx.Equal(new Vector3(10 * 16 / 9f, 10, 1), flatQuad.localScale);
		// fov 90 at distance 4 gives a height of 8; the passive overlay adds 0.25 to both width
		// and height.
		Approx.Equal(new Vector3(8 * 16 / 9f + 0.25f, 8.25f, 1), pasive.quad.localScale);
		Approx.Equal(new Vector3(0, 0, -1), pasive.quad.forward);
	}

	[Fact]
	public void RecordingCameraAndLookAtPlayerFollowTheCar()
	{
		GameObject start = new GameObject("start");
		start.transform.position = new Vector3(2, 0, 4);
		start.AddComponent<NewTile>();
		Spawner spawner = start.AddComponent<Spawner>();
		GameObject car = new GameObject("car");
		car.SetActive(false);
		// The spawner on the start tile holds the car, which starts inactive.
		spawner.activeCar = car.AddComponent<Player>();
		GameObject recorder = new GameObject("recorder");
		recorder.transform.position = new Vector3(2, 5, -2);
		recorder.AddComponent<RecordingCamera>().staticFollow = true;
		GameObject looker = new GameObject("looker");
		looker.transform.position = new Vector3(-3, 0, 10);
		looker.AddComponent<LookAtPlayer>();

		car.transform.position = new Vector3(7, 0, 10);
		Engine.Step();
		// With staticFollow, the recorder keeps its offset of (0, 5, -6) from the start: car (7,
		// 0, 10) puts it at (7, 5, 4).
		Approx.Equal(new Vector3(7, 5, 4), recorder.transform.position);
		// Seen from (-3, 0, 10), the car at (7, 0, 10) lies along +x.
		Approx.Equal(new Vector3(1, 0, 0), looker.transform.forward);

		car.transform.position = new Vector3(-3, 0, 20);
		Engine.Step();
		Approx.Equal(new Vector3(-3, 5, 14), recorder.transform.position);
		Approx.Equal(new Vector3(0, 0, 1), looker.transform.forward);
	}

	[Fact]
	public void UiSpinnersTurn()
	{
		UIRotation smooth = new GameObject("spinner").AddComponent<UIRotation>();
		smooth.speed = 90;
		Transform stepped = new GameObject("stepped").AddComponent<UI_rotation>().transform;

		Engine.Run(0.25f);
		// 90 degrees a second for 0.25 s gives 22.5.
		Assert.Equal(22.5f, smooth.transform.eulerAngles.z, 2);
		// UI_rotation turns 360 degrees a second in steps of 45: 14 frames make 84, shown as 90.
		Assert.Equal(90f, stepped.localEulerAngles.z, 2);

		// Paused: only the unscaled spinner goes on.
		Time.timeScale = 0;
		Engine.Run(0.25f);
		// The smooth spinner adds another 22.5 while paused.
		Assert.Equal(45f, smooth.transform.eulerAngles.z, 2);
		Assert.Equal(90f, stepped.localEulerAngles.z, 2);
	}

	[Fact]
	public void SpikesToggleAndReset()
	{
		Spikes spikes = new GameObject("spikes").AddComponent<Spikes>();
		spikes.spikes = Child("blades", spikes.transform, new Vector3(0, 3, 0));

		Engine.Step();
		// On the first step the blades drop to local y -10; Toggle raises them to 0 and Reset
		// restores both the position and isActive.
		Assert.Equal(new Vector3(0, -10, 0), spikes.spikes.localPosition);
		spikes.Toggle();
		Assert.True(spikes.isActive);
		Assert.Equal(Vector3.zero, spikes.spikes.localPosition);
		spikes.Reset();
		Assert.False(spikes.isActive);
		Assert.Equal(new Vector3(0, -10, 0), spikes.spikes.localPosition);
	}

	[Fact]
	public void WallsTakeARandomSize()
	{
		GameObject wall = new GameObject("wall");
		wall.transform.position = new Vector3(4, 0, 6);
		wall.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "wall" };
		wall.AddComponent<WallTile>();
		RandomWall random = new GameObject("random wall").AddComponent<RandomWall>();
		Transform block = Child("block", random.transform, Vector3.zero);

		Engine.Step();

		float height = wall.transform.localScale.y;
		Assert.InRange(height, 3f, 5f);
		Assert.Equal(new Vector3(2, height, 2), wall.transform.localScale);
		// Height 3 to 5, width and depth 2, centred at height / 2 - 2, so the base always sits at
		// y -2.
		Approx.Equal(new Vector3(4, height * 0.5f - 2, 6), wall.transform.position);
		Color grey = wall.GetComponent<Renderer>().material.color;
		// The shade is a grey, with equal r, g and b between 0.6 and 0.95.
		Assert.InRange(grey.r, 0.6f, 0.95f);
		Assert.True(grey.g == grey.r && grey.b == grey.r);
		Assert.Equal(1f, block.localScale.x);
		Assert.Equal(1f, block.localScale.z);
		// RandomWall scales only y, here between its default bounds of 1 and 2.
		Assert.InRange(block.localScale.y, 1f, 2f);
		// The height lies between minScale and maxScale, so with the two alike it is that one.
		RandomWall even = new GameObject("even wall").AddComponent<RandomWall>();
		even.minScale = even.maxScale = 1.5f;
		Transform evenBlock = Child("even block", even.transform, Vector3.zero);
		Engine.Step();
		Assert.Equal(1.5f, evenBlock.localScale.y);
	}

	[Fact]
	public void FpsShowsTheRateOrPause()
	{
		Fps fps = new GameObject("fps").AddComponent<Fps>();
		// label is private, so it is read by reflection.
		FieldInfo label = typeof(Fps).GetField("label", BindingFlags.Instance | BindingFlags.NonPublic);

		Engine.Run(0.2f);
		Assert.Equal("FPS :60", label.GetValue(fps));
		Time.timeScale = 0.5f;
		Engine.Run(1.2f);
		// A time scale of 0.5 is enough to make it show Pause after 1.2 s.
		Assert.Equal("Pause", label.GetValue(fps));
	}

	[Fact]
	public void MagnetLightAndShieldShowAndScrollWhileActive()
	{
		MagnetLight magnet = new GameObject("magnet light").AddComponent<MagnetLight>();
		magnet.m = new Material { name = "magnet" };
		magnet.objectMagnet = new GameObject("magnet").transform;
		magnet.starIsHere = 1;
		ShieldController shield = new GameObject("shield controller").AddComponent<ShieldController>();
		shield.shieldObj = new GameObject("shield");
		shield.shieldMaterial = new Material { name = "shield" };
		POWERUP.shieldIsActive = true;

		Engine.Run(2 / 60f);
		Assert.True(magnet.objectMagnet.gameObject.activeSelf);
		// Two frames at 1/60 s give an offset of 8/60, so the magnet scrolls 4 a second and the
		// shield 0.25.
		Assert.Equal(8 / 60f, magnet.m.GetTextureOffset("_MainTex").y, 4);
		Assert.Equal(1f, magnet.m.GetColor("_TintColor").a, 3);
		Assert.True(shield.shieldObj.activeSelf);
		Assert.Equal(0.5f / 60, shield.shieldMaterial.GetTextureOffset("_MainTex").y, 4);

		// Half faded (starIsHere 0.5) the alpha is 191; at 0 the magnet hides.
		Engine.Run(14 / 60f);
		Assert.Equal(191 / 255f, magnet.m.GetColor("_TintColor").a, 3);
		POWERUP.shieldIsActive = false;
		Engine.Run(0.3f);
		Assert.False(magnet.objectMagnet.gameObject.activeSelf);
		// With the shield off and starIsHere faded to 0, both objects are hidden.
		Assert.False(shield.shieldObj.activeSelf);
	}
}
