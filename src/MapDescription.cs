/*
 * MapData stores a generated map's grid size and, for each colour, the grid cells where meshless
 * tiles were placed. ColoredVectors is that colour-and-positions pair.
 */
using UnityEngine;

public class MapData : MonoBehaviour
{
    public Vector2 dimensions;
    public ColoredVectors[] data;
}

[System.Serializable]
public class ColoredVectors {
    public Color c;
    public Vector2[] positions;

    public ColoredVectors(Color c, Vector2[] positions) {
        this.c = c;
        this.positions = positions;
    }
}
