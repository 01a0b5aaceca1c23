// Stand-in for NGUI's UIInput (headless): keeps the typed value and shows it on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField]
	string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? string.Empty;
			UpdateLabel();
		}
	}

	public void UpdateLabel()
	{
		if (label != null)
		{
			label.text = mValue;
		}
	}
}
