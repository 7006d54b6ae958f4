/*
 * Draws a wire box in the Scene view, `distance` below the camera, sized from fixed 15° and 45°
 * angles and the camera aspect, as a guide to the area the view covers.
 */
using UnityEngine;

public class CameraFrustrum : MonoBehaviour {


    private Camera camera;
    public float distance = 10;

    // Use this for initialization
    void Start () {
        camera = GetComponent<Camera>();
	}

    private void OnDrawGizmos()
    {
        // Fetched again here because gizmos are also drawn in edit mode, where Start has not run.
        camera = GetComponent<Camera>();

        // With distance 10: smallerWidth ≈ 2.68, biggerWidth = 10, depth ≈ 3.66 and height ≈
        // 12.68; the width is height times the aspect.
        float tanAlpha = Mathf.Tan(Mathf.Deg2Rad * 15);
        float tanBeta = Mathf.Tan(Mathf.Deg2Rad * 45);

        float smallerWidth = tanAlpha * distance;
        float biggerWidth = tanBeta * distance;

        float depth = biggerWidth / 2 - smallerWidth / 2;
        float heigth = biggerWidth + smallerWidth;
        float widthWideScreen = heigth * camera.aspect;

        // The offset uses world up and forward, not the camera's own axes, and the box is 1 unit
        // tall.
        Gizmos.DrawWireCube(transform.position - Vector3.up * distance + Vector3.forward * depth, new Vector3(widthWideScreen, 1, heigth));
    }
}
