using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on/off toggle. Toggles that share a nonzero group act as radio buttons: turning one on
/// turns the others off, and clicking the one that is on does nothing. Each change of state calls
/// UpdateState. Start applies startsActive; a Set before Start only replaces startsActive.
/// </summary>
public class UIToggleExtension : MonoBehaviour
{
	private static List<UIToggleExtension> enabledToggles = new List<UIToggleExtension>();

	public int group;
	public bool startsActive;

	private bool isActive;
	private bool isStarted;

	public bool value
	{
		get { return isActive; }
	}

	public bool GetIsStarted()
	{
		return isStarted;
	}

	void OnEnable()
	{
		enabledToggles.Add(this);
	}

	void OnDisable()
	{
		enabledToggles.Remove(this);
	}

	void Start()
	{
		isStarted = true;
		isActive = false;
		// Only a toggle that starts on reports it; one that starts off stays silent.
		if (startsActive)
			Set(true);
	}

	void OnClick()
	{
		if (group != 0 && isActive)
			return;

		Set(!isActive);
	}

	public void Set(bool state)
	{
		if (!isStarted)
		{
			isActive = state;
			startsActive = state;
			return;
		}

		if (isActive == state)
			return;

		if (state && group != 0)
		{
			UIToggleExtension[] toggles = enabledToggles.ToArray();
			for (int i = 0; i < toggles.Length; ++i)
			{
				if (toggles[i] != this && toggles[i].group == group)
					toggles[i].Set(false);
			}
		}

		isActive = state;
		UpdateState(state);
	}

	public virtual void UpdateState(bool state)
	{
	}
}
