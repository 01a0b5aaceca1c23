// Stand-in for NGUI's UIBasicSprite (headless).
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	[SerializeField]
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
