/*
 * Raises or sinks the spike mesh: when active it sits at the local origin, and when inactive it is
 * moved 10 units down. Start records the initial state so Reset can restore it after any toggles.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
	public Transform spikes;
	public bool isActive;

	private bool originalValue;

	public void Toggle () {
		isActive = !isActive;
		SetSpikes ();
	}
	
	//Make sure the spikes appear where they should
	void SetSpikes () {
		
		if(isActive)
			spikes.localPosition = Vector3.zero;
		else
			spikes.localPosition = new Vector3 (0, -10, 0);
	}
	
	public void Reset ()
	{
		isActive = originalValue;
		SetSpikes ();
	}
	
	void Start () {
		originalValue = isActive;
		SetSpikes ();
	}
	
	void Update () {
		
	}
}
