/*
 * Serialized description of one map: grid size, tile and light records, coin count, id, gate coin
 * limit, flags and up to four child maps, forming the tree that MapCreator walks.
 */
using UnityEngine;

public class NewMapData : MonoBehaviour
{
	public Vector2 dimensions;
    public Vector2 frustrum;

    
	public NewTileData[] tileData;
    public LightData[] lightData;

    public Color bgColor;

    public int coins;

    public bool showSurprise;

    public string mapID;

    public int limitToContinue;

    public bool pathToFinish;

    public NewMapData child_right;
    public NewMapData child_left;
    public NewMapData child_up;
    public NewMapData child_down;

    public NewMapData(string id)
    {
        mapID = id;
    }

    /// <summary>
    /// Prints the id, then the right child labelled M at level 0 and the up child labelled S one
    /// tab deeper; down and left children are not printed.
    /// </summary>
    public string ToString(int level=0)
    {

        string str = "\n";

        for(int i=0; i<level; i++)
        {
            str += "\t";
        }

        string ret = str + "[" + mapID + "]\n";

        ret += str + (child_right == null ? ".M = null; " : ".M = " +   child_right.ToString(0));  

        ret += str + (child_up == null ? ".S = null; " : ".S = " +  child_up.ToString(level+1));  

        return ret;
    }
}
