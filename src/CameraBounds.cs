/*
 * The game camera's follow. While udpdateCamera is on and there is a car, each frame it stands
 * 6 units behind the car (towards -z) at its own height, x clamped from topLeft.x to bottomRight.x
 * and z from bottomRight.y to topLeft.y. GameSystem sets the bounds from the map and turns the
 * follow off for its intro flight.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour {

	public Vector2 topLeft;
	public Vector2 bottomRight;

	public bool udpdateCamera = true;
	public Transform playerTransform;

	void LateUpdate () {
		if(udpdateCamera && playerTransform != null) {
			resetPoz(playerTransform.position);
		}
	}

	public void resetPoz(Vector3 startPoz) {
		Vector3 poz = startPoz + Vector3.forward * -6;
		poz.x = Mathf.Clamp(poz.x, topLeft.x, bottomRight.x);
		poz.z = Mathf.Clamp(poz.z, bottomRight.y, topLeft.y);
		poz.y = transform.position.y;
		transform.position = poz;
	}
}
