/*
 * Flings every child rigidbody with a random impulse that always has an upward part, plus a random
 * spin. It also shakes the camera if a PerlinShake exists and enables the sound object when sound
 * is on. The light goes after 0.1 seconds and the whole object after 30.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	private float disappearTime;
	private float lightOffTime;
	public Light pLight;
	public GameObject explosionSound;
	
	// Use this for initialization
	void Start () {
		disappearTime = Time.time + 30;
		lightOffTime = Time.time + 0.1f;
		Rigidbody[] parts = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in parts) {
			r.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(0.25f, 0.75f), Random.Range(-1f, 1f)) * 10, ForceMode.Impulse);
			r.AddTorque(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 25);
		}

		PerlinShake shakeClass = GameObject.FindObjectOfType<PerlinShake>();
		if (shakeClass) {
			shakeClass.PlayShake();
		}
		if (PrefsHelper.isSound()) {
			explosionSound.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (pLight && Time.time > lightOffTime) { Destroy(pLight); }
		if (Time.time > disappearTime) { Destroy(gameObject); }
	}
}
