/*
 * Builds a per-vertex colour mask for a water tile mesh and assigns it as a new mesh on the same
 * MeshFilter. Every vertex starts white and turns black, or gray in the softer tests, where its UV
 * coordinate falls in a band picked by the direction bitmask. Each _SHARP test is written for one
 * orientation only: a bottom-left corner, a top edge, a top-and-bottom pair, or a bottom-left
 * inner corner. The other orientations reuse the same test and turn the object about Y instead.
 * The static arrays carry the mesh data from color into the check methods, and each call to color
 * overwrites them.
 */
using UnityEngine;

public static class WaterMeshColoring
{
    /// <summary>
    /// U thresholds for checkTop and checkTopBottom.
    /// </summary>
    private static float toleranceLevel0 = 0.1f;
    private static float toleranceLevel1 = 0.35f;
    private static float toleranceLevel2 = 0.7f;

    /// <summary>
    /// Filled by color and read by the check methods, so those methods only give meaningful results
    /// while color is running.
    /// </summary>
    private static Vector3[] vertices;
    private static int[] triangles;
    private static Vector2[] uv;
    private static Vector3[] normals;
    private static Color[] colors;

    /// <summary>
    /// Bits 0-3 mark edges and bits 4-7 mark corners; callers OR them together, for example
    /// TOP|LEFT = 5.
    /// </summary>
    public const int DIRECTION_TOP = 1 << 0;
    public const int DIRECTION_BOTTOM = 1 << 1;
    public const int DIRECTION_LEFT = 1 << 2;
    public const int DIRECTION_RIGHT = 1 << 3;
    public const int CORNER_TOP_LEFT = 1 << 4;
    public const int CORNER_TOP_RIGHT = 1 << 5;
    public const int CORNER_BOTTOM_LEFT = 1 << 6;
    public const int CORNER_BOTTOM_RIGHT = 1 << 7;

    public static void color(GameObject o, int direction)
    {
        MeshFilter meshFilter = o.GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            return;
        }

        Mesh mesh = meshFilter.sharedMesh;

        if (mesh == null)
        {
            return;
        }

        // Only read from sharedMesh; the result goes onto a new Mesh later, so the shared asset
        // itself is not written.
        vertices = mesh.vertices;
        triangles = mesh.triangles;
        uv = mesh.uv;
        normals = mesh.normals;

