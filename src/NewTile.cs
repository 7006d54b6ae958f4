/*
 * Tags a tile object with its grid position and tile type.
 */
using UnityEngine;

public class NewTile :MonoBehaviour
{
	public IntVector2 pozition;
	public TILE_TYPE type;
}
