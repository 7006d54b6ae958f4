/*
 * At Start, also in edit mode, gives the first child a random height between minScale and
 * maxScale, with width and depth at minScale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomWall : MonoBehaviour {

	public float maxScale = 2f;
	public float minScale = 1f;
	// Use this for initialization
	void Start ()
	{
		transform.GetChild(0).transform.localScale = new Vector3( minScale, minScale + (maxScale - minScale)*Random.value, minScale);
	}
}
