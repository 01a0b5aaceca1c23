// Stand-in for NGUI's UIProgressBar (headless): keeps a value in 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField]
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
