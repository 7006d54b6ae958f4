using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraOverlayPasive : MonoBehaviour
{
    public Transform quad;

    Camera thisCamera;

    void Start()
    {
        thisCamera = GetComponent<Camera>();
        updateFrustrum();
    }

    void updateFrustrum()
    {
        if (thisCamera && quad != null)
        {
            if (thisCamera.orthographic) // if camera is orthographic, go simple route
            {
                float screenRatio = (float)Screen.width / Screen.height;
                float targetRatio = thisCamera.orthographicSize*2;
                Vector3 quadLocalScale = new Vector3(targetRatio * screenRatio, targetRatio, 0);

                quad.localScale = new Vector3(quadLocalScale.x, quadLocalScale.y, 1f);
            }
            else // for perspective camera
            {               
                float dist = Vector3.Distance(quad.position, thisCamera.transform.position);

                // make sure the quad is always facing the camera
                quad.LookAt(thisCamera.transform);

                // fix quad to the nearclip if it gets too close to the camera 
                if (dist < thisCamera.nearClipPlane)
                {
                    Vector3 towardsCamera = 1.10f * thisCamera.nearClipPlane * quad.forward;
                    quad.Translate(towardsCamera);
                    dist = Vector3.Distance(quad.position, thisCamera.transform.position);//recalculate distance
                }

                float quadHeight = Mathf.Tan(thisCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * dist * 2f;
                float quadWidth = quadHeight * thisCamera.aspect;
                quad.localScale = new Vector3(quadWidth+0.25f, quadHeight + 0.25f, 1f); //adding +0.25 to bulletproof framr even on iOS camera
            }
        }
    }
}
