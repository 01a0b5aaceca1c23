/*
 * Shows a room name: the one passed to Setup, or the name for GameInfo.dungeonId when none was
 * set. It refreshes on enable and on each Setup.
 */
using UnityEngine;

public class UIRoomProgress : MonoBehaviour
{
	public UILabel labelRoomName;
	private string dungeonName = string.Empty;
	
	private void OnEnable()
	{
		UpdateRoomName();
	}
	
	public void Setup(string dungeonName)
	{
		this.dungeonName = dungeonName;
		UpdateRoomName();
	}
	
	private void UpdateRoomName()
	{
		if(labelRoomName != null)
		{
			if(string.IsNullOrEmpty(dungeonName))
			{
				labelRoomName.text = Utility.GetDungeonName(GameInfo.dungeonId);
			}
			else
			{
				labelRoomName.text = dungeonName;	
			}
		}
	}
}
