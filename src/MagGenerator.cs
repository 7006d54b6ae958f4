/*
 * Builds a small hex-tile landscape at startup and bakes its lighting and shadows. It places three
 * buttons with roads and records a light point above each button. It fills a 10×10 staggered hex
 * grid, and for each tile randomColors bakes those lights into vertex colors and remaps the UVs
 * into one grid-wide UV space. From the tiles' UV footprints it then draws two 128×128 shadow
 * masks into the shared tmpColors buffer, smears and blurs them, saves them as PNGs and assigns
 * them to materialsHex. Lights must exist before the tiles are made, and hexObjects must be filled
 * before the masks are drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class MagGenerator : MonoBehaviour {
    public GameObject[] hexes;
    public GameObject button;
    public GameObject road;
    List < Vector3 > lighsPoz;
    public Color lightColor;
    public Material[] materialsHex;
    public Texture2D[] tmpTextures;
    Color[] tmpColors;
	
    /// <summary>
    /// IMAGE_DIMENSIONS is the side of each square mask, so tmpColors holds 128 × 128 = 16384
    /// pixels indexed x + y * 128.
    /// </summary>
    private const int COUNT_X = 10, COUNT_Y = 10, IMAGE_DIMENSIONS = 128;
    /// <summary>
    /// Indexed [column j, row i]. This only works because COUNT_X equals COUNT_Y.
    /// </summary>
    HEX_CLASS[,] hexObjects;
    Color[] firstShadows;
    Color[] newFakeT;

    void Start() {
        hexObjects = new HEX_CLASS[COUNT_X, COUNT_Y];
        Vector3 offsetToZero = new Vector3(-10, 0, -10);

        lighsPoz = new List<Vector3>();

        // Traced for i = 1: the button goes to (0,0,-6), its light to (0,5,-6) and the road,
        // rotated 90° about y, to (3,0,-6). Buttons sit at x = 6, 0 and -6.
        Vector3 offsetToButtons = new Vector3(6,0,-6);
        // The lights must be recorded here, before the grid loop, because randomColors reads
        // lighsPoz for every tile.
        for (int i = 0; i < 3; i++) {
            Vector3 startPoz = new Vector3(-i*6,0,0);
            Instantiate(button,startPoz+offsetToButtons,Quaternion.identity);
            lighsPoz.Add(startPoz + offsetToButtons + Vector3.up*5);

            startPoz += Vector3.right * 3;
            Instantiate(road, startPoz + offsetToButtons,
                        Quaternion.Euler(0f,90f,0f));
        }


        for (int i = 0; i <COUNT_X;i++) {
            for (int j = 0; j < COUNT_Y; j++) {
                Vector3 offset = new Vector3(0f,0f,0f);
                // Even columns shift half a row (0.865 = 1.73 / 2) so the hexes interlock. Columns
                // are 1.5 apart on x and rows 1.73 apart on z.
                if (j % 2 == 0) {
                    offset.z += 0.865f;
                }
                offset.z += i * 1.73f;
                offset.x = j * 1.5f;

                int size = 0;
                // Only the outer two rings and columns get a random prefab index, from
                // Floor(Random.value * 3). Inner cells always use prefab 0, and drawShadows treats
                // that index as a height level.
                if (i < 2 || i >= COUNT_X-2 || j < 2 || j >= COUNT_Y-2) {
                    size = (int) Mathf.Floor (Random.value * 3);            
                }
                GameObject o = Instantiate(hexes[size],offset + offsetToZero
                                        ,Quaternion.identity);
                o.name = "HEX["+j+","+i+"]";
                // This replaces the tile's mesh, so the UVs that drawShadows reads later are the
                // remapped grid UVs.
                randomColors(o,j,i);
                hexObjects[j,i] = new HEX_CLASS(size,o);
            }
        }

        // RGB24 has no alpha channel, so only the colour channels of tmpColors end up in the
        // textures.
        tmpTextures = new Texture2D[2];
        tmpTextures[0] = new Texture2D(IMAGE_DIMENSIONS,IMAGE_DIMENSIONS,TextureFormat.RGB24,false);
        tmpTextures[1] = new Texture2D(IMAGE_DIMENSIONS,IMAGE_DIMENSIONS,TextureFormat.RGB24,false);
        tmpColors = new Color[IMAGE_DIMENSIONS*IMAGE_DIMENSIONS];
        // Mask k covers tiles whose index is greater than k: mask 0 shades indices 1 and 2, mask 1
        // only index 2. The order is clear to white, draw black footprints, smear diagonally, then
        // blur.
        for (int k = 0; k < 2; k++) {
            clearColors();
            //color first shadows
            drawShadows(k);

            //color shadows withn range
            shadowBlur(3);

            //blur
            boxBlur(2);
            // Apply uploads the pixels; without it the material would sample the old texture
            // contents.
            tmpTextures[k].SetPixels(tmpColors);
	    tmpTextures[k].Apply();
	
            // The PNGs are written by a relative name, test0.png and test1.png, into the process
            // working directory.
            byte[] b = tmpTextures[k].EncodeToPNG();
            System.IO.File.WriteAllBytes("test"+k+".png", b);
             
            // materialsHex must hold at least two materials, one for each mask.
            materialsHex[k].SetTexture("_MainTex", tmpTextures[k]);

        }

    }


    void removeFirstShadows() {
        for (int i = 0; i < IMAGE_DIMENSIONS; i++) {
            for (int j = 0; j < IMAGE_DIMENSIONS; j++) {
                if (firstShadows[i + j * IMAGE_DIMENSIONS] == Color.white)
                    continue;
                colorSetPixel(i,j, Color.white);
            }
        }
    }

    /// <summary>
    /// Only tiles above the given level cast a footprint; each footprint is found from the min and
    /// max of that tile's UVs.
    /// </summary>
    void drawShadows(int LEVEL) {
        for(int i = 0; i < COUNT_X; i++) {
            for (int j = 0; j < COUNT_Y; j++) {
                if (hexObjects[j,i].size <= LEVEL)
                    continue;
                BOUNDS bounds = getUVBounds(hexObjects[j,i].o.GetComponent<MeshFilter>().mesh.uv);
                drawHexShadow(bounds);
            }
        }
    }

    private Vector2 pixelToUV(int x, int y) {
        return new Vector2(x/(float)IMAGE_DIMENSIONS,y/(float)IMAGE_DIMENSIONS);
    }

    /// <summary>
    /// Rounds to the nearest pixel and clamps to 0..128, one past the last index; colorSetPixel
    /// drops those edge writes. For example 0.5 maps to 64, and a negative difference clamps to 0.
    /// </summary>
    private Vector2 UVtoPixel(Vector2 xy) {
        return new Vector2(
         Mathf.Max(Mathf.Min(Mathf.RoundToInt(xy.x * IMAGE_DIMENSIONS),IMAGE_DIMENSIONS),0)
        ,Mathf.Max(Mathf.Min(Mathf.RoundToInt(xy.y * IMAGE_DIMENSIONS),IMAGE_DIMENSIONS),0));
    }
    void clearColors() {
        for (int i = 0; i < tmpColors.Length; i++) {
            tmpColors[i] = Color.white;
        }
    }
    /// <summary>
    /// Fills a hexagon as two trapezoids. One grows downward from the top edge and the other upward
    /// from the bottom edge, widening by loop pixels per side each row, and they meet near the
    /// middle.
    /// </summary>
    void drawHexShadow(BOUNDS bounds) {
        int top = (int)UVtoPixel(bounds.topRight - bounds.topLeft).x;
        int bottom = (int)UVtoPixel(bounds.right - bounds.left).x;

        int height = (int)UVtoPixel(bounds.topLeft - bounds.bottomLeft).y;
        // Example: top edge 8 px, widest row 16 px and height 14 px gives loop ≈ 0.571. At row i =
        // 7 a row is round(8 + 8) = 16 px wide and starts 4 px left of topLeft.
        float loop = ((float)bottom - top) / height;
        Vector2 pixelPos = UVtoPixel(bounds.topLeft);
        Vector2 pixelPosDown = UVtoPixel(bounds.bottomLeft);

        // The row range from -1 to height/2 + 1, and j from -1 to length + 1, pad each footprint
        // by about a pixel so neighbouring tiles leave no gaps.
        for (int i = -1; 
            i < height / 2f + 2; i++) {
            int length = Mathf.RoundToInt(top + 2*loop*i);
            int offsetX = Mathf.RoundToInt(pixelPos.x - loop * i);
            for (int j =  - 1 ; j < length + 2; j++) {                              
                colorSetPixel(j+offsetX, ((int)pixelPos.y-i),Color.black);
                colorSetPixel(j+offsetX, ((int)pixelPosDown.y+i),Color.black);
            }                        
        }      
    }

    /// <summary>
    /// Out-of-range writes are ignored, so shapes crossing the border are clipped.
    /// </summary>
    void colorSetPixel(int x, int y, Color c) {
        if (x < 0 || y <0 || x >= IMAGE_DIMENSIONS || y >= IMAGE_DIMENSIONS)
            return;
        tmpColors[x + y * IMAGE_DIMENSIONS] = c;
    }
    /// <summary>
    /// Out-of-range reads count as white, meaning no shadow, so the blur and smear treat the border
    /// as empty.
    /// </summary>
    Color colorGetPixel(int x, int y) {
        if (x < 0 || y <0 || x >= IMAGE_DIMENSIONS || y >= IMAGE_DIMENSIONS)
            return Color.white;
        return tmpColors[x + y * IMAGE_DIMENSIONS];
    }

    /// <summary>
    /// Rows run from the top (y = 127) down and copies go to rows above, which were already
    /// scanned, so copies are never smeared again. With distance 3, each shadow pixel extends 2
    /// pixels up and to the left.
    /// </summary>
    void shadowBlur(float distance) {
        for (int i = IMAGE_DIMENSIONS-1; i >= 0; i--) {
            for (int j = 0; j < IMAGE_DIMENSIONS; j++) {
                Color c = colorGetPixel(j,i);
                if (c != Color.white) {
                    for (int k = 0; k < distance; k++) {
                        if (j - k < 0 || i+k >= IMAGE_DIMENSIONS)
                            break;
                        colorSetPixel(j-k,i+k,c);
                    }
                }
            }
        }
    }

    void expandTexture(float range) {
        newFakeT = new Color[IMAGE_DIMENSIONS*IMAGE_DIMENSIONS];
        for (int i = 0; i < IMAGE_DIMENSIONS; i++) {
            for (int j = 0; j < IMAGE_DIMENSIONS; j++) {

                Color c = getMinColor(i,j,range);
                newFakeT[i+j*IMAGE_DIMENSIONS] = c;
            }
        }
        tmpColors = newFakeT;
    }

    Color getMinColor(int x, int y, float range) {
        int rangeInInt = Mathf.RoundToInt(range);
        for (int i = - rangeInInt; i <= rangeInInt; i++) {
            for (int j = -rangeInInt; j <= rangeInInt ; j++) {
                if (Mathf.Sqrt(i*i+j*j) > range)
                    continue;
                Color c = colorGetPixel(x+i,y+j);
                if (c != Color.white)
                    return c;
            }
        }
        return Color.white;
    }

    /// <summary>
    /// Averages over a disc, not a square. For range 2 an interior pixel averages 13 pixels and
    /// edge pixels fewer. The centre is always included, so the count is never zero.
    /// </summary>
    Color getAverageColor(int x, int y, float range) {
        List<Color> colors = new List<Color>();

        int rangeInInt = Mathf.RoundToInt(range);

        for (int i = - rangeInInt; i <= rangeInInt; i++) {
            for (int j = -rangeInInt; j <= rangeInInt ; j++) {
                if (Mathf.Sqrt(i*i+j*j) > range || (x + i < 0 || 
                    x + i >= IMAGE_DIMENSIONS || y+j < 0 || y + j >= IMAGE_DIMENSIONS))
                    continue;
                colors.Add(colorGetPixel(x+i,y+j));
            }
        }
        Color myColor = Color.black;
        foreach (Color c in colors) {
            myColor += c;               
        }
        myColor = myColor / colors.Count;
        return myColor;
    }

    /// <summary>
    /// It writes into a fresh array so that every average reads unblurred pixels, then swaps the
    /// array into tmpColors.
    /// </summary>
    void boxBlur(float range) {
        newFakeT = new Color[IMAGE_DIMENSIONS*IMAGE_DIMENSIONS];
        for (int i = 0; i < IMAGE_DIMENSIONS; i++) {
            for (int j = 0; j < IMAGE_DIMENSIONS; j++) {

                Color c = getAverageColor(i,j,range);
                newFakeT[i+j*IMAGE_DIMENSIONS] = c;
            }
        }
        tmpColors = newFakeT;
    }

    void debugVectors(Vector2[] v) {
        string objects = string.Empty;
        for (int i = 0; i < v.Length; i++) {
            objects += "[" + i +"] = "+ v[i] + "\n";
        }
        Debug.Log(objects);
    }

    private bool isPixelInBounds(Vector2 pixel,Vector2[] bounds) {
        if (pixel.x >= bounds[0].x && pixel.x <= bounds[1].x && 
            pixel.y <= bounds[2].y && pixel.y >= bounds[3].y)
            return true;
        return false;
    }

    /// <summary>
    /// left and right are the vertices with the smallest and largest u. top and bottom collect
    /// every vertex within EPSILON of the highest and lowest v, restarting the list whenever a
    /// clearly higher or lower one appears. The corners are then the leftmost and rightmost of
    /// those groups. uvs must not be empty.
    /// </summary>
    private BOUNDS getUVBounds(Vector2[] uvs) {
        float EPSILON = 0.01f;
        List<Vector2> top = new List<Vector2>();
        List<Vector2> bottom = new List<Vector2>();
        BOUNDS bounds = new BOUNDS ();

        bounds.bottomRight = bounds.left = bounds.right = bounds.topLeft = bounds.topRight =
            bounds.bottomLeft = uvs[0];
        top.Add(uvs[0]);
        bottom.Add(uvs[0]);

        for (int i = 1; i < uvs.Length; i++) {
            if (uvs[i].x < bounds.left.x)
                bounds.left = uvs[i];             
            if (uvs[i].x > bounds.right.x)
                bounds.right = uvs[i];
            // A vertex more than EPSILON above the current top starts a new group. One within
            // EPSILON joins it, so slightly uneven top vertices still count as one edge.
            if (uvs[i].y > top[0].y + EPSILON) {
                top.Clear();
                top.Add(uvs[i]);
            }
            else if (uvs[i].y > top[0].y - EPSILON) {
                top.Add(uvs[i]);
            }

            if (uvs[i].y < bottom[0].y - EPSILON) {
                bottom.Clear();
                bottom.Add(uvs[i]);
            }
            else if (uvs[i].y < bottom[0].y + EPSILON) {
                bottom.Add(uvs[i]);
            }

        }
        bounds.topLeft = top[0];
        bounds.topRight = top[0];

        foreach (Vector2 v in top) {
            if (v.x < bounds.topLeft.x)
                bounds.topLeft = v;
            if (v.x > bounds.topRight.x)
                bounds.topRight = v;
        }

        bounds.bottomLeft = bottom[0];
        bounds.bottomRight = bottom[0];

        foreach (Vector2 v in bottom) {
            if (v.x < bounds.bottomLeft.x)
                bounds.bottomLeft = v;
            if (v.x > bounds.bottomRight.x)
                bounds.bottomRight = v;
        }
        return bounds;
    }



    #region midpointAlgorithm

    // Bresenham line algorithm
    void DrawLine(Texture2D tex, int x0, int y0, int x1, int y1, Color col)
    {
        int dy = y1-y0;
        int dx = x1-x0;
        int stepx, stepy;

        if (dy < 0) {dy = -dy; stepy = -1;}
        else        {stepy = 1;}
        if (dx < 0) {dx = -dx; stepx = -1;}
        else        {stepx = 1;}
        dy <<= 1; // dy is now 2*dy
        dx <<= 1; // dx is now 2*dx

        float fraction = 0;

        tex.SetPixel (x0, y0, col);
        if (dx > dy)
        {

            fraction = dy - (dx >> 1);
            while (Mathf.Abs (x0 - x1) > 1)
            {
                if (fraction >= 0)
                {
                    y0 += stepy;
                    fraction -= dx;
                }
                x0 += stepx;
                fraction += dy;
                tex.SetPixel (x0, y0, col);
            }
        }
        else
        {
            fraction = dx - (dy >> 1);
            while (Mathf.Abs (y0 - y1) > 1)
            {
                if (fraction >= 0)
                {
                    x0 += stepx;
                    fraction -= dy;
                }
                y0 += stepy;
                fraction += dx;
                tex.SetPixel (x0, y0, col);
            }
        }
    }
    #endregion 

    /// <summary>
    /// Reads the shared prefab mesh and gives this tile a new mesh. The prefab mesh itself is left
    /// unchanged.
    /// </summary>
    void randomColors(GameObject o, int pozX, int pozY) {

        Mesh mesh = o.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;

        Color[] colors = new Color[vertices.Length];

        //fixMesh 
        Vector2[] oldUV = mesh.uv ;

        for (int i = 0; i < vertices.Length; i++) {
            colors[i] = Color.black;
            for (int j = 0; j < lighsPoz.Count; j++) {
                // Vertex positions are local, so the tile position is added to get a world-space
                // direction to each light.
                Vector3 _lightDirection = lighsPoz[j] - vertices[i] - o.transform.position;
                _lightDirection = _lightDirection.normalized;

                float _NdotL = Mathf.Max(0.0f, Vector3.Dot(normals[i], _lightDirection)); // Here is the trick - use MAX!
            
                // Lambert term times the light colour, faded toward black with distance. At 4.25
                // units the light gives half of lightColor, and at 8.5 units or more it gives
                // nothing, since Lerp clamps t to 0..1.
                colors[i] += _NdotL * Color.Lerp(lightColor,Color.black,Vector3.Distance(vertices[i]+ o.transform.position, lighsPoz[j])/8.5f);
            } 

            float GRID_Y = 0;
            float GRID_X = 0;
            float offsetForX = 0;

            if (pozX % 2 == 0)
                offsetForX = 0.5f;
	
            // Maps the tile's local UVs into a shared grid space, matching the half-row stagger of
            // even columns. Example: column 2, row 3, uv (0.5, 0.5) gives (2.0 / 7.75, 4.0 / 10.5)
            // ≈ (0.258, 0.381).
            GRID_Y = (oldUV[i].y + offsetForX + pozY) / 10.5f;
	        GRID_X = (oldUV[i].x + pozX * 0.75f) / 7.75f;
            oldUV[i] = new Vector2(GRID_X,GRID_Y);

        }
        // Vertices, normals and triangles are copied unchanged; only the UVs and the new vertex
        // colors differ.
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices;
        newMesh.normals = normals;
        newMesh.uv = oldUV;
        newMesh.triangles = mesh.triangles;
        newMesh.colors = colors;


        o.GetComponent<MeshFilter>().mesh = newMesh;

    }




}

/// <summary>
/// size is the prefab index a tile was made from; drawShadows compares it with the mask level.
/// </summary>
internal class HEX_CLASS {
    public int size;
    public GameObject o;

    public HEX_CLASS (int size, GameObject o) {
        this.size = size;
        this.o = o;
    }

}

/// <summary>
/// Six extreme UV points of one tile, filled by getUVBounds and read by drawHexShadow.
/// </summary>
internal class BOUNDS {
    public Vector2 left, right, topLeft, topRight, bottomLeft, bottomRight;

}
