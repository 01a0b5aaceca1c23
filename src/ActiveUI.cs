/*
 * Shows a UISystem panel by name: on every enable when LoopActive is set, otherwise on the first
 * enable only. With clickActive set, enable and disable do nothing, and only OnClick shows the
 * panel.
 */
using UnityEngine;

public class ActiveUI : MonoBehaviour
{
	public bool clickActive;
	public bool LoopActive;
	public bool autoDeactive;

	public string	panelName;

	private bool		onceShowPanel = false;
	private Transform	tm = null;

	void OnEnable()
	{
		if (clickActive)
		{
			return;
		}

		if (LoopActive)
		{
			tm = UISystem.instance.ShowPanel(panelName, false);
		}
		else if (!onceShowPanel)
		{
			onceShowPanel = true;
			tm = UISystem.instance.ShowPanel(panelName, false);
		}
	}

	void OnDisable()
	{
		if (clickActive)
		{
			return;
		}

		// tm is set only by a show made on enable, so without one nothing is hidden.
		if (autoDeactive && tm != null)
		{
			UISystem.instance.HidePanel(panelName, false);
		}
	}

	void OnClick()
	{
		if (clickActive)
		{
			UISystem.instance.ShowPanel(panelName, false);
		}
	}
}
