/*
 * Holds an inspector-set list of water points; Start and Update are empty.
 */
using UnityEngine;

public class water : MonoBehaviour {


	public Vector3[] waterPoints;


	void Start () {

	}

	void Update () {

	}
}
