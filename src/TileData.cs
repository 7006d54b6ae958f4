/*
 * Per-tile settings set in the inspector, a colour and flags, with no behaviour.
 */
using UnityEngine;

public class TileData : MonoBehaviour {
	
	public Color colour;
	public bool hasMesh;
	public bool isCollectable;
	public bool dontTranslate = false;
	public bool noGround = false;
}
