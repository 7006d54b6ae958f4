/*
 * Keeps the camera at a fixed offset from the active car: the offset is measured from the spawner
 * when the camera is enabled, then applied to the car on each late update while staticFollow is
 * set.
 */
using UnityEngine;

public class RecordingCamera : MonoBehaviour {

	public bool staticFollow;
	private Spawner spawner;
	private Vector3 positionOffset;
	
	// Use this for initialization
	void Start () {
		loadSpawner ();
	}

	public void OnEnable()
	{
		loadSpawner ();
		positionOffset = transform.position - spawner.transform.position;
	}

	void LateUpdate()
	{
		loadSpawner ();
		if (!staticFollow) {
			return;
		}
		this.transform.position = spawner.activeCar.transform.position + positionOffset;
	}

	void loadSpawner()
	{
		if (spawner == null) {
			spawner = FindObjectOfType<Spawner>();
		}
	}
}
