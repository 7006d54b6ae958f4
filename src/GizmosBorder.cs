/*
 * Draws editor gizmos for an object with a MeshCollider. Two wireframes of the collider mesh are
 * drawn, one at the object's own scale and one with x and y replaced by frustrum. When the object
 * is selected, two translucent boxes show the same outer and inner extents.
 */
using UnityEngine;
 
public class GizmosBorder : MonoBehaviour {

    public Color outsideColor;
    public Color insideColor;

    public Vector2 frustrum;

    void OnDrawGizmos()
    {
        Gizmos.color = outsideColor;
        Gizmos.DrawWireMesh(GetComponent<MeshCollider>().sharedMesh, transform.position, transform.rotation, transform.localScale);

        Vector3 scale = transform.localScale;
        scale.x = frustrum.x;
        scale.y = frustrum.y;
        Gizmos.color = insideColor;
        Gizmos.DrawWireMesh(GetComponent<MeshCollider>().sharedMesh, transform.position, transform.rotation, scale);
    }

    void OnDrawGizmosSelected()
    {



        Color col = outsideColor;

        col.a = 0.5f;
        Gizmos.color = col;

        Vector3 sc =transform.localScale;
        // The box takes the local y scale as its depth (z) and gets a fixed height of 5, so an
        // upright mesh scaled in x and y shows as a footprint on the ground plane.
        sc.z = sc.y;
        sc.y = 5f;

        Gizmos.DrawCube(transform.position, sc );

        Vector3 sc2 = frustrum;
        sc2.z = frustrum.y;
        sc2.y = 10f;

        col= insideColor;
        col.a=0.5f;
        Gizmos.color = col;

        Gizmos.DrawCube(transform.position,sc2);
    }

    /// <summary>
    /// Doubles from 4 until the value exceeds n, then halves it, giving the largest power of two
    /// not above n but never less than 2: n = 5 goes 4, 8 and returns 4; n = 1 returns 2.
    /// </summary>
    int largestPow(float n)
    {
        int ret = 2;
        do
        {
            ret*=2;

        }
        while(ret <= n);

        return ret/2;
    }
}