        // One colour per UV entry, so the mesh is expected to have as many UVs as vertices.
        colors = new Color[uv.Length];

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.white;
        }

        // The transform rotation is reassigned on every iteration, always to the same value for a
        // given direction.
        for (int i = 0; i < uv.Length; i++)
        {
            // Clears the corner bits so the edge tests below ignore them; for example
            // TOP|CORNER_BOTTOM_LEFT = 65 gives newDir 1 and takes the top-edge branch.
            var newDir = direction & ~(CORNER_TOP_LEFT | CORNER_TOP_RIGHT | CORNER_BOTTOM_LEFT | CORNER_BOTTOM_RIGHT);

            // The two-edge cases compare the full direction, so any extra corner bit skips them.
            // For example BOTTOM|LEFT|CORNER_TOP_RIGHT = 38 gives newDir 6, matches no edge case
            // and ends in the corner branch.
            if (direction == (DIRECTION_BOTTOM | DIRECTION_LEFT))
            {
                checkBottomLeft_SHARP(i);
            }
            else if (direction == (DIRECTION_TOP | DIRECTION_LEFT))
            {
                // The bottom-left mask serves top-left once the tile is turned 90° about Y;
                // unrotated cases leave the existing rotation untouched.
                checkBottomLeft_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 90, 0);
            }
            else if (direction == (DIRECTION_TOP | DIRECTION_RIGHT))
            {
                checkBottomLeft_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else if (direction == (DIRECTION_BOTTOM | DIRECTION_RIGHT))
            {
                checkBottomLeft_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 270, 0);
            }

            else if (newDir == DIRECTION_TOP)
            {
                checkTop_SHARP(i);
            }
            else if (newDir == DIRECTION_BOTTOM)
            {
                checkTop_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else if (newDir == DIRECTION_LEFT)
            {
                checkTop_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 270, 0);
            }
            else if (newDir == DIRECTION_RIGHT)
            {
                checkTop_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 90, 0);
            }

            else if (newDir == (DIRECTION_TOP | DIRECTION_BOTTOM))
            {
                checkTopBottom_SHARP(i);
            }
            else if (newDir == (DIRECTION_LEFT | DIRECTION_RIGHT))
            {
                checkTopBottom_SHARP(i);
                o.transform.localRotation = Quaternion.Euler(0, 90, 0);
            }

            else if (direction >= CORNER_TOP_LEFT)
            {
                checkCornetBottomLeft_SHARP(i);
                if ((direction & CORNER_TOP_LEFT) > 0)
                {
                    o.transform.localRotation = Quaternion.Euler(0, 90, 0);
                }
                if ((direction & CORNER_TOP_RIGHT) > 0)
                {
                    o.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
                if ((direction & CORNER_BOTTOM_RIGHT) > 0)
                {
                    o.transform.localRotation = Quaternion.Euler(0, 270, 0);
                }
            }           
        }

        // Assigning through meshFilter.mesh gives this object its own coloured mesh instead of
        // changing the shared one.
        Mesh newMesh = new Mesh();

        newMesh.vertices = vertices;
        newMesh.normals = normals;
        newMesh.uv = uv;
        newMesh.triangles = triangles;
        newMesh.colors = colors;

        meshFilter.mesh = newMesh;
    }

    /// <summary>
    /// Diagonal bands: black where v &lt;= u - 0.5 and gray where v &lt;= u - 0.1. For example
    /// (0.8, 0.2) is black, because 0.2 &lt;= 0.3, and (0.5, 0.3) is gray, because 0.3 &lt;= 0.4.
    /// </summary>
    private static void checkCornetBottomLeft(int uvID)
    {

        // Once a vertex is black, later tests never lighten it.
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].y <= uv[uvID].x - 0.5f)
        {
            colors[uvID] = Color.black;
        }
        else if (uv[uvID].y <= uv[uvID].x - 0.1f)
        {
            colors[uvID] = Color.gray;
        }
    }

    /// <summary>
    /// Black for u &lt; 0.35, gray for u &lt; 0.7, and white otherwise.
    /// </summary>
    private static void checkTop(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].x < toleranceLevel1)
        {
            colors[uvID] = Color.black;
        }
        else if (uv[uvID].x < toleranceLevel2)
        {
            colors[uvID] = Color.gray;
        }
    }

    /// <summary>
    /// Black in both outer bands, u &lt; 0.35 or u &gt; 0.65, and gray everywhere between, so no
    /// vertex stays white.
    /// </summary>
    private static void checkTopBottom(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].x < toleranceLevel1 || uv[uvID].x > (1f - toleranceLevel1))
        {
            colors[uvID] = Color.black;
        }
        else
        {
            colors[uvID] = Color.gray;
        }
    }

    /// <summary>
    /// Black where v &lt;= u + 0.4 and gray where v &lt;= u + 0.7. For example (0.1, 0.6) is gray,
    /// because 0.6 &gt; 0.5 but 0.6 &lt;= 0.8.
    /// </summary>
    private static void checkBottomLeft(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].y <= uv[uvID].x + 0.4f)
        {
            colors[uvID] = Color.black;
        }
        else if (uv[uvID].y <= uv[uvID].x + 0.7f)
        {
            colors[uvID] = Color.gray;
        }
    }

    /// <summary>
    /// Hard-edged version with no gray. A vertex turns black if its own u &lt;= 0.25 or if any
    /// triangle it belongs to has a vertex with u &lt;= 0.25, so the black area reaches one
    /// triangle ring past the band.
    /// </summary>
    private static void checkTop_SHARP(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].x <= 0.25f)
        {
            colors[uvID] = Color.black;
        }
        else
        {
            // Scans every triangle for each vertex, so the cost grows with vertices times
            // triangles.
            for (int i = 0; i < triangles.Length; i += 3)
            {
                if (triangles[i] == uvID || triangles[i + 1] == uvID || triangles[i + 2] == uvID)
                {
                    if (uv[triangles[i + 1]].x <= 0.25f ||
                        uv[triangles[i + 2]].x <= 0.25f ||
                        uv[triangles[i + 0]].x <= 0.25f)
                    {
                        colors[uvID] = Color.black;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Black only near the UV corner with u &gt;= 0.9 and v &lt;= 0.1, widened by the same
    /// one-triangle neighbour rule.
    /// </summary>
    private static void checkCornetBottomLeft_SHARP(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].x >= 0.9f && uv[uvID].y <= 0.1f)
        {
            colors[uvID] = Color.black;
        }
        else
        {
            for (int i = 0; i < triangles.Length; i += 3)
            {
                if (triangles[i] == uvID || triangles[i + 1] == uvID || triangles[i + 2] == uvID)
                {
                    if ((uv[triangles[i + 1]].x >= 0.9f && uv[triangles[i + 1]].y <= 0.1f) ||
                        (uv[triangles[i + 2]].x >= 0.9f && uv[triangles[i + 2]].y <= 0.1f) ||
                        (uv[triangles[i + 0]].x >= 0.9f && uv[triangles[i + 0]].y <= 0.1f))
                    {
                        colors[uvID] = Color.black;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Two bands, u &lt;= 0.25 or u &gt;= 0.75, each widened by one triangle ring.
    /// </summary>
    private static void checkTopBottom_SHARP(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].x <= 0.25f || uv[uvID].x >= 0.75f)
        {
            colors[uvID] = Color.black;
        }
        else
        {
            for (int i = 0; i < triangles.Length; i += 3)
            {
                if (triangles[i] == uvID || triangles[i + 1] == uvID || triangles[i + 2] == uvID)
                {
                    if (uv[triangles[i + 1]].x <= 0.25f ||uv[triangles[i + 1]].x >= 0.75 ||
                        uv[triangles[i + 2]].x <= 0.25f || uv[triangles[i + 2]].x >= 0.75 ||
                        uv[triangles[i + 0]].x <= 0.25f || uv[triangles[i + 0]].x >= 0.75)
                    {
                        colors[uvID] = Color.black;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Black where v &lt;= u + 0.1, for example (0.5, 0.55); a vertex such as (0.2, 0.5) turns
    /// black only through a neighbouring triangle vertex that passes the test.
    /// </summary>
    private static void checkBottomLeft_SHARP(int uvID)
    {
        if (colors[uvID] == Color.black)
        {
            return;
        }

        if (uv[uvID].y <= uv[uvID].x + 0.1)
        {
            colors[uvID] = Color.black;
        }
        else
        {
            for (int i = 0; i < triangles.Length; i += 3)
            {
                if (triangles[i] == uvID || triangles[i + 1] == uvID || triangles[i + 2] == uvID)
                {
                    if (uv[triangles[i + 1]].y <= uv[triangles[i + 1]].x + 0.1f ||
                        uv[triangles[i + 2]].y <= uv[triangles[i + 2]].x + 0.1f ||
                        uv[triangles[i + 0]].y <= uv[triangles[i + 0]].x + 0.1f)
                    {
                        colors[uvID] = Color.black;
                    }
                }
            }
        }
    }
}
