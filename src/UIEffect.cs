/*
 * Shows one ClientEffect: its icon and localized name at Setup, then each frame its progress fill
 * and a stack count that appears only above one.
 */
using UnityEngine;

public class UIEffect : MonoBehaviour
{
	public UITexture 	icon;
	public UISprite		progress;
	public UILabel		count;
	public UILabel		labelName;
	[HideInInspector]
	public ClientEffect	target;

	public void Setup(ClientEffect effect)
	{
		target = effect;
		icon.mainTexture = Utility.GetIconTexture("abilityitem_" + effect.id);
		var name = Localization.Get(string.Format("abilityitem_name_{0}", effect.id));
		var label = string.Empty;
		var isOn = false;
		// Drops every bracketed part of the name, so "[ff0000]Fire[-] Shield" becomes "Fire
		// Shield".
		for (var i = 0; i < name.Length; ++i)
		{
			if (name[i] == '[') isOn = true;
			else if (name[i] == ']') isOn = false;
			else if (isOn == false) label += name[i];
		}
		labelName.text  = label;
		Update();
	}

	void Update()
	{
		progress.fillAmount = target.progress;
		if (target.count > 1)
		{
			count.gameObject.SetActive(true);
			count.text = target.count.ToString();
		}
		else
		{
			count.gameObject.SetActive(false);
		}
	}
}
