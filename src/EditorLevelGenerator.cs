/*
 * Inspector-only data for a map being authored: its name, root flag, background color, parent map
 * and direction, block set, coins needed to unlock, a surprise flag and four child map links.
 */
using UnityEngine;

public class EditorLevelGenerator : MonoBehaviour {

    public MapsHolder mapsHolder;

    public Material iceMaterial;
    public Material mat;

    public string mapName;
    public bool isRoot;
    public Color bgColor;
    public NewMapData parentMap;
    public RLUP childDirection;

    public LevelBlocks levelBlock;

    public int coinsToUnlock;
    public bool showSurprise;

    public GameObject triangle;
    public NewMapData child_right;
    public NewMapData child_left;
    public NewMapData child_up;
    public NewMapData child_down;
}
