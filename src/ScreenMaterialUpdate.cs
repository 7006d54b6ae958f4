/*
 * A single persistent object that gives every shader the screen width and height and a looping
 * time value as global floats.
 */
using UnityEngine;

public class ScreenMaterialUpdate : MonoBehaviour 
{
	public static ScreenMaterialUpdate instance;
	private float _t = 0.0f;
	
	void Awake ()
	{
		//Check if instance already exists
		if (instance == null)
		{
			//if not, set instance to this
			instance = this;

			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad(gameObject);
		}
		//If instance already exists and it's not this:
		else if (instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a ScreenMaterialUpdate.
			Destroy(gameObject);
			// Returns before the globals are set, so only the first instance publishes the screen
			// size.
			return;
		}
		
		Shader.SetGlobalFloat("_TelvidexScreenW", Screen.width);
		Shader.SetGlobalFloat("_TelvidexScreenH", Screen.height);
		Shader.SetGlobalFloat("_TelvidexTime", 0.0f);
	}

	void Update()
	{
		// Unscaled time keeps the value moving when Time.timeScale is lowered or set to zero, and
		// the modulo keeps it within 0 to 16 seconds.
		_t = (_t + Time.unscaledDeltaTime) % 16;
		Shader.SetGlobalFloat("_TelvidexTime", _t);
	}
}
