// Stand-in for Unity's AudioSource and AudioClip (headless): nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip clipValue;
		[SerializeField]
		bool playOnAwakeValue = true;
		[SerializeField]
		float volumeValue = 1f;

		public AudioClip clip
		{
			get { return clipValue; }
			set { clipValue = value; }
		}

		public bool playOnAwake
		{
			get { return playOnAwakeValue; }
			set { playOnAwakeValue = value; }
		}

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		// Headless: a sound ends as soon as it starts.
		public bool isPlaying => false;

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
		}
	}
}
