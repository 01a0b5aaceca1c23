/*
 * Drives the login screen. Start hides all buttons and starts automatic login with this panel as
 * the network listener. The listener callbacks then update the status label and show the enter,
 * create-character or retry button.
 */
using UnityEngine;

public class UIPanelLogin : UIPanelBase, Network.EventListener {
	public GameObject buttonCreateCharacter;
	public GameObject buttonEnter;
	public GameObject buttonLogin;
	public UILabel labelState;

	/// <summary>
	/// Stays true until the login failure message box is confirmed.
	/// </summary>
	private bool returnConnectAuth = true;

	private void Start () {
		labelState.text = string.Empty;
		buttonEnter.SetActive(false);
		buttonLogin.SetActive(false);
		buttonCreateCharacter.SetActive(false);
		Login ();
	}

	public void Login () {
		buttonLogin.SetActive(false);
		Util.MonoSingleton<Network.NetworkAgent>.Instance.AutoLogin (this);
	}

	public void OnMoveCheckpoint () {
		labelState.text = Localization.Get("try_login");
		ActionManager.instance.GameStart(false);
	}

	public void OnMoveCreateCharacter () {
		labelState.text = Localization.Get("try_login");
		Util.MonoSingleton<SceneLoad>.Instance.MoveScene("Create Character", "Spawn Default");
	}

	/// <summary>
	/// For ConnectAuth with no social login, shows the failure box once if no message box is open,
	/// and returns true until OK sets the flag to false; every other case returns false.
	/// </summary>
	public bool IsStayState(Network.NetworkAgent.StateType type) {
		switch (type) {
		case Network.NetworkAgent.StateType.ConnectAuth:
			if (Util.MonoSingleton<SocialManager>.Instance.isLogin == false) {
				if (returnConnectAuth && UISystem.instance.IsActivePanel("Panel MessageBox") == false) {
					Utility.ShowMessageBox (Localization.Get ("failed_google_login_title"), Localization.Get ("failed_google_login"), MessageBoxType.OK, () => {
						returnConnectAuth = false;
					});
				}
				return returnConnectAuth;
			} else {
				return false;
			}
		}
		return false;
	}

	public void OnChangedState (Network.NetworkAgent.StateType type) {
		labelState.text = string.Format ("{0} [{1}]", Localization.Get ("connecting_server"), type.ToString());
	}

	public void OnSuccess () {
		labelState.text = Localization.Get ("tap_to_connect");
		// With no saved character info the panel offers character creation; otherwise the enter
		// button shows.
		if (GameInfo.isExistInfo == false) {
			buttonCreateCharacter.SetActive(true);
		} else {
			buttonEnter.SetActive(true);
		}
	}

	public void OnFailed (Network.NetworkAgent.StateType type, Network.ServerErrorType error_type) {
		labelState.text = string.Empty;
		// Login failures only re-show the login button; a version error opens the app's store
		// listing; any other error moves to the CI scene.
		switch (error_type) {
		case Network.ServerErrorType.FailedGoogleLogin:
		case Network.ServerErrorType.FailedGoogleAccess:
			buttonLogin.SetActive(true);
			break;
		case Network.ServerErrorType.FailedInvalidVersion:
			Utility.ShowErrorMessageBox(error_type, MessageBoxType.OK, () => {
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixrano.stormborne");
			});
			break;
		default :
			Utility.ShowErrorMessageBox(error_type, MessageBoxType.OK, () => {
				Util.MonoSingleton<SceneLoad>.Instance.MoveScene("CI", "Spawn Default");
			});
			break;
		}
	}
	
}
