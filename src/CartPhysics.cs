/*
 * Moves a cart over ground found by two downward raycasts, one a unit ahead of the pivot and one a
 * unit behind. Each physics step reads input unless the cart is locked. It then either drops the
 * cart forward while pitching it about its right axis, or sets a fixed forward velocity, yaws on
 * key or click, and pitches it to match the slope the rays measure. isOnTheGround writes the two
 * distance fields that FixedUpdate and the gizmos read, so it runs before each read.
 */
using UnityEngine;

public class CartPhysics : MonoBehaviour {

	public float power = 300;
	public float maxSpeed = 50;
	public float theGrip = 70;
	public float turnSpeed = 3.4f;
	public float hoverHeight = 1.5f;
	public float hoverForce = 125;
	public float dumping = 2;

	float throttle;
	Vector3 myRight;
	Vector3 velo;
	Vector3 flatVelo;
	Vector3 dir;
	Vector3 flatDir;
	Vector3 myUp;
	Transform myTransform;
	Rigidbody myRigidbody;
	Vector3 engineForce;
	Vector3 turnVec;
	Vector3 imp;
	float actualTurn;
	float myMass;
	float aGrip; // added to resist sliding
	float horizontal;
	bool isConstrained;


	public bool doUserInput;
	public float slideSpeed;
	public float mySpeed;
	public bool lockedInPlace;
	float gamePower;
	Vector3 aFwd;
	Vector3 aRight;
	Vector3 tempVEC;
	float visualYangle = 0.0f;

	void Start () {
		Init();
	}

	void Init() {
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		myUp = myTransform.up;
		myMass = GetComponent<Rigidbody>().mass;
		aFwd = Vector3.forward;
		aRight = Vector3.right;
		SetLock(false);

		myRigidbody.centerOfMass = new Vector3(0, -1f, 0);
	}

	/// <summary>
	/// Apply or release rigidbody constraints depending on the lock state
	/// </summary>
	void CheckConstraints() {
		if(lockedInPlace && !isConstrained) {
			myRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationZ;
			isConstrained = true;
		}
		if(!lockedInPlace && isConstrained) {
			myRigidbody.constraints = RigidbodyConstraints.FreezePositionY;
			isConstrained = false;
		}
	}

	/// <summary>
	/// Check keyboard or controller input
	/// </summary>
	void checkInput() {
		// Only the sign of the axis is kept, so any nonzero input turns fully at -1 or 1.
		horizontal = Input.GetAxis("Horizontal")==0?0:Mathf.Sign(Input.GetAxis("Horizontal"));
		// With autoSpeedUp set, the throttle is pinned at 1 and the vertical axis is ignored.
		throttle = autoSpeedUp?1:Input.GetAxis("Vertical");
	}

	void updatePhysics() {
		// Local vars
		myRight = myTransform.right;
		velo	= myRigidbody.velocity;
		tempVEC = new Vector3(velo.x, 0, velo.z);
		flatVelo = tempVEC;

		dir = transform.TransformDirection(aFwd);
		tempVEC = new Vector3(dir.x, 0, dir.z);
		flatDir = Vector3.Normalize(tempVEC);

		// Initialize variables in each frame
		slideSpeed	= Vector3.Dot(myRight, flatVelo);
		mySpeed	= flatVelo.magnitude;
		
		gamePower = power;

		// Combine
		engineForce	= flatDir * (gamePower * throttle) * myMass;
		// Below 0.1 units per second the turn input is ignored.
		if (velo.magnitude < 0.1f) {
			actualTurn = 0;
		} else {
			actualTurn = horizontal;	
		}
		turnVec	= myUp * turnSpeed * actualTurn * myMass * 250;
		
		// ===  Auto Grip ===
		aGrip = Mathf.Lerp(100, theGrip, mySpeed * 0.01f);

		// Sideways vector
		imp	= myRight * (-slideSpeed * myMass * aGrip);
		imp = -slideSpeed * myRight * myMass * 125;
	}

