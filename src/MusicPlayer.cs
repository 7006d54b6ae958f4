/*
 * A single persistent looping music source that starts at volume 0.25. Other code calls
 * musicRefresh after the sound setting changes so the music plays or pauses, and switches between
 * game volume 0.5 and menu volume 0.25.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer instance;
	public AudioClip musicClip;
	private AudioSource musicSource;
	
	void Awake ()
	{
		//Check if instance already exists
		if (instance == null)
			
			//if not, set instance to this
			instance = this;
		
		//If instance already exists and it's not this:
		else if (instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a MusicPlayer.
			Destroy(gameObject);
			// Returning here stops a duplicate from adding a second music source before it is
			// destroyed.
			return;
		}
		
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);

		if (musicSource == null)
		{
			musicSource = SetUpAudioSource (musicClip);
		}
	}

	void Start () 
	{
		musicRefresh ();
	}

	public void musicRefresh()
	{
		if(musicSource == null) return;
		if (PrefsHelper.isSound ()) {
			musicSource.Play();
		} else {
			musicSource.Pause();
		}
	}

	public void setGameVolume()
	{
		musicSource.volume = 0.5f;
	}

	public void setMenuVoluem()
	{
		musicSource.volume = 0.25f;
	}

	//FW for easy create audio source on gameobject
	private AudioSource SetUpAudioSource (AudioClip clip){
		AudioSource newSource = gameObject.AddComponent< AudioSource >(); 
		newSource.clip = clip; 
		newSource.volume = 0.25f;
		// Looping, so the one clip repeats until it is paused.
		newSource.loop = true;
		return newSource;
	}
}
