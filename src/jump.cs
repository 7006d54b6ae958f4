/*
 * Draws editor gizmos only: the jump points, rotated by the object's yaw, as a blue chain of lines
 * from its position, plus a white 4-unit line along its forward direction.
 */
using UnityEngine;

public class jump : MonoBehaviour {

	public Vector3[] jumpPoints;


	void OnDrawGizmos()
	{
		if (jumpPoints == null)
		{
			return;
		}

		Gizmos.color = Color.blue;

		Vector2 forward = new Vector2(this.transform.forward.x, this.transform.forward.z);
		
		// The angle alone runs from 0 to 180. The cross product's z equals forward.x, so facing -x
		// gives 90, which becomes 270, and Euler 270 turns +z into -x.
		float angle = Vector2.Angle(forward, Vector2.up);
		if (Vector3.Cross(forward, Vector2.up).z < 0)
		{
			angle = 360 - angle;
		}

		for (int i=1 ; i < jumpPoints.Length; i++)
		{
			Vector3 poz1 = Quaternion.Euler (0, angle, 0) * jumpPoints[i -1];
			Vector3 poz2 = Quaternion.Euler (0, angle, 0) * jumpPoints[i];

			Gizmos.DrawLine(this.transform.position + poz1, this.transform.position + poz2);
		}

		Gizmos.color = Color.white;
		Gizmos.DrawLine(this.transform.position, this.transform.position + this.transform.forward * 4);
	}

	/// <summary>
	/// True when c lies counter-clockwise of the line from a to b; collinear points give false.
	/// </summary>
	public bool isLeft(Vector2 a, Vector2 b, Vector2 c){
		return System.Math.Sign((b.x - a.x)*(c.y - a.y) - (b.y - a.y)*(c.x - a.x)) > 0;
	}
}
