/*
 * Asks the SceneLoad singleton to move to the lobby when this object is clicked.
 */
using UnityEngine;

public class UIButtonLobby : MonoBehaviour 
{
	private void OnClick()
	{
		Util.MonoSingleton<SceneLoad>.Instance.MoveLobby();
	}
}
