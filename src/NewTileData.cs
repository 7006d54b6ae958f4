/*
 * Serializable record of one tile's type and grid cell, as read by GenerateLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class NewTileData
{
	public TILE_TYPE type;
	public Vector2 position;

    public NewTileData(TILE_TYPE type, Vector2 position)
    {
        this.type = type;
        this.position = position;
    }
}
