/*
 * Builds a level from a texture. Each levelZoom×levelZoom pixel block becomes one grid cell, and
 * every TileData whose colour occurs in the block is spawned there. Tiles that have a mesh go
 * under the MAP root and are later merged into one object. Tiles without a mesh go under the TEMP
 * root, and their cells are recorded by colour in a MapData component. Cells not marked noGround
 * are merged into one GROUND mesh made of boxes. EraseLevel clears the previous build first, so
 * only one generated map exists at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// The material given to every ground box mesh.
    /// </summary>
    public Material mat;
    /// <summary>
    /// The number of pixels per side of one grid cell. Texture sizes are divided by this value.
    /// </summary>
    public int levelZoom = 4;

    Transform mapRoot;
    Transform mapTemp;
    public LevelData[] levelData;
    public TileData[] TileData;
    /// <summary>
    /// Holds the spawned mesh tiles of the current build, which joinTiles merges.
    /// </summary>
    List<GameObject> mapTileList;
    public int DebugLevel;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the tiles tracked in mapTileList, then any remaining children of both roots, and
    /// finally the roots themselves.
    /// </summary>
    public void EraseLevel()
    {
        if (mapTileList != null) {
            foreach (GameObject g in mapTileList) {
                // Destroy is not allowed outside play mode in the editor, so the editor uses
                // DestroyImmediate.
                if(Application.isEditor) {
                    DestroyImmediate(g);
                } else {
                    Destroy(g);
                }
            }
            mapTileList.Clear();
        }

        if(mapRoot) {
            // The countdown caps the loop at 10000 passes, so it ends even if a child is never
            // removed.
            int i = 10000;
            while (mapRoot.childCount > 0 && i > 0) {
                i -= 1;
                    DestroyImmediate(mapRoot.GetChild(0).gameObject);
            }
            DestroyImmediate(mapRoot.gameObject);
        }

        if(mapTemp) {
            int i = 10000;
            while (mapTemp.childCount > 0 && i > 0) {
                i -= 1;
                    DestroyImmediate(mapTemp.GetChild(0).gameObject);
            }
            DestroyImmediate(mapTemp.gameObject);
        }

    }

    public GameObject GenerateLevel(int level)
    {
        EraseLevel();
        // An index past the end returns null after the old level has already been erased. A
        // negative index throws.
        if (level >= levelData.Length)
        {
            return null;
        }
        mapRoot = new GameObject("MAP_" + level).GetComponent<Transform>();
        mapTemp = new GameObject("TEMP_" + level).GetComponent<Transform>();
        mapTileList = new List<GameObject>();

        // Integer division drops leftover pixels. For example, a 66×48 image with zoom 4 gives a
        // 16×12 grid.
        int width = levelData[level].image.width / levelZoom;
        int height = levelData[level].image.height / levelZoom;
        bool [,] groundArea = new bool[width,height];
        // Create Map Data;
        MapData mapData = mapRoot.gameObject.AddComponent<MapData>();
        mapData.dimensions = new Vector2(width,height);
        List<ColoredVectors> cs = new List<ColoredVectors>();

        // Cells are 2 units apart, so this centres the grid on this object. With width 16, i = 0
        // lands at x −15 and i = 15 at x +15.
        Vector3 offsetedPosition = new Vector3(-width+1, 0, -height+1) + transform.position;

        for (int j=0; j < height; j++) {
            for (int i = 0; i < width; i++) {
                // The colours of the block, most frequent first.
                Color[] cols = getColorData(i, j, levelData[level].image);
                // Every cell counts as ground unless a matching tile has noGround set.
                groundArea[i,j] = true;

                foreach (Color c in cols) {
                    foreach (TileData tileData in TileData) {
                        // Colours are compared for exact equality, so pixel values must match the
                        // tile colour exactly. A block containing several matching colours spawns
                        // several tiles.
                        if (c == tileData.colour)
                        {
                            if (tileData.noGround) {
                                groundArea[i,j] = false;
                            }
                            GameObject temp = Instantiate(tileData.gameObject, offsetedPosition + new Vector3(i * 2, 0, j * 2), Quaternion.identity);
                            // Removes the TileData component from the spawned copy.
                            DestroyImmediate(temp.GetComponent<TileData>());
                            if (tileData.hasMesh)
                            {
                                if(!tileData.dontTranslate)
                                {
                                    // The height is random between 1.5 and 3. The translate moves
                                    // the child down by 2 − height/2; for example, height 2 gives
                                    // −1 and height 3 gives −0.5.
                                    float randomSc = UnityEngine.Random.Range(1.5f, 3);
                                    temp.transform.GetChild(0).transform.localScale = new Vector3(1, randomSc, 1);
                                    temp.transform.GetChild(0).transform.Translate(0, (randomSc * 0.5f) - 2, 0);
                                }
                            }
                            temp.transform.parent = transform;

                            // The suffix is the cell's row-major index. For example, i = 3, j = 2
                            // with width 16 gives 35.
                            temp.name = tileData.name + " (" + (i + j * width) + ")";
                            temp.SetActive(true);

                            // Mesh tiles are collected for merging. Tiles without a mesh become
                            // positions that MapData stores under their colour.
                            if (tileData.hasMesh)
                            {
                                temp.transform.SetParent(mapRoot);
                                mapTileList.Add(temp);
                            }
                            else
                            {
                                temp.transform.SetParent(mapTemp);
                                cs = addTileToColorData(cs,c,new Vector2(i,j));
                            }

                        }
                    }
                }
            }
        }

        // The ground is built only after every cell is known, because the boxes depend on the
        // whole groundArea grid.
        generateGroundBoxes(groundArea, offsetedPosition);

        mapData.data = cs.ToArray();

        // joinTiles reads mapTileList[0], so the level needs at least one hasMesh tile.
        return joinTiles();
    }

    private void generateGround(float w, float h) {
        GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Quad);
        temp.transform.localScale = new Vector3(w * 2, h * 2, 1);
        temp.transform.rotation = Quaternion.Euler(90, 0, 0);
        temp.transform.parent = mapRoot;
    }

    /// <summary>
    /// Each box from BoxesGenerator becomes a flat quad in grid units. The scale of 2 matches the
    /// 2-unit tile spacing, and origin matches the tile offset. The quads are then merged one by
    /// one into a single GROUND object.
    /// </summary>
    private void generateGroundBoxes(bool[,] area, Vector3 origin) {
        BoxesGenerator groundBuilder = new BoxesGenerator(area);
        BoxDimensions[] boxes = groundBuilder.getBoxes();

        FastJoiner fj = null;

        for (int i=0;i<boxes.Length;i++) {
            GameObject g = ObjectFromMesh(genearetMesh(boxes[i],area.GetLength(0), area.GetLength(1)));
            g.transform.localScale = new Vector3(2,2,2);
            g.transform.position += origin;
            if (fj==null) {
                fj = new FastJoiner(g, null, false, null);
            } else {
                fj.addObject(g, null);
            }
        }
        GameObject result = fj.getResult();
        result.transform.parent = mapRoot;
        result.name = "GROUND";
    }

    private GameObject ObjectFromMesh(Mesh m) {
        GameObject cubeTile = new GameObject();
        MeshFilter mf = cubeTile.AddComponent<MeshFilter>();
        MeshRenderer rend = cubeTile.AddComponent<MeshRenderer>();
        rend.sharedMaterial = mat;
        mf.sharedMesh = m;
        return cubeTile;
    }

    /// <summary>
    /// The quad extends half a cell past the box's outer cells. For example, x from 2 to 4 gives
    /// 1.5 to 4.5, which scales to 3 to 9 and covers tiles centred at 4, 6 and 8. Dividing by the
    /// grid size makes the UVs map one texture across the whole level.
    /// </summary>
    private Mesh genearetMesh(BoxDimensions box, float w, float h){
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[]{
            new Vector3(box.bottomRight.x + 0.5f, 0, box.topLeft.y - 0.5f),
            new Vector3(box.bottomRight.x + 0.5f, 0, box.bottomRight.y + 0.5f),
            new Vector3(box.topLeft.x - 0.5f, 0, box.topLeft.y - 0.5f),
            new Vector3(box.topLeft.x - 0.5f, 0, box.bottomRight.y + 0.5f)
        };

        Vector2[] uvCoordinates = new Vector2[]{
            new Vector2(box.bottomRight.x / w, box.topLeft.y / h),
            new Vector2(box.bottomRight.x / w, box.bottomRight.y / h),
            new Vector2(box.topLeft.x / w, box.topLeft.y / h),
            new Vector2(box.topLeft.x / w, box.bottomRight.y / h)
        };

        // Two triangles share vertices 1 and 2 to form the quad.
        int[] triangles = new int[]{
            2,1,0,3,1,2
        };
        mesh.vertices = vertices;
        mesh.uv = uvCoordinates;
        mesh.triangles = triangles;
        return mesh;
    }

    /// <summary>
    /// Merges the first child of every mesh tile into one object. Each original's MeshRenderer is
    /// then removed, so only the merged copy is drawn.
    /// </summary>
    GameObject joinTiles() {
        FastJoiner fj = new FastJoiner(mapTileList[0].transform.GetChild(0).gameObject, null, false, null);
        DestroyImmediate(mapTileList[0].transform.GetChild(0).GetComponent<MeshRenderer>());
        for (int i = 1; i < mapTileList.Count; i++)
        {
            fj.addObject(mapTileList[i].transform.GetChild(0).gameObject, null);
            DestroyImmediate(mapTileList[i].transform.GetChild(0).GetComponent<MeshRenderer>());
        }
        GameObject res = fj.getResult();
        res.transform.parent = mapRoot;
        return res;
    }

    /// <summary>
    /// Counts each distinct colour among the levelZoom² pixels of a block. For example, with zoom 4
    /// and 10 green and 6 red pixels, the result is green then red.
    /// </summary>
    Color[] getColorData(int x, int y, Texture2D texture) {
        List<SortingColor> temp = new List<SortingColor>();
        for (int i = 0; i < levelZoom; i++) {
            for (int j = 0; j < levelZoom; j++) {
                temp = addColorToList(temp,texture.GetPixel(x*levelZoom+i, y*levelZoom+j));
            }
        }

        // Sorts by count in descending order. List.Sort is not stable, so tied colours may come
        // out in any order.
        temp.Sort(delegate (SortingColor a, SortingColor b)
        {
            return b.count.CompareTo(a.count);
        });

        Color[] result = new Color[temp.Count];
        for (int i = 0; i < temp.Count; i++) {
            result[i] = temp[i].c;
        }
        return result;
    }

    List<SortingColor> addColorToList(List<SortingColor> colorList, Color c)
    {
        for (int i = 0; i < colorList.Count; i++)
        {
            if (colorList[i].c == c)
            {
                colorList[i].count++;
                return colorList;
            }
        }
        colorList.Add(new SortingColor(c, 1));
        return colorList;
    }

    /// <summary>
    /// Each append copies the colour's whole position array into a new, one-longer array.
    /// </summary>
    List<ColoredVectors> addTileToColorData(List<ColoredVectors> colorList, Color c, Vector2 p) {
        if(colorList==null){
            colorList = new List<ColoredVectors>();
        }
        for (int i = 0; i < colorList.Count; i++)
        {
            if (colorList[i].c == c)
            {
                    List<Vector2> toArray = new List<Vector2>();
                    toArray.AddRange(colorList[i].positions);
                    toArray.Add(p);
                    colorList[i].positions = toArray.ToArray();
                return colorList;
            }
        }
        colorList.Add(new ColoredVectors(c,new Vector2[] {p}));
        return colorList;
    }

    class SortingColor {
        public Color c;
        public int count;
        public SortingColor(Color c, int count) {
            this.c = c;
            this.count = count;
        }
    }

    class ColorData
    {
        public Color mainColor;
        public Color secondColor;

        public ColorData(Color mainColor, Color secondColor)
        {
            this.mainColor = mainColor;
            this.secondColor = secondColor;
        }
    }
}
