/*
 * Shows a name and a level. Each comes from Setup, or from GameInfo when the name is empty or the
 * level is zero or less. The level is refreshed on each "UpdateExp" message.
 */
using UnityEngine;

public class UIPlayerStatus : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelLevel;
	
	private int level;
	private string name = string.Empty;
	
	private void OnEnable()
	{
		Messenger.AddListener("UpdateExp", UpdateExp);		
		UpdateName();
		UpdateExp();
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("UpdateExp", UpdateExp);	
	}
	
	public void Setup(string name, int level)
	{
		this.name = name;
		this.level = level;
		
		UpdateName();
		UpdateExp();
	}
	
	private void UpdateName()
	{
		if(labelName != null)
		{
			if(string.IsNullOrEmpty(name))
			{
				labelName.text = GameInfo.userName;	
			}
			else
			{
				labelName.text = name;	
			}
		}
	}
	
	private void UpdateExp()
	{
		if(labelLevel != null)
		{
			// A level of zero or less, including the default before Setup is called, shows the
			// player's own level from GameInfo.
			if(level <= 0)
			{
				labelLevel.text = GameInfo.level.ToString();
			}
			else
			{
				labelLevel.text = level.ToString();	
			}
		}
	}
}
