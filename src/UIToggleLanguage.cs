using UnityEngine;

/// <summary>
/// A toggle for one language; turning it on makes that the language of the texts.
/// </summary>
public class UIToggleLanguage : UIToggleExtension
{
	public SystemLanguage language;

	public override void UpdateState(bool state)
	{
		if (state)
			Localization.language = language.ToString();
	}
}
