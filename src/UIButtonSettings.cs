/*
 * Resets the lobby tab and then opens the settings panel.
 */
using UnityEngine;

public class UIButtonSettings : MonoBehaviour 
{
	public void ShowPanel()
	{
		Utility.ResetLobbyTab();
		UISystem.instance.ShowPanel("Panel Settings");
	}
}
