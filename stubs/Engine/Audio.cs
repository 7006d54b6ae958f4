// Stand-in for the Unity engine: audio clips and sources, state only, no sound (the engine is not here; see README).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		// How many times Play was called, so that a played click can be seen.
		public int playCount;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			playCount++;
		}

		public void Pause() { playing = false; }
	}
}