	/// <summary>
	/// Physics calcs
	/// </summary>
	void FixedUpdate () {
		if (!lockedInPlace) {
			if(doUserInput)	checkInput();
			else {
				throttle = 0;
				horizontal = 0;
			}
		}
		float gravity = 300f;
		float farwardMoveSpeed = 25f;
		Vector3 f = transform.forward;
		f.y = 0;
		// When airborne, velocity is overwritten every step with 5 down plus 12.5 times flat
		// forward, and the cart pitches at roughly 300 degrees per second.
		if (!isOnTheGround()) {
			Debug.Log("Off the ground F: " + frontDistance + " B: " + backDistance );
			myRigidbody.velocity = Vector3.down * farwardMoveSpeed / 5 + f * farwardMoveSpeed / 2;
			transform.Rotate(transform.right * Time.deltaTime * gravity, Space.World);
		} else {
			if (Input.GetKey(KeyCode.RightArrow)  || Input.GetMouseButton(0) ) {
				transform.Rotate (transform.up * gravity * Time.deltaTime, Space.World);
			}
			// f has its y zeroed but is not renormalised, so a pitched cart moves a little slower
			// than 25.
			myRigidbody.velocity = f * farwardMoveSpeed;
			isOnTheGround();
			Debug.Log("On the ground F: " + frontDistance + " B: " + backDistance );
			// The rays are 2 units apart, so the height difference over 2 is the sine of the
			// slope. For example, front 1.2 and back 1.5 give 0.15, about 8.6 degrees. Clamp01
			// keeps Asin defined when the difference exceeds 2.
			float arc_f = Mathf.Asin( Mathf.Clamp01( Mathf.Abs( backDistance - frontDistance) / 2 ) );
			if (backDistance > frontDistance) {
				transform.Rotate(-transform.right * arc_f * Mathf.Rad2Deg, Space.World);
			} else if (frontDistance > backDistance) {
				transform.Rotate(transform.right * arc_f * Mathf.Rad2Deg, Space.World);
			}
			
		} 
	}

	private float frontDistance;
	private float backDistance;
	/// <summary>
	/// Each line runs from pivot height down to the hit point, because the rays start one unit
	/// above the pivot. With no hit, the line ends at the 5-unit limit.
	/// </summary>
	void OnDrawGizmos()
	{
		isOnTheGround();
		Gizmos.DrawLine (transform.position + transform.forward, transform.position + transform.forward - transform.up * (frontDistance - 1));
		Gizmos.DrawLine (transform.position - transform.forward, transform.position - transform.forward - transform.up * (backDistance - 1));
	}

	/// <summary>
	/// Stop stuff!
	/// </summary>
	/// <param name="state">If true - no input is read for the cart</param>
	private void SetLock(bool state) {
		lockedInPlace = state;
	}

	public bool autoSpeedUp;

	private bool lastGroundCheck;
	public LayerMask groundLayerMask;

	/// <summary>
	/// The cart counts as grounded when either ray hits within 1.6, which means ground no more than
	/// 0.6 below the pivot's height. Only groundLayerMask layers are hit.
	/// </summary>
	private bool isOnTheGround() {
		RaycastHit hit;
		// A ray that finds no ground within its 5 units reads as that far.
		frontDistance = backDistance = 5f;
		if (Physics.Raycast(transform.position + transform.up + transform.forward, -1 * transform.up, out hit , 5f, groundLayerMask) ) {
			frontDistance = hit.distance;
		}
		if (Physics.Raycast(transform.position + transform.up - transform.forward, -1 * transform.up, out hit , 5f, groundLayerMask) ) {
			backDistance = hit.distance;
		}
		if (frontDistance < 1.6f || backDistance < 1.6f ) {
			lastGroundCheck = true;
			return lastGroundCheck;
		}
		lastGroundCheck = false;
		return lastGroundCheck;
	}
}
