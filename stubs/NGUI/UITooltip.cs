// Stand-in for NGUI's UITooltip (headless): shows a text next to the pointer by fading its widgets in and out.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	protected static UITooltip mInstance;

	public Camera uiCamera;
	public UILabel text;
	public UISprite background;

	protected Transform mTrans;
	protected float mTarget = 0f;
	protected float mCurrent = 0f;
	protected Vector3 mPos;
	protected Vector3 mSize = Vector3.zero;
	protected UIWidget[] mWidgets;
	protected GameObject mTooltip;

	protected virtual void Update()
	{
		if (mCurrent != mTarget)
		{
			mCurrent = mTarget;
			SetAlpha(mCurrent);
		}
	}

	protected virtual void SetAlpha(float val)
	{
		if (mWidgets == null)
		{
			return;
		}
		foreach (UIWidget w in mWidgets)
		{
			Color c = w.color;
			c.a = val;
			w.color = c;
		}
	}

	protected virtual void SetText(string tooltipText)
	{
	}
}
