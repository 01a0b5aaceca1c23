// Stand-in for NGUI's UITweener (headless): moves its factor over duration seconds and calls onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mFactor = (mDirection < 0f) ? 1f : 0f;
	}

	/// <summary>
	/// Plays once and stops; real NGUI tweeners can also loop or ping-pong by style.
	/// </summary>
	void Update()
	{
		mFactor += (duration > 0f) ? mDirection * Time.deltaTime / duration : mDirection;
		if (duration <= 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
