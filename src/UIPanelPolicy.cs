/*
 * Broadcasts PolicyAgree once both the service and privacy buttons have been pressed, in either
 * order, since each press disables its button.
 */
using UnityEngine;

public class UIPanelPolicy : UIPanelBase {
	[SerializeField]
	private UIButton buttonService;
	[SerializeField]
	private UIButton buttonPrivate;

	public void OnCheckService () {
		buttonService.isEnabled = false;
		AgreeCheck();
	}

	public void OnCheckPrivate () {
		buttonPrivate.isEnabled = false;
		AgreeCheck ();
	}

	private void AgreeCheck () {
		if (buttonService.isEnabled == false && buttonPrivate.isEnabled == false) {
			Messenger.Broadcast("PolicyAgree");
		}
	}

	/// <summary>
	/// Sets both buttons to the same state; true means both must be pressed again.
	/// </summary>
	private void OnButtonReset (bool reset) {
		buttonService.isEnabled = reset;
		buttonPrivate.isEnabled = reset;
	}

}
