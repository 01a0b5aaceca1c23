using UnityEngine;

/// <summary>
/// Base of every panel UISystem shows. UISystem calls OnActive after showing the panel and
/// OnDeactive after hiding it; panelType (set in the prefab) decides how it stacks with others.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
	public enum PanelType
	{
		// Drawn over the others; AllHidePanel hides it.
		Popup,
		// A full page: showing one hides the other pages and the popups; AllHidePanel hides it.
		Window,
		// Stays until hidden itself (HUD, system boxes such as the message box); pages and
		// AllHidePanel leave it.
		Fixed,
	}

	public PanelType panelType = PanelType.Popup;

	private Transform mTrans;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public virtual void Awake()
	{
	}

	public virtual void OnActive()
	{
	}

	public virtual void OnDeactive()
	{
	}
}
