// The prototype cars' jobs: PlayerX drives, turns and follows a jump ramp; CartPhysics drives on the ground and falls off it.
using UnityEngine;
using UnityHost;
using Xunit;

public class PrototypeCarTests : SceneTest
{
	static readonly Vector2 thumb = new Vector2(960, 100);

	static PlayerX NewPlayerX()
	{
		CameraBounds bounds = new GameObject("camera").AddComponent<CameraBounds>();
		bounds.transform.position = new Vector3(0, 10, 0);
		bounds.topLeft = new Vector2(-100, 100);
		bounds.bottomRight = new Vector2(100, -100);
		GameObject car = new GameObject("car");
		car.AddComponent<BoxCollider>();
		car.AddComponent<Rigidbody>().isKinematic = true;
		PlayerX player = car.AddComponent<PlayerX>();
		player.isDriving = true;
		return player;
	}

	[Fact]
	public void PlayerXDrivesForwardAndTurnsRightWhileHeld()
	{
		Transform car = NewPlayerX().transform;

		Engine.Run(0.5f);
		Approx.Equal(new Vector3(0, 0, 2.5f), car.position);

		// 300 degrees a second while the thumb is down: 15 frames make 75.
		Engine.SetMouse(thumb, true);
		Engine.Run(0.25f);
		Engine.SetMouse(thumb, false);
		Assert.Equal(75f, car.eulerAngles.y, 1);
		Assert.True(car.position.x > 0.5f && car.position.z > 3f, "turned right " + car.position);
		// Start handed the car to the camera, which follows it.
		Approx.Equal(new Vector3(car.position.x, 10, car.position.z - 6), Object.FindObjectOfType<CameraBounds>().transform.position);
	}

	// A ramp and the car that meets it head the same way, along z or turned to x.
	[Theory]
	[InlineData(0f)]
	[InlineData(90f)]
	public void PlayerXFollowsTheJumpRampsPoints(float heading)
	{
		Quaternion turn = Quaternion.Euler(0, heading, 0);
		Transform car = NewPlayerX().transform;
		car.rotation = turn;
		GameObject ramp = new GameObject("ramp");
		ramp.transform.position = turn * new Vector3(0, 0, 3);
		ramp.transform.rotation = turn;
		ramp.AddComponent<BoxCollider>().isTrigger = true;
		ramp.AddComponent<jump>().jumpPoints = new[] { Vector3.zero, new Vector3(0, 2, 2), new Vector3(0, 0, 4), new Vector3(0, 0, 5) };

		float top = 0;
		for (int i = 0; i < 120; i++)
		{
			Engine.Step();
			top = Mathf.Max(top, car.position.y);
		}

		// Up to 2 over the ramp, down at its end (3 + 5), then on along the last point's heading.
		Vector3 along = Quaternion.Inverse(turn) * car.position;
		Assert.InRange(top, 1.8f, 2f);
		Assert.InRange(along.z, 8.5f, 10f);
		Approx.Equal(new Vector3(0, 0, along.z), along);
		Approx.Equal(turn * Vector3.forward, car.forward);
	}

	static CartPhysics Cart(float height)
	{
		GameObject ground = new GameObject("ground");
		ground.layer = 8;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		GameObject cart = new GameObject("cart");
		cart.transform.position = new Vector3(0, height, 0);
		// The cart sets its own velocity, fall included.
		cart.AddComponent<Rigidbody>().useGravity = false;
		CartPhysics physics = cart.AddComponent<CartPhysics>();
		physics.groundLayerMask = 1 << 8;
		return physics;
	}

	[Fact]
	public void CartDrivesOnTheGroundAndTurnsWhileHeld()
	{
		Transform cart = Cart(0.5f).transform;

		// 25 units a second: ten fixed steps of 0.02.
		Engine.Run(0.2f);
		Approx.Equal(new Vector3(0, 0.5f, 5), cart.position, 0.6f);

		Engine.SetMouse(thumb, true);
		Engine.Run(0.1f);
		Assert.InRange(cart.eulerAngles.y, 23f, 37f);
		Assert.True(cart.position.x > 0, "turned right " + cart.position);
		// The velocity takes the heading from before the step's turn of 6 degrees.
		Approx.Equal(Quaternion.Euler(0, cart.eulerAngles.y - 6, 0) * Vector3.forward * 25, cart.GetComponent<Rigidbody>().velocity);
		Assert.Equal(0.5f, cart.position.y, 3);
	}

	[Fact]
	public void CartFallsAndTipsOffTheGround()
	{
		Transform cart = Cart(2f).transform;

		Engine.Run(3 / 60f);

		Assert.InRange(cart.position.y, 1.7f, 1.95f);
		Assert.True(cart.position.z > 0, "moved on " + cart.position);
		Assert.True(cart.forward.y < -0.1f, "nose down " + cart.forward);
		Assert.Equal(-5f, cart.GetComponent<Rigidbody>().velocity.y, 3);

		// Driven off the ground's edge, a cart tips over it and falls.
		Transform offEdge = Cart(0.5f).transform;
		offEdge.position = new Vector3(0, 0.5f, 99);
		Engine.Run(1f);
		Assert.True(offEdge.position.y < -1f, "fell off the edge " + offEdge.position);
		Assert.Equal(0f, offEdge.position.x, 3);
	}
}
