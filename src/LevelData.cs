/*
 * A component holding one public image texture and nothing else.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
	public Texture2D image;
}
