using UnityEngine;
using System.Collections;

/// <summary>
/// The black screen drawn over everything while scenes change. alpha is its opacity: 0 leaves the
/// scene visible, 1 covers it. It lasts for the whole run, so a fade-out carries over a scene load.
/// Fades run in real time, so a paused game still fades.
/// </summary>
public class ScreenFade
{
	private const float defaultFadeTime = 0.5f;

	private static ScreenFade _instance;

	public static ScreenFade instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ScreenFade();
			}
			return _instance;
		}
	}

	private float alpha;

	// Each fade takes a new number, and a fade stops once a later one has started.
	private int fadeNumber;

	public bool isVisible { get { return alpha <= 0f; } }

	public void ScreenOn()
	{
		++fadeNumber;
		alpha = 1f;
	}

	public void ScreenOff()
	{
		++fadeNumber;
		alpha = 0f;
	}

	public IEnumerator StartFadeIn(float time = defaultFadeTime)
	{
		return Fade(1f, 0f, time);
	}

	public IEnumerator StartFadeOut(float time = defaultFadeTime)
	{
		return Fade(0f, 1f, time);
	}

	private IEnumerator Fade(float from, float to, float time)
	{
		int number = ++fadeNumber;
		float elapsed = 0f;

		alpha = from;
		while (elapsed < time)
		{
			yield return null;

			if (number != fadeNumber)
			{
				yield break;
			}
			elapsed += Time.unscaledDeltaTime;
			alpha = Mathf.Lerp(from, to, elapsed / time);
		}
		alpha = to;
	}
}
