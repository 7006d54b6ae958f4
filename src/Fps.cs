/*
 * Shows an FPS label in 50-point text, taken from the frame time about every 0.6 seconds while the
 * time scale is 1. Otherwise it shows Pause.
 */
using UnityEngine;
using System.Collections;

public class Fps : MonoBehaviour
{
	float count;
	public Color textColor = Color.white;
	string label=string.Empty;
	private GUIStyle style = new GUIStyle();
	
	IEnumerator Start()
	{
		style.normal.textColor=textColor;
		style.fontSize = 50;
		GUI.depth = 2;
		while(true)
		{
			if(Time.timeScale == 1)
			{
				yield return new WaitForSeconds(0.1f);
				count=(1/Time.deltaTime);
				label="FPS :" + (Mathf.Round(count));
			}
			else
			{
				label = "Pause";
			}
			yield return new WaitForSeconds(.5f);
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(5, 10, 100, 25),label, style);
	}
}
