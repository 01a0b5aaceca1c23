// Stand-in for NGUI's UIButton (headless): runs onClick when it gets OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled && isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
