/*
 * On enable, turns on the language toggle whose language matches Localization.language, parsed as
 * a SystemLanguage name, and turns off the others.
 */
using UnityEngine;

public class UIPageSettingsPlay : MonoBehaviour
{
	[SerializeField]
	private UIToggleLanguage[] toggles;
	
	private void OnEnable()
	{
		SystemLanguage language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), Localization.language);
		for(int i = 0; i < toggles.Length; i++)
		{
			toggles[i].Set(toggles[i].language == language);
		}
	}
	
	public void OnPushAlarm()
	{
		
	}
}
