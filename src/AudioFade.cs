/*
 * Fades the volume of every child AudioSource between 0 and 1 over time seconds, starting with a
 * fade-in on Awake.
 */
using UnityEngine;
using System.Collections;

public class AudioFade : MonoBehaviour
{
	private AudioSource[] audios;
	public  float		  time = 2f;

	void Awake()
	{
		audios = GetComponentsInChildren<AudioSource>();
		
		if (audios.Length == 0)
		{
			enabled = false;
		}

		StartFadeIn();
	}

	public void StartFadeIn()
	{
		StartCoroutine(FadeIn());
	}

	public void StartFadeOut()
	{
		StartCoroutine(FadeOut());
	}

	IEnumerator FadeIn()
	{
		float volume = 0f;
		SetVolume(volume);

		while (volume < 1f)
		{
			// The step is the frame's delta divided by time. With time 2 at 60 fps, each frame
			// adds about 0.0083, so the fade takes about 120 frames.
			volume += GameTime.unscaledDeltaTime / time;
			SetVolume(volume);
			yield return null;
		}
	}

	IEnumerator FadeOut()
	{
		float volume = 1f;
		SetVolume(volume);

		while (volume > 0f)
		{
			volume -= GameTime.unscaledDeltaTime / time;
			SetVolume(volume);
			yield return null;
		}
	}

	private void SetVolume(float volume)
	{
		for (int i = 0; i < audios.Length; i++)
		{
			audios[i].volume = volume;
		}
	}
}
