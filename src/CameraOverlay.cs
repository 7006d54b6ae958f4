using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraOverlay : MonoBehaviour
{
    // Can put more quad transforms in children if multipe targets (players) necessary
    List<Transform> quads;

    void Start()
    {
        Transform[] quadsArray = gameObject.GetComponentsInChildren<Transform>();
        if (quadsArray.Length > 0)
        {
            foreach (Transform quad in quadsArray)
            {
                if (quad != transform) // only store quad children, not the transform, which is this main parent.
                {
                    if (quads == null)
                        quads = new List<Transform>();
                    quads.Add(quad);
                }
            }
        }
        if (quads == null || GetComponent<Camera>() == false)
        {
            Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
            return;
        }
    }

    void Update()
    {
        if (GetComponent<Camera>() && quads != null)
        {
            if (GetComponent<Camera>().orthographic) // if camera is orthographic, go simple route
            {
                float screenRatio = (float)Screen.width / Screen.height;
                float targetRatio = GetComponent<Camera>().orthographicSize * 2;
                Vector3 quadLocalScale = new Vector3(targetRatio * screenRatio, targetRatio, 0);               
                foreach (Transform quad in quads)
                {
                    quad.localScale = new Vector3(quadLocalScale.x, quadLocalScale.y, 1f);
                }
            }
            else // for perspective camera
            {
                foreach (Transform quad in quads)
                {
                    float dist = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);

                    // make sure the quad is always facing the camera
                    quad.LookAt(GetComponent<Camera>().transform);

                    // fix quad to the nearclip if it gets too close to the camera 
                    if (dist < GetComponent<Camera>().nearClipPlane)
                    {
                        Vector3 towardsCamera = 1.10f * GetComponent<Camera>().nearClipPlane * quad.forward;
                        quad.Translate(towardsCamera);
                        dist = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);//recalculate distance
                    }

                    float quadHeight = Mathf.Tan(GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2f;
                    float quadWidth = quadHeight * GetComponent<Camera>().aspect;
                    quad.localScale = new Vector3(quadWidth, quadHeight, 1f);
                }
            }
        }
    }
}
