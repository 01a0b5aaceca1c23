// Stand-in for Unity's AudioSource and AudioClip (headless): nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_audioClip;
		[SerializeField]
		bool m_PlayOnAwake = true;
		[SerializeField]
		float m_Volume = 1f;

		public AudioClip clip
		{
			get { return m_audioClip; }
			set { m_audioClip = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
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
