/*
 * Toggles the global auto-activity flag. A click flips it, shows or hides the check mark and
 * broadcasts the new state, while a StopAutoMoving message forces it off for as long as this
 * object is enabled.
 */
using UnityEngine;

public class UIToggleAuto : MonoBehaviour
{
	public GameObject check;

	void OnEnable()
	{
		// Resyncs the check mark with the flag on enable, which also rebroadcasts the current
		// state.
		Set(GameInfo.isAutoActivity);
		Messenger.AddListener("StopAutoMoving", StopAutoMoving);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("StopAutoMoving", StopAutoMoving);
	}

	void OnClick()
	{
		Set(!GameInfo.isAutoActivity);
	}

	void Set(bool toggle)
	{
		GameInfo.isAutoActivity = toggle;
		check.SetActive(toggle);
		Messenger<bool>.Broadcast("ToggleAutoActivity", toggle, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void StopAutoMoving()
	{
		Set(false);
	}
}
