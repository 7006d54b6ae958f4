/*
 * Drives a car that moves forward at a constant speed and turns right while the right arrow or
 * left mouse button is held. Entering a trigger that has a jump component rotates that jump's path
 * points to the car's heading and plays them in a coroutine. While that runs, inJump stops Update
 * from moving the car. Start hands the transform to CameraBounds, and the gizmo code draws the two
 * ground rays that isOnTheGround measures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerX : MonoBehaviour {
	public LayerMask wallLayer;
	public LayerMask finishLayer;
	public LayerMask coinLayer;
    public LayerMask groundLayerMask;
	const float turnSpeed = 300f;
	const float moveSpeed = 5f;
	bool isAlive =true;

	Transform cTransform;
	public AudioSource sfxHonk;
	public AudioClip sfxSwitch;
	float switchTime;
	public bool isDriving;
	public GameObject explosion;
	public GameObject victory;

    Vector3[] newJumpPoint;
    bool inJump;
    float frontDistance;
    float backDistance;

	void Start () {
		cTransform = transform;
		FindObjectOfType<CameraBounds>().playerTransform = cTransform;
	}
    void OnDrawGizmos()
    {
        isOnTheGround();
        Gizmos.DrawLine(transform.position + transform.forward, transform.position + transform.forward - transform.up * (frontDistance - 1));
        Gizmos.DrawLine(transform.position - transform.forward, transform.position - transform.forward - transform.up * (backDistance - 1));
    }
    void OnTriggerEnter(Collider other) {
        Debug.Log("TRIGGER WITH " + other);

        jump jump = other.GetComponent<jump>();
		// The inJump check keeps a second trigger from starting an overlapping path while one is
		// still playing.
		if (jump != null && !inJump) {
            createNewJumpPoints(jump);
            StartCoroutine(jumpCorutine(newJumpPoint, jump.transform.position));
		}
	}

    void createNewJumpPoints(jump j)
    {
        Vector2 current = new Vector2(j.transform.forward.x, j.transform.forward.z);
        Vector2 destination = Vector2.up;
        // Vector2.Angle is unsigned (0 to 180), so the sign of the cross product's z picks the
        // side and folds the angle into 0 to 360; for example, 90 with a negative z becomes 270.
        float angle = Vector2.Angle(current, destination);
        if(Vector3.Cross(current, destination).z < 0)
        {
            angle = 360 - angle;
        }


        newJumpPoint = new Vector3[j.jumpPoints.Length];
        for (int i = 0; i < j.jumpPoints.Length; i++)
        {
            newJumpPoint[i] = Quaternion.Euler(0f, angle, 0f) * j.jumpPoints[i];
        }

        // The second pass turns the points by the signed angle from the car's heading to the
        // jump's heading.
        current = new Vector2(transform.forward.x, transform.forward.z);
        destination = new Vector2(j.transform.forward.x, j.transform.forward.z);
        angle = Vector2.Angle(current, destination);
        if (Vector3.Cross(current, destination).z < 0)
        {
            angle = 360 - angle;
        }
        for (int i = 0; i < j.jumpPoints.Length; i++)
        {
            newJumpPoint[i] = Quaternion.Euler(0f, angle, 0f) * newJumpPoint[i];
        }
    }

    void Update() {
		if (!isAlive || !isDriving) {
			return;
		}

        if (inJump)
        {
            return;
        }

		if (Input.GetKey(KeyCode.RightArrow) || Input.GetMouseButton(0)) {
			cTransform.Rotate(Vector3.up * turnSpeed * Time.deltaTime);
		}
        cTransform.Translate(0f, 0f, moveSpeed * Time.deltaTime);
	}
    IEnumerator jumpCorutine(Vector3[] points, Vector3 startPoint)
    {
        Debug.Log("START JUMP");
        inJump = true;
        int pIndex = 1;
        float lerpFloat = 0;
        while (pIndex < points.Length)
        {
            Vector3 dirVector = points[pIndex] - points[pIndex - 1];
            float partDistance = dirVector.magnitude;
            // Moves 5 units per second along the current segment: a 2 unit segment at 0.02s frames
            // gains 0.05 per frame, so it takes 20 frames, and any amount past 1 carries into the
            // next segment without yielding.
            lerpFloat += 5 * Time.deltaTime / partDistance;
            if (lerpFloat > 1)
            {
                lerpFloat--;
                pIndex++;
            }
            else
            {
                transform.forward = dirVector.normalized;
                transform.position = Vector3.Lerp(points[pIndex - 1], points[pIndex], lerpFloat) + startPoint;
                yield return null;
            }
        }
        // The loop leaves before drawing the final position, so the car is snapped onto the last
        // point, offset by the jump's position.
        transform.position = points[points.Length-1] + startPoint;
        inJump = false;
        Debug.Log("END JUMP");
    }
    bool isOnTheGround()
    {
        RaycastHit hit;
        if(Physics.Raycast(transform.position + transform.up + transform.forward, -transform.up, out hit, 5, groundLayerMask))
        {
            frontDistance = hit.distance;
        }
        if (Physics.Raycast(transform.position + transform.up - transform.forward, -transform.up, out hit, 5, groundLayerMask))
        {
            backDistance = hit.distance;
        }
        // Both rays start 1 unit above the car, so a distance under 1.6 means ground within 0.6
        // below it; a ray that misses leaves the previous distance in place.
        if (frontDistance < 1.6 || backDistance < 1.6)
        {
            return true;
        }
        return false;
    }
}
