/*
 * Fills the title with the current field id and the message with a localized text each time the
 * object is enabled.
 */
using UnityEngine;

public class UIInfiniteAlarm : MonoBehaviour {
	public UILabel		labelTitle;
	public UILabel		labelMessage;

	void OnEnable () {
		
		labelTitle.text		= Localization.Format("infinity_mode_enter", GameInfo.fieldId);
		labelMessage.text	= Localization.Get("infinity_mode_playing");
	}
}
