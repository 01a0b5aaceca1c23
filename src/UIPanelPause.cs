/// <summary>
/// Pauses game time while shown; every exit path resumes time and hides the panel before
/// broadcasting where to go.
/// </summary>
public class UIPanelPause : UIPanelBase {

	public override void OnActive () {
		base.OnActive();
		GameTime.Pause();
	}

	public void Resume () {
		GameTime.Resume();
		UISystem.instance.HidePanel(transform);
	}

	public void Exit () {
		Resume ();
		Messenger<bool>.Broadcast("MoveLobby", true);
	}

	public void OnMoveCheckpoint () {
		Resume ();
		Messenger<bool>.Broadcast("MoveCheckpoint", true);
	}

}
