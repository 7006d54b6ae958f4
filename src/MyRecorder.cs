/*
 * Removes its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class MyRecorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(gameObject);
	}
}
