/*
 * Holds inspector-assigned maps, tile data and a collectable prefab, and has no behaviour.
 */
using UnityEngine;

public class RuntimeLevelGenerator : MonoBehaviour
{
	public MapData[] maps;
	public int currentMapId = 0;
	public TileData[] TileData;
	public GameObject collectableItem;

	private CoinTile[] coins;
}
