/*
 * Plays a victory burst: on start every child rigidbody gets an upward impulse of 30 with up to 15
 * sideways and a random spin, and the light component is destroyed 0.1 seconds later.
 */
using UnityEngine;

public class Victory : MonoBehaviour
{
	private float lightOffTime;
	public Light pLight;
	
	void Start () 
	{
		lightOffTime= Time.time+0.1f;
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rigidbodies)
		{
			rb.AddForce(new Vector3(Random.Range(-0.5f,0.5f),1,Random.Range(-0.5f,0.5f)) * 30,ForceMode.Impulse);
			rb.AddTorque(new Vector3(Random.Range(-1,1f),Random.Range(-1,1f),Random.Range(-1,1f)) * 100f);
		}
	}
	void Update()
	{
		if (pLight && Time.time > lightOffTime)
		{
			Destroy(pLight);
		}
	}
}
