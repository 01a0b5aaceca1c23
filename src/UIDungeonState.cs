/*
 * A dungeon marker that follows a target transform and, when clicked, broadcasts its dungeonId as
 * "DungeonChoice" unless its state is Locked.
 */
using UnityEngine;

public class UIDungeonState : MonoBehaviour {
	public UILabel		labelScore;
	public UISprite 	stateImage;
	public FollowPosition	followPosition;
	public UITweener	tween;
	public Collider		col;

	[HideInInspector]
	public int			dungeonId = 0;

	DungeonState		state;

	public void Setup(Transform target, int id) {
		dungeonId = id;
		followPosition.Setup(target);
	}

	void OnClick() {
		if (state == DungeonState.Locked) {
			return;
		}

		Messenger<int>.Broadcast("DungeonChoice", dungeonId, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Rewinds the tween to its start, then plays it forward only when the toggle is turned on.
	/// </summary>
	public void SetToggle(bool state) {
		tween.tweenFactor = 0f;
		tween.PlayReverse();
		tween.enabled = state;

		if (tween.enabled)
		{
			tween.PlayForward();
		}
	}
}
