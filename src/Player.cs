/*
 * Drives the player's car around the map. FixedUpdate speeds the car up and steers it while the
 * mouse button is held below the top 15% of the screen. It then moves the car forward, runs
 * CheckCollision, and sets the car's height and tilt from ground raycasts in checkYpoz.
 * CheckCollision sorts what is in front of the car by layer and can end the game, win it, collect
 * coins, start a jump, toggle obstacles, or (with a shield) start backing off. While inJump or
 * reverseMove is set, FixedUpdate returns early and the coroutine that set the flag moves the car.
 * updateLight publishes position and heading to the global shader vector _CarPoz.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Prefab instantiated once per ramp jump as a trail that follows the car.
	/// </summary>
	public GameObject trails;
	public GameObject skidTrailPrefab;
	/// <summary>
	/// Both slots are either null or set together: addSkid fills both only when both are empty, and
	/// removeSkid clears both only when both are set.
	/// </summary>
	private GameObject[] skidTrailsInst = new GameObject[2];
	public Transform[] skidTrailPoz;

	public MagnetLight magnetLight;
	public GameObject shadowObj;
	private const float turnSpeed = 300f;
	/// <summary>
	/// Both speeds are replaced in Start by GameSystem's maximum speed.
	/// </summary>
	private float moveSpeedMax = 25f;
	private float moveSpeed = 25f;
	public LayerMask wallLayer;
	public LayerMask waterLayer;
	public LayerMask jumpLayer; 
	public LayerMask finishLayer;
	public LayerMask coinLayer;
	public LayerMask button;
	public LayerMask obstacle;
	public LayerMask iceLayer;
	public LayerMask notCar;
	private Transform cTransform;

	public AudioSource sfxHonk;
	public AudioClip sfxSwitch;
	private float switchTime;

	public bool isDriving;
	public GameObject explosion;
	public GameObject explosionWater;
	public GameObject victory;


	private Vector2 frustrum;
	private bool isAlive = true;

	public Transform carObject;

	private PLayerAudio playerAudio;
	private float pitchMax = 2.5f;
	private float pitchMin = 0.5f;
	/// <summary>
	/// Set by CheckCollision(true) when a shielded car hits something while backing up, so
	/// goBackCorutine stops instead of starting another retreat.
	/// </summary>
	private bool reverseCrash = false;
	/// <summary>
	/// Ground-following height that checkYpoz recomputes each step and the callers then write into
	/// transform.position.y.
	/// </summary>
	private float yPoz;

	private bool fallingDown;

	private GameObject explosionInst;
	private GameObject explosionWaterInst;

	private bool reverseMove;

	/// <summary>
	/// Extra yaw gathered while steering on ice. It turns only carObject (a visual drift) until the
	/// car leaves the ice, when FixedUpdate applies it to the body.
	/// </summary>
	private float yAngle;

	/// <summary>
	/// Set to 1 by steering and decays 4 per second, so skid marks last about 0.25 s after the
	/// button is released.
	/// </summary>
	private float skidTime;

	/// <summary>
	/// Maps x in [-frustrum.x, frustrum.x] and z in [-frustrum.y, frustrum.y] to [0,1]. For
	/// example, x = frustrum.x / 2 gives u = 0.75.
	/// </summary>
	private Vector2 playerToUV()
	{
		return new Vector2(transform.position.x / frustrum.x * 0.5f + 0.5f, transform.position.z / frustrum.y * 0.5f + 0.5f);
	}

	void Start()
	{
		playerAudio = GetComponent<PLayerAudio>();
	
		// A NewMapData object must exist in the scene, or this throws a NullReferenceException.
		frustrum = FindObjectOfType<NewMapData>().frustrum;
		cTransform = transform;
		CameraBounds cs = FindObjectOfType<CameraBounds>();
		if (cs != null)
		{
			cs.playerTransform = cTransform;
		}
		moveSpeed = moveSpeedMax = GameSystem.instance.getMaxSpeed();
		// Explosions are spawned inactive up front, so doGameOver only has to move and enable
		// them.
		loadExplosion();
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		// Same sphere that CheckCollision tests when driving forward, plus three 4-unit lines
		// ahead of the car.
		Gizmos.DrawWireSphere(transform.position + transform.up * 0.2f + transform.forward * 0.5f, 0.6f);

		Gizmos.DrawLine(transform.position, transform.position + transform.forward * 4f);
		Gizmos.DrawLine(transform.position + 0.5f * transform.right, transform.position + 0.5f * transform.right + transform.forward * 4f);
		Gizmos.DrawLine(transform.position - 0.5f * transform.right, transform.position - 0.5f * transform.right + transform.forward * 4f);

		// newJumpPoint stays null until createNewJumpPoints runs, so before that only the car
		// gizmos are drawn.
		if (newJumpPoint == null)
		{
			return;
		}
		Gizmos.color = Color.green;
		for (int i = 1; i < newJumpPoint.Length; i++)
		{
			Gizmos.DrawLine(newJumpPoint[i - 1] + jumpStart, newJumpPoint[i] + jumpStart);
		}
	}

	/// <summary>
	/// Tests a 0.6-radius sphere 0.2 up and 0.5 ahead of the car (behind when reverse is true).
	/// Water, walls, finish, active obstacles and buttons end the scan at the first hit. Coins and
	/// jump ramps do not, so several coins can be taken in one step.
	/// </summary>
	private void CheckCollision(bool reverse = false)
	{
		if (!isAlive) {
			return;
		}
		// Leaving the playable area counts as a normal, non-water crash.
		if (!GameSystem.instance.isCarInMap(transform.position))
		{
			doGameOver();
			return;
		}
		Collider[] colliders = Physics.OverlapSphere(cTransform.position + transform.up * 0.2f + cTransform.forward * 0.5f * (reverse ? -1f : 1f), 0.6f);
		for (int i = 0; i < colliders.Length; i++)
		{
			// Layer test: 1 << layer masked with the LayerMask value. For example, layer 4 gives
			// 16, which is nonzero only if bit 4 is set in waterLayer.
			if ((1 << colliders[i].gameObject.layer & waterLayer) != 0)
			{
				doGameOver(true);
				break;
			}
			else if ((1 << colliders[i].gameObject.layer & wallLayer) != 0)
			{
				// With a shield, a hit drops engine pitch and pushes the car back. If it is
				// already reversing, it only flags reverseCrash, which avoids stacking coroutines.
				if (POWERUP.shieldIsActive)
				{
					playerAudio.pitch = pitchMin;
					if (reverse)
					{
						reverseCrash = true;
					}
					else
					{
						StartCoroutine(goBackCorutine());
					}
				}
				else
				{
					doGameOver();
				}
				break;
			}
			else if ((1 << colliders[i].gameObject.layer & finishLayer) != 0)
			{
				// isAlive is cleared first so later CheckCollision and doGameOver calls do
				// nothing. Destroy takes effect at the end of the frame, not immediately.
				isAlive = false;
				Destroy(gameObject);
				GameSystem.instance.GameWin();
				break;
			}
			else if ((1 << colliders[i].gameObject.layer & coinLayer) != 0)
			{
				colliders[i].transform.parent.GetComponent<CoinTile>().TakeCoin();
			}
			else if ((1 << colliders[i].gameObject.layer & jumpLayer) != 0 && !inJump)
			{
				// Only a ramp facing within 90° of the car's heading starts a jump. A ramp hit
				// from the wrong side acts like a wall.
				jump j = colliders[i].GetComponentInChildren<jump>();
				if (j != null)
				{
					if (angleIsGoodForJump(j.transform.forward))
					{
						prepareJump(j);
					}
					else if (POWERUP.shieldIsActive)
					{
						playerAudio.pitch = pitchMin;
						if (reverse)
						{
							reverseCrash = true;
						}
						else
						{
							StartCoroutine(goBackCorutine());
						}
					}
					else
					{	
						doGameOver();
					}
				}
			}
			else if ((1 << colliders[i].gameObject.layer & obstacle) != 0)
			{
				Obstacle o = colliders[i].GetComponent<Obstacle>();
				// An obstacle whose isOn is false ends the scan with no effect.
				if(!o.isOn) { break; }
				if (POWERUP.shieldIsActive)
				{
					playerAudio.pitch = pitchMin;
					if (reverse)
					{
						reverseCrash = true;
					}
					else
					{
						StartCoroutine(goBackCorutine());
					}
				}
				else
				{
					doGameOver();
				}
				break;
			}
			else if ((1 << colliders[i].gameObject.layer & button) != 0)
			{
				// Debounce: a button under the car toggles obstacles at most once every 0.25 s
				// instead of on every physics step.
				if(Time.time>switchTime)
				{
					GameSystem.instance.switchObstacle(colliders[i].tag);
					switchTime = Time.time + 0.25f;
				}
				break;
			}
		}
		if (POWERUP.magnetIsActive)
		{
			// Magnet: coins within 10 units start following the car unless a wall lies on the
			// straight line from the car to the coin.
			Collider[] coins = Physics.OverlapSphere(cTransform.position, 10, coinLayer);
			for (int i = 0; i < coins.Length; i++)
			{
				Vector3 dVector = transform.position - coins[i].transform.position;
				Vector3 nVector = dVector.normalized;

				if (!Physics.Raycast(cTransform.position, -nVector, dVector.magnitude, wallLayer))
				{
					CoinTile ct = coins[i].transform.parent.GetComponent<CoinTile>();
					if (ct != null)
					{
						ct.followPlayer(cTransform);
						magnetLight.starIsHere = 1;
					}
				}
			}
		}
	}

	private void prepareJump(jump j)
	{
		StartCoroutine(easyJumpCorutine(j.jumpPoints, j.transform.position));
	}

	/// <summary>
	/// Compares only horizontal directions. Vector2.Angle returns 0–180, so 60° passes and 90° or
	/// more fails.
	/// </summary>
	private bool angleIsGoodForJump(Vector3 jumpForward)
	{
		Vector2 a = new Vector2(cTransform.forward.x, cTransform.forward.z);
		Vector2 b = new Vector2(jumpForward.x, jumpForward.z);
		float angle = Vector2.Angle(a, b);
		if (angle >= 90)
		{
			return false;
		}
		return true;
	}

	private void loadExplosion()
	{
		if (explosion)
		{
			explosionInst = GameObject.Instantiate(explosion, cTransform.position, cTransform.rotation);
			explosionInst.SetActive(false);
		}
		if (explosionWater)
		{
			explosionWaterInst = GameObject.Instantiate(explosionWater, cTransform.position, cTransform.rotation);
			explosionWaterInst.SetActive(false);
		}
	}

	/// <summary>
	/// The isAlive guard makes this run at most once. GameOver is reported at once in both cases;
	/// in water the car is destroyed only after it has sunk.
	/// </summary>
	private void doGameOver(bool isWater = false)
	{
		if (!isAlive) {
			return;
		}
		isAlive = false;
		removeSkid();

		if (isWater)
		{
			showWaterExplosion();
			StartCoroutine(drawnInWater());
		}
		else
		{
			showExplosion();
			Destroy(gameObject);
		}
		GameSystem.instance.GameOver();
	}

	/// <summary>
	/// Sinks and drifts forward, each at half the maximum speed, until y reaches -2. With max speed
	/// 25 that is 12.5 units per second down. FixedUpdate no longer moves the car because isAlive
	/// is false.
	/// </summary>
	IEnumerator drawnInWater()
	{
		do {
			cTransform.position -= Time.deltaTime * Vector3.up * moveSpeedMax * 0.5f;
			cTransform.Translate(0, 0, 0.5f * moveSpeedMax * Time.deltaTime);
			yield return null;
		} while (transform.position.y > -2);
		
		Destroy(gameObject);
	}

	private void showExplosion()
	{
		if (explosionInst)
		{
			explosionInst.transform.position = cTransform.position;
			explosionInst.transform.rotation = cTransform.rotation;
			explosionInst.SetActive(true);
		}
	}

	private void showWaterExplosion()
	{
		if (explosionWaterInst)
		{
			explosionWaterInst.transform.position = cTransform.position;
			explosionWaterInst.transform.rotation = cTransform.rotation;
			explosionWaterInst.SetActive(true);
		}
	}

	/// <summary>
	/// Backs the car up, starting at its speed at impact and slowing by 2 × moveSpeedMax per
	/// second. At full speed that is 25 / 50 = 0.5 s. Steering still works, and FixedUpdate is
	/// blocked through reverseMove. moveSpeed itself is left unchanged.
	/// </summary>
	IEnumerator goBackCorutine()
	{
		reverseMove = true;
		float moveSpeedStart = moveSpeed;
		do
		{
			if (Input.GetMouseButton(0) && !fallingDown)
			{
				if (Input.mousePosition.y < Screen.height * 0.85f)
				{
					cTransform.Rotate(Vector3.up * turnSpeed * Time.fixedDeltaTime, Space.World);
					playerAudio.pitch = Mathf.Clamp(playerAudio.pitch - Time.fixedDeltaTime * 2, pitchMin, pitchMax);
				}
			}

			cTransform.position -= cTransform.forward * moveSpeedStart * Time.fixedDeltaTime;
			// Reset before the check so only a crash during this step stops the retreat.
			reverseCrash = false;
			CheckCollision(true);
			checkYpoz();
			Vector3 carPos = transform.position;
			carPos.y = yPoz;
			transform.position = carPos;
			updateLight();
			// A crash while reversing sets the speed to 0, and the loop exits without waiting
			// another step.
			if (reverseCrash)
			{
				moveSpeedStart = 0;
			}
			else
			{
				yield return new WaitForFixedUpdate();
				moveSpeedStart -= Time.fixedDeltaTime * 2 * moveSpeedMax;
			}

		} while (moveSpeedStart > 0);
		reverseMove = false;
	}

	/// <summary>
	/// skidTrailPoz must hold at least two anchor points, one per trail.
	/// </summary>
	void addSkid()
	{
		if(skidTrailsInst[0]==null && skidTrailsInst[1]==null)
		{
			skidTrailsInst[0] = Instantiate(skidTrailPrefab);
			skidTrailsInst[0].transform.parent = skidTrailPoz[0];
			skidTrailsInst[0].transform.localPosition = Vector3.zero;
			skidTrailsInst[1] = Instantiate(skidTrailPrefab);
			skidTrailsInst[1].transform.parent = skidTrailPoz[1];
			skidTrailsInst[1].transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Trails are detached so they stay where they were drawn, then destroyed after 5 s. Clearing
	/// the slots lets addSkid create fresh ones.
	/// </summary>
	void removeSkid()
	{
		if(skidTrailsInst[0]!=null && skidTrailsInst[1]!=null)
		{
			skidTrailsInst[0].transform.parent = null;
			Destroy(skidTrailsInst[0],5);
			skidTrailsInst[0]=null;
			skidTrailsInst[1].transform.parent = null;
			Destroy(skidTrailsInst[1],5);
			skidTrailsInst[1]=null;
		}
	}

	void FixedUpdate()
	{
		if (!isAlive || !isDriving || inJump || reverseMove)
		{
			return;
		}
		if (moveSpeed < moveSpeedMax)
		{
			// Speed rises by moveSpeedMax per second, so it goes from 0 to full in 1 s.
			moveSpeed += Time.fixedDeltaTime * moveSpeedMax;
		}
		if (moveSpeed > moveSpeedMax)
		{
			moveSpeed = moveSpeedMax;
		}
		float moveS = moveSpeed;

		float turn = turnSpeed;

		float skidVol = playerAudio.skidVolume;
		bool onIce = false;
	
		// Ice is detected by a 3-unit downward ray and cuts the turn rate to 10%.
		if (Physics.Raycast(cTransform.position, Vector3.down, 3f, iceLayer))
		{
			onIce = true;
			turn *= 0.1f;
		}
		else
		{
			cTransform.Rotate(Vector3.up * yAngle, Space.World);
			// On leaving ice, the drift yaw is applied to the body and speed is scaled by (180 -
			// yAngle % 180) / 180. For example, 45° of drift gives 0.75 × speed.
			moveS = moveSpeed = (180f - yAngle % 180f) / 180f * moveSpeed;
			yAngle = 0;
		}

		if (Input.GetMouseButton(0) && !fallingDown)
		{
			// Presses in the top 15% of the screen do not steer. Steering only ever turns one way,
			// a positive rotation about world up.
			if (Input.mousePosition.y < Screen.height * 0.85f)
			{
				cTransform.Rotate(Vector3.up * turn * Time.fixedDeltaTime, Space.World);

				if (onIce)
				{
					// On ice, steering also builds drift at 75° per second, wrapped to [0,360).
					yAngle = (yAngle + 75f * Time.fixedDeltaTime) % 360f;
				}
				playerAudio.pitch = Mathf.Clamp(playerAudio.pitch - Time.fixedDeltaTime * 2, pitchMin, pitchMax);
				skidVol += Time.fixedDeltaTime * 2;
				skidTime = 1f;
			}
		}
		cTransform.Translate(0, 0, moveS * Time.fixedDeltaTime);
		CheckCollision();
		// Passes the drift yaw so carObject shows it while the body keeps its heading.
		checkYpoz(yAngle);

		if(skidTime>0f)
		{
			// Skid marks are removed while falling, above height 1, or jumping, and recreated when
			// back on the ground.
			if(fallingDown || yPoz>1f || inJump)
			{
				removeSkid();
			}
			else
			{
				addSkid();
			}
			skidTime-=4f*Time.deltaTime;
			if(skidTime<0f)
			{
				removeSkid();
			}
		}

		Vector3 carPos = transform.position;
		carPos.y = yPoz;
		transform.position = carPos;
		updateLight();

		// Pitch recovers at 0.5 per second. Steering subtracts 2 per second, so pitch falls 1.5
		// per second while turning.
		playerAudio.pitch = Mathf.Clamp(playerAudio.pitch + Time.fixedDeltaTime * 0.5f, pitchMin, pitchMax);
		// Skid volume fades 1 per second and steering adds 2, so it rises 1 per second while
		// turning. It is clamped to [0,1].
		skidVol -= Time.fixedDeltaTime;
		skidVol = Mathf.Clamp(skidVol, 0, 1);
		playerAudio.skidVolume = skidVol;
	}

	/// <summary>
	/// Signed heading from +z, negative when facing +x, with drift removed, sent in radians. For
	/// example, forward (1,0,0) gives -90°, which is -π/2. A dead car is sent to (-100, -100).
	/// </summary>
	void updateLight()
	{
		float angleOfPlayer = Vector2.Angle(Vector2.up, new Vector2(transform.forward.x, transform.forward.z));
		if (transform.forward.x > 0)
		{
			angleOfPlayer = -angleOfPlayer;
		}
		angleOfPlayer -= yAngle;
		if (isAlive)
		{
			Shader.SetGlobalVector("_CarPoz", new Vector3(transform.position.x, transform.position.z, angleOfPlayer * Mathf.Deg2Rad));
		}
		else
		{
			Shader.SetGlobalVector("_CarPoz", new Vector3(-100, -100, angleOfPlayer * Mathf.Deg2Rad));
		}
	}
	
	/// <summary>
	/// Casts 5 units down from 1 above the car; the result is the hit point's height plus 0.5. A
	/// drop of more than 3 × deltaTime in one step becomes a fall of 20 units per second, clamped
	/// at -0.5. With no ground, the car falls at 20 units per second while above -2.
	/// </summary>
	void checkYpoz(float yAngle =0)
	{
		fallingDown = false;
		RaycastHit hit;
		if (Physics.Raycast(transform.position + Vector3.up, -Vector3.up, out hit, 5f, notCar))
		{
			Debug.DrawLine(transform.position + Vector3.up, transform.position - Vector3.up * hit.distance, Color.white);
			float oldPoz = yPoz;
			yPoz = transform.position.y + 1f - hit.distance + 0.5f;
			if (oldPoz - yPoz > 3 * Time.deltaTime)
			{
				yPoz = oldPoz - 20f * Time.deltaTime;
				fallingDown = true;

				if (yPoz < -0.5f)
				{
					yPoz = -0.5f;
					
				}
			}
		}
		else if(yPoz>-2)
		{
			yPoz -= 20f * Time.deltaTime;
			fallingDown = true;
		}



		// When the probe rays miss, these defaults are 2 below the car. Each ray starts 2 above
		// and 1 ahead or behind the car and reaches 6 units.
		Vector3 frontVector = transform.position - 2f * Vector3.up + transform.forward;
		Vector3 backVector = transform.position - 2f * Vector3.up - transform.forward;
		if (Physics.Raycast(transform.position + 2f * Vector3.up + transform.forward, -Vector3.up, out hit, 6f, notCar))
		{
			frontVector = hit.point;
			Debug.DrawLine(transform.position + 2f * Vector3.up + transform.forward, hit.point);
		}
		if (Physics.Raycast(transform.position + 2f * Vector3.up - transform.forward, -Vector3.up, out hit, 6f, notCar))
		{
			backVector = hit.point;
			Debug.DrawLine(transform.position + 2f * Vector3.up - transform.forward, hit.point);
		}
		Vector2 f2 = new Vector2(frontVector.x, frontVector.z);
		Vector2 b2 = new Vector2(backVector.x, backVector.z);
		float dist = Vector2.Distance(f2, b2);

		Vector2 a2d = new Vector2(-dist/2f, frontVector.y);
		Vector2 b2d = new Vector2(dist/2f, backVector.y);

		// Builds a 2D side profile from the front and back ground heights. Flat ground gives an
		// angle of 0 and an xAngle of -90, and the clamp limits the tilt to ±45° around that.
		float angle = Vector2.Angle(a2d - b2d, Vector2.left);
		if (a2d.y>b2d.y)
		{
			angle *= -1;
		}
		float xAngle = Mathf.Clamp(angle - 90, -135, -45);
		carObject.localRotation = Quaternion.Euler(xAngle, yAngle, 0);
		
	}

	Vector3[] newJumpPoint;
	Vector3 jumpStart;
	/// <summary>
	/// newJumpPoint ends up holding the ramp's points rotated by the car's clockwise heading from
	/// +z, found with the cross-product sign. jumpStart holds the ramp position, and OnDrawGizmos
	/// draws both.
	/// </summary>
	void createNewJumpPoints(jump j)
	{
		jumpStart = j.transform.position;
		Vector2 fromVector = new Vector2(j.transform.forward.x, j.transform.forward.z);
		Vector2 toVector = Vector2.up;
		float angle = Vector2.Angle(fromVector, toVector);
		if (Vector3.Cross(fromVector, toVector).z < 0f)
		{
			angle = 360 - angle;
		}
		newJumpPoint = new Vector3[j.jumpPoints.Length];
		for (int i = 0; i < j.jumpPoints.Length; i++)
		{
			newJumpPoint[i] = Quaternion.Euler(0f, angle, 0f) * j.jumpPoints[i];
		}

		fromVector = new Vector2(transform.forward.x, transform.forward.z);
		toVector = Vector2.up;
		angle = Vector2.Angle(fromVector, toVector);
		if (Vector3.Cross(fromVector, toVector).z < 0f)
		{
			angle = 360 - angle;
		}
		newJumpPoint = new Vector3[j.jumpPoints.Length];
		for (int i = 0; i < j.jumpPoints.Length; i++)
		{
			newJumpPoint[i] = Quaternion.Euler(0f, angle, 0f) * j.jumpPoints[i];
		}

	}

	/// <summary>
	/// Set by both jump coroutines. FixedUpdate and the jump branch of CheckCollision skip while it
	/// is set.
	/// </summary>
	private bool inJump;
	/// <summary>
	/// Walks the polyline at moveSpeed. When lerpFloat passes 1, it moves to the next segment and
	/// keeps the remainder, without yielding that step.
	/// </summary>
	IEnumerator jumpCorutine(Vector3[] points, Vector3 startPoint)
	{
		inJump = true;
		
		int pIndex = 1;
		float lerpFloat = 0;

		playerAudio.skidVolume = 0;

		while (pIndex < points.Length)
		{
			Vector3 dirVector = points[pIndex] - points[pIndex - 1];
			float partDistance = dirVector.magnitude;
			lerpFloat += moveSpeed * Time.deltaTime / partDistance;
			if (lerpFloat > 1)
			{
				lerpFloat -= 1;
				pIndex++;
			}
			else
			{
				transform.forward = dirVector.normalized;
				transform.position = Vector3.Lerp(points[pIndex - 1], points[pIndex], lerpFloat) + startPoint;
				Mathf.Clamp(playerAudio.pitch - Time.deltaTime, pitchMin, pitchMax);

				CheckCollision();
				yield return null;
			}
			updateLight();
		}
		// Snaps the car to the last point and levels its heading.
		transform.position = points[points.Length - 1] + startPoint;
		transform.forward = new Vector3(transform.forward.x, 0 , transform.forward.z);
		inJump = false;
		playerAudio.skidVolume = 0.25f;
	}


	/// <summary>
	/// Total polyline length, 0 for fewer than two points.
	/// </summary>
	float arrayDistance(Vector3[] points)
	{
		float distanceF = 0;
		for (int i = 0; i < points.Length - 1; i++)
		{
			distanceF += Vector3.Magnitude(points[i + 1] - points[i]);
		}
		return distanceF;
	}

	/// <summary>
	/// Returns the point at fraction t of the path length. For example, points (0,0,0), (0,0,3),
	/// (0,4,3) and t = 0.5 give length 3.5, which is 0.125 into the second segment: (0,0.5,3).
	/// </summary>
	Vector3 lerpArray(Vector3[] points, float t, float distance)
	{
		if (t <= 0) { return points[0]; }
		if (t >= 1) { return points[points.Length - 1]; }

		float lenToT = 0;
		lenToT = distance * t;
		float lenNow = 0;
		float lenLeft = 0;
		for (int i = 0; i < points.Length - 1; i++)
		{
			lenNow += Vector3.Magnitude(points[i + 1] - points[i]);
			if (lenNow > lenToT)
			{
				return Vector3.Lerp(points[i], points[i + 1], (lenToT - lenLeft) / (lenNow - lenLeft));
			}
			lenLeft = lenNow;
		}
		return points[points.Length-1];
	}

	/// <summary>
	/// Ease-out curve: t = 0.5 maps to 0.75, so the jump starts fast and slows toward the end.
	/// </summary>
	private float jumpLerp(float t)
	{		
		return 1 - (1 - t) * (1 - t);
	}

	// The latest jump's trail, which easyJumpCorutine destroys 2 s after landing unless the car is destroyed first.
	private GameObject jumpTrail;

	/// <summary>
	/// Coroutines on a destroyed object stop, so the delayed Destroy in easyJumpCorutine would
	/// never run.
	/// </summary>
	void OnDestroy()
	{
		if (jumpTrail != null)
		{
			Destroy(jumpTrail);
		}
	}

	/// <summary>
	/// Lasts len / 50 seconds; for example, a 20-unit path takes 0.4 s. Each step applies only the
	/// path's z and y change, along the car's flattened heading, so the path's x is ignored and the
	/// car keeps its direction. oldPoint starts at zero, so the first step moves the car by
	/// points[0]'s z and y.
	/// </summary>
	IEnumerator easyJumpCorutine(Vector3[] points, Vector3 startPoint)
	{
		inJump = true;
		
		float t = 0;
		removeSkid();
		shadowObj.SetActive(false);
		GameObject tInst = jumpTrail = Instantiate(trails);
		tInst.transform.position = transform.position;
		tInst.transform.rotation = transform.rotation;
		Vector3 oldPoint = Vector3.zero;
		Vector3 newPoint = Vector3.zero;
		// The car is snapped to the ramp's position before the path offsets are applied.
		transform.position = startPoint;
		float len = arrayDistance(points);
		float tMax = len /50f;
		playerAudio.skidVolume = 0;
		do
		{
			playerAudio.pitch = Mathf.Clamp(playerAudio.pitch - Time.fixedDeltaTime, pitchMin, pitchMax);
			newPoint = lerpArray(points, jumpLerp(t / tMax), len);

			Vector3 floatForward = transform.forward;
			floatForward.y = 0;
			floatForward = floatForward.normalized;
			float zDif = (newPoint - oldPoint).z;
			float yDiff = (newPoint - oldPoint).y;
			transform.position += floatForward * zDif + Vector3.up * yDiff;
			tInst.transform.position = transform.position;
			CheckCollision();

			updateLight();

			yield return new WaitForFixedUpdate();
			t += Time.fixedDeltaTime;
			oldPoint = newPoint;
		} while (t < tMax);
		inJump = false;
		shadowObj.SetActive(true);
		playerAudio.skidVolume = 0.25f;

		tInst.transform.position = transform.position;
		// The trail stays in place for 2 s after landing before it is destroyed.
		yield return new WaitForSeconds(2);
		Destroy(tInst);		
	}
}
