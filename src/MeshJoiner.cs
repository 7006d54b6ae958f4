/*
 * Merges two meshes into one. Vertex, normal and UV arrays are concatenated, and the second mesh's
 * triangle indices are shifted to follow the first. Each mesh's vertices are scaled by its
 * object's local scale, and the second is moved by the difference between the two positions. The
 * second mesh's UVs also get a random offset in steps of 0.25.
 */
using UnityEngine;
using System.Linq;
public class MeshJoiner : MonoBehaviour
{
    public static GameObject joinMeshes(GameObject g1, GameObject g2, Material material) {
        Mesh m1 = g1.GetComponent<MeshFilter>().sharedMesh;
        Mesh m2 = g2.GetComponent<MeshFilter>().sharedMesh;
        Transform t1 = g1.GetComponent<Transform>();
        Transform t2 = g2.GetComponent<Transform>();

        GameObject result = new GameObject("JoinedMesh");
        MeshFilter f = result.AddComponent<MeshFilter>();
        MeshRenderer r = result.AddComponent<MeshRenderer>();
        r.material = material;
        f.sharedMesh = new Mesh();

        // Vertices end up relative to g1's position, while the new object sits at the world
        // origin. Rotations are not applied.
        f.mesh = customMeshCombine(m1, m2, t1.localScale, t2.localScale, t2.position - t1.position);
        return result;
    }


    public static Mesh customMeshCombine(Mesh m1, Mesh m2, Vector3 m1_coeficient, Vector3 m2_coeficient, Vector3 moveVector)
    {
        Mesh result = new Mesh();
        Vector3[] vertices = m1.vertices.Concat(m2.vertices).ToArray();
        int[] triangles = m1.triangles.Concat(m2.triangles).ToArray();
        for (int i = 0; i < m2.triangles.Length; i++)
        {
            // The second mesh's vertices follow the first mesh's. For example, if m1 has 4
            // vertices, m2's index 0 becomes 4.
            triangles[m1.triangles.Length + i] = m2.triangles[i] + m1.vertices.Length;
        }
        Vector2[] uvs = m2.uv;
        // Each axis gets 0, 0.25, 0.5 or 0.75. For example, yPos 2 and xPos 1 give an offset of
        // (0.5, 0.25). Only m2's UVs are shifted.
        int yPos = Random.Range(0, 4);
        int xPos = Random.Range(0, 4);
        Vector2 offset = new Vector2(0.25f * yPos, 0.25f * xPos);
        for(int i =0; i<uvs.Length;i++)
        {
            uvs[i] += offset;
        }
        // Scaling is per component by local scale. Only m2 is moved, so m1 keeps its own local
        // coordinates.
        for (int i = 0; i < vertices.Length; i++)
        {
            if (i >= m1.vertices.Length)
            {
                vertices[i].x *= m2_coeficient.x;
                vertices[i].y *= m2_coeficient.y;
                vertices[i].z *= m2_coeficient.z;
                vertices[i] += moveVector;
            }
            else
            {
                vertices[i].x *= m1_coeficient.x;
                vertices[i].y *= m1_coeficient.y;
                vertices[i].z *= m1_coeficient.z;
            }
        }
        result.vertices = vertices;
        result.normals = m1.normals.Concat(m2.normals).ToArray();
        result.uv = m1.uv.Concat(uvs).ToArray();
        result.triangles = triangles;
        return result;
    }

}
