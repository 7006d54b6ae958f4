/*
 * Builds a playable level from a NewMapData. GenerateLevel copies the map, places one prefab per
 * tile record, and registers coins, obstacles and bombs for later resetting or switching. It also
 * marks which grid cells hold a tile and records water tiles so updateWaterEdges can shape each
 * water cell from its neighbours. isPointInsideMap later tests world positions against the marked
 * grid. Cells are two world units wide and centred on the origin, converted by AreaPozToObject and
 * ObjectToAreaPoz.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NewGameCreator : MonoBehaviour {

    /// <summary>
    /// True where a tile sits within the map dimensions. It stays null until GenerateLevel runs,
    /// and while null every point counts as inside.
    /// </summary>
    private bool[,] insidePoints;

    public NewTile[] tilesPrefabs;

    public int debugLevel;
    public CoinTile[] coins;
    public List<Obstacle> obstacles;
    public List<ObstacleInterface> bombs;
    public GameObject[,] waterPoz;

    /// <summary>
    /// Returns the first prefab of the given type, or null so GenerateLevel skips that tile.
    /// </summary>
    GameObject getTileOfType(TILE_TYPE type)
    {
        for(int i=0; i<tilesPrefabs.Length; i++)
        {
            if(tilesPrefabs[i].type == type)
            {
                return tilesPrefabs[i].gameObject;
            }
        }
        return null;
    }

    public Vector3 loadMap()
    {
        return GenerateLevel (SceneParams.currentMap);
    }
    public void showPath()
    {

    }

    /// <summary>
    /// Shows each coin again, skipping empty slots, and returns every obstacle to the default state
    /// for its tile type.
    /// </summary>
    public void resetMap()
    {
        for(int i=0; i<coins.Length; i++)
        {
            if(coins[i] != null)
            {
               coins[i].showCoin();
            }
          
        }

        for(int i=0; i<obstacles.Count; i++)
        {
            obstacles[i].setDefault();
        }

    }

    public void saveCurrentMap(int coins)
    {
        PrefsHelper.setCollectedCoins(SceneParams.currentMap.mapID, coins);
    }

    /// <summary>
    /// A point is inside when its cell is enclosed by marked cells: along its row there is a marked
    /// cell at or left of it and one at or right of it, and along its column one at or below and
    /// one at or above. The cell itself does not need to be marked. For example, with marks at x =
    /// 1 and x = 5 in the row, x = 3 passes the row test.
    /// </summary>
    public bool isPointInsideMap(Vector3 position)
    {
        if(insidePoints == null)
        {
            return true;
        }

        int max1 = insidePoints.GetLength(0);
        int max2 = insidePoints.GetLength(1);

        // The grid lengths are the map dimensions truncated to ints, so the conversion matches the
        // one GenerateLevel used.
        Vector2 poz = ObjectToAreaPoz(position, max1, max2);

        int x = Mathf.RoundToInt(poz.x);
        int y = Mathf.RoundToInt(poz.y);

        // Cells outside the grid are never inside.
        if(x < 0 || y < 0 || x >= max1 || y >= max2)
        {
            return false;
        }

        bool left = false;
        bool right = false;

        bool up = false;
        bool down = false;

        for(int i=0; i<max1; i++)
        {
            if(!insidePoints[i,y])
            {
                continue;
            }
            if(i==x)
            {
                left = right = true;
            }
            else if(i<x)
            {
                left = true;    
            }
            else 
            {
                right = true;
            }

        }

        for(int i=0; i<max2; i++)
        {
            if(!insidePoints[x,i])
            {
                continue;
            }
            if(i==y)
            {
                up = down = true;
            }
            else if(i<y)
            {
                down = true;
            }
            else 
            {
                up = true;
            }
        }
        return  (left && right && up && down);
    }

    /// <summary>
    /// Returns the world position of the start tile, or zero when there is none; if there are
    /// several start tiles, the last one wins.
    /// </summary>
    public Vector3 GenerateLevel(NewMapData mapData)
    {
        // Works on an instantiated copy at the origin.
        NewMapData data = Instantiate(mapData);

        data.transform.position = Vector3.zero;

        // Coins fill this array in tile order, so data.coins must be at least the number of COIN
        // tiles.
        coins = new CoinTile[data.coins];

        Vector3 s_poz =Vector3.zero;
        int currentCoinIndex= 0;
        


        obstacles = new List<Obstacle>();
        bombs = new List<ObstacleInterface>();
         
        // Both grids are sized from the dimensions truncated to ints.
        insidePoints =new bool[(int)mapData.dimensions.x, (int)mapData.dimensions.y];
        waterPoz = new GameObject[(int)mapData.dimensions.x, (int)mapData.dimensions.y];


        for(int i=0; i<data.tileData.Length; i++)
        {
            GameObject selectedTile = getTileOfType(data.tileData[i].type);

            if(selectedTile == null)
            {
                continue;
            }

            // Tiles outside the dimensions are still instantiated but are not marked as inside.
            if((int)data.tileData[i].position.x>=0 && (int)data.tileData[i].position.x < mapData.dimensions.x && (int)data.tileData[i].position.y >=0 && (int)data.tileData[i].position.y < mapData.dimensions.y)
            {

                // A big wall covers its own cell plus the cell to the right, the cell below and
                // the cell diagonally right and below.
                if(data.tileData[i].type == TILE_TYPE.WALL_BIG)
                {
                    // Clamped to the map, the cells of a big wall that lie beyond its edge fall on cells of the same wall.
                    int right = Mathf.Min((int)data.tileData[i].position.x+1, insidePoints.GetLength(0)-1);
                    int below = Mathf.Max((int)data.tileData[i].position.y-1, 0);
                    insidePoints [(int)data.tileData[i].position.x, below] = true;
                    insidePoints [right, (int)data.tileData[i].position.y] = true;
                    insidePoints [right, below] = true;
                }
                insidePoints [(int)data.tileData[i].position.x, (int)data.tileData[i].position.y] = true;
            }

            Vector3 poz = AreaPozToObject(data.tileData[i].position, data.dimensions.x, data.dimensions.y);

            GameObject gbCreated = null;
            
            gbCreated = Instantiate(selectedTile, poz, Quaternion.identity);

            if(data.tileData[i].type == TILE_TYPE.COIN)
            {
                coins[currentCoinIndex] = gbCreated.GetComponent<CoinTile>();
                currentCoinIndex++;
            }
            else if(data.tileData[i].type == TILE_TYPE.OBSTACLE_RED || data.tileData[i].type == TILE_TYPE.OBSTACLE_GREEN || data.tileData[i].type == TILE_TYPE.OBSTACLE_RED_DOWN || data.tileData[i].type == TILE_TYPE.OBSTACLE_GREEN_DOWN)
            {
                obstacles.Add(gbCreated.GetComponentInChildren<Obstacle>());
            }
            else if(data.tileData[i].type == TILE_TYPE.START || data.tileData[i].type == TILE_TYPE.START_DOWN || data.tileData[i].type == TILE_TYPE.START_LEFT || data.tileData[i].type == TILE_TYPE.START_RIGHT)
            {
                s_poz = poz;
            }
            else if(data.tileData[i].type == TILE_TYPE.BOMB)
            {
                bombs.Add(gbCreated.GetComponentInChildren<ObstacleInterface>());
            }

            // Expects WATER tiles within the dimensions. The tile's first child is the object that
            // gets recoloured.
            if(data.tileData[i].type == TILE_TYPE.WATER)
            {
                waterPoz[(int)data.tileData[i].position.x, (int)data.tileData[i].position.y] = gbCreated.transform.GetChild(0).gameObject;
            }


        }

        // Runs after every tile is placed, because each water cell's mask depends on neighbours
        // that may be placed later.
        updateWaterEdges();

        return s_poz;

    }

    void updateWaterEdges()
    {
        for(int i=0; i<waterPoz.GetLength(0); i++)
        {
            for(int j=0; j< waterPoz.GetLength(1); j++)
            {
                if(waterPoz[i,j]== null)
                {
                    continue;
                }

                // Bits 1, 2, 4 and 8 mark missing water above, below, left and right (j+1, j−1,
                // i−1, i+1). Bits 16, 32, 64 and 128 mark inner corners, where both adjacent sides
                // have water but the diagonal does not. For example, cell (0,0) with water at
                // (1,0), (0,1) and (1,1) gets 2|4 = 6; without (1,1) it gets 38.
                int mask = 0;

                if(waterAt(i, j + 1)== null)
                {
                   mask |= 1;
                }
                if(waterAt(i, j - 1)== null)
                {
                   mask |= 2;
                }
                if(waterAt(i - 1, j)== null)
                {
                   mask |= 4;
                }
                if(waterAt(i + 1, j)== null)
                {
                   mask |= 8;
                }
                if(waterAt(i + 1, j)!=null && waterAt(i, j+1) != null && waterAt(i+1, j+1) == null)
                {
                    mask |= 32;
                }
                if(waterAt(i -1, j)!=null && waterAt(i, j-1) != null && waterAt(i-1, j-1) == null)
                {
                    mask |= 64;
                }
                if(waterAt(i + 1, j)!=null && waterAt(i, j-1) != null && waterAt(i+1, j-1) == null)
                {
                    mask |= 128;
                }
                if(waterAt(i - 1, j)!=null && waterAt(i, j+1) != null && waterAt(i-1, j+1) == null)
                {
                    mask |= 16;
                }

                WaterMeshColoring.color(waterPoz[i,j], mask);

            }

        }
    }

    // Beyond the grid's edge there is no water.
    GameObject waterAt(int x, int y)
    {
        if(x < 0 || y < 0 || x >= waterPoz.GetLength(0) || y >= waterPoz.GetLength(1))
        {
            return null;
        }
        return waterPoz[x, y];
    }

    /// <summary>
    /// Rebuilds the coin array from tiles already in the scene. Obstacles are appended to the
    /// current list without clearing it.
    /// </summary>
    public void loadEditedLevel()
    {
        NewTile[] tiles = FindObjectsOfType<NewTile>();

        List<CoinTile> coinList = new List<CoinTile>();

        foreach(NewTile t in tiles)
        {
            if(t.type == TILE_TYPE.COIN)
            {
                coinList.Add(t.GetComponent<CoinTile>());
            }
            else if(t.type == TILE_TYPE.OBSTACLE_RED || t.type == TILE_TYPE.OBSTACLE_GREEN || t.type == TILE_TYPE.OBSTACLE_RED_DOWN || t.type == TILE_TYPE.OBSTACLE_GREEN_DOWN)
            {
                obstacles.Add(t.GetComponentInChildren<Obstacle>());
            }


        }

        coins = coinList.ToArray();
        
    }

    /// <summary>
    /// For a 10×8 grid, cell (0,0) maps to (−9, 0, −7) and cell (9,7) maps to (9, 0, 7).
    /// </summary>
    public static Vector3 AreaPozToObject(Vector2 poz, float areaX , float areaY)
    {
        //mesh shifted by 2 in both coords
        return new Vector3(poz.x * 2f + 1f - areaX, 0f , poz.y * 2f + 1f- areaY);
    }

    /// <summary>
    /// Flips every obstacle whose tag matches; the isOn setter updates its animator.
    /// </summary>
    public void switchObstacles(string TAG)
    {
        for(int i=0; i<obstacles.Count; i++)
        {
            if(obstacles[i].tag.Equals(TAG))
            {
                obstacles[i].isOn  = !obstacles[i].isOn;
            }
        }
    }

    /// <summary>
    /// Inverse of AreaPozToObject: for a 10-wide grid, x = −9 gives (−9 − 1 + 10) / 2 = 0. Results
    /// are fractional between cell centres, which is why isPointInsideMap rounds them.
    /// </summary>
    public static Vector2 ObjectToAreaPoz(Vector3 poz, float areaX , float areaY)
    {
        //mesh shifted by 2 in both coords
        return new Vector2((poz.x - 1f + areaX) / 2f, (poz.z - 1f + areaY) / 2f);
    }
}
