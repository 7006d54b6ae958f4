/*
 * A persistent singleton with one non-looping click AudioSource at full volume, played through
 * playSound with the SOUND_CLICK id.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour 
{
	public static SoundSystem instance;

	public const int SOUND_CLICK = 0x00;

	public AudioClip ClickSoundSource;

	private AudioSource clickSound;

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
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SoundSystem.
			Destroy(gameObject);
			return;
		}

		// Only the first instance reaches this, so exactly one click source exists.
		clickSound = SetUpAudioSource(ClickSoundSource);
	}

	public void playSound(int soundID)
	{
		// Checked on every call, so muting takes effect at once without rebuilding any source.
		if (!PrefsHelper.isSound ()) {
			return;
		}
		// Ids other than SOUND_CLICK fall through and play nothing.
		switch(soundID)
		{
		case SOUND_CLICK:
			clickSound.Play();
			break;
		}
	}

	private AudioSource SetUpAudioSource (AudioClip clip){
		AudioSource newSource = gameObject.AddComponent< AudioSource >(); 
		newSource.clip = clip; 
		newSource.volume = 1.0f;
		newSource.loop = false;
		return newSource;
	}
}
