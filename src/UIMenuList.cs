/*
 * Drives the lobby tab bar. Selecting a tab moves the lobby camera through a "ChangeLobbyCamera"
 * broadcast and opens that tab's panel by name. Other code can select or clear tabs with the
 * "SetupLobbyTab" and "ResetLobbyTab" messages. A callback passed with SetupLobbyTab waits in
 * onSetupTab until a tab is shown, then runs once and is cleared.
 */
using UnityEngine;

public class UIMenuList : MonoBehaviour
{
	public enum TabType
	{
		None = 0,
		Character = 1,
		Ability,
		Inventory,
		Shop,
		Mission,
		Ranking,
		Waypoint,
		GameStart,
	}
	
	[SerializeField]
	private UIToggleDefault[] toggles;
	/// <summary>
	/// Pending callback from SetupTab, run and set back to null by ShowPanel or by SetupTab itself,
	/// so each stored callback fires at most once.
	/// </summary>
	private Callback onSetupTab;
	private void OnEnable()
	{
		// Listeners are added here and removed in OnDisable, so the messages reach this component
		// only while it is enabled.
		Messenger<TabType, Callback>.AddListener("SetupLobbyTab", SetupTab);
		Messenger.AddListener("ResetLobbyTab", ResetTab);
	}
	
	private void OnDisable()
	{
		Messenger<TabType, Callback>.RemoveListener("SetupLobbyTab", SetupTab);
		Messenger.RemoveListener("ResetLobbyTab", ResetTab);
	}
	
	public void ResetTab()
	{
		UISystem.instance.AllHidePanel();
		for(int i = 0; i < toggles.Length; i++)
		{
			toggles[i].Set(false);
		}
		
		// With every toggle off, the camera still returns to the Character view.
		ChangeLobbyCamera(TabType.Character);
	}
	
	/// <summary>
	/// Setups the tab.
	/// </summary>
	public void SetupTab(TabType type, Callback callback)
	{
		if(type != TabType.None)
		{
			onSetupTab = callback;
			// Toggles are indexed by enum value minus one: Character (1) uses toggles[0] and
			// GameStart (8) uses toggles[7]. None is filtered out above because it would give
			// index -1.
			if(!toggles[(int)(type - 1)].value)
			{
				// Turning on an unselected toggle leaves the callback pending in onSetupTab for
				// the next ShowPanel call.
				toggles[(int)(type - 1)].Set(true);
			}
			else
			{
				// The tab is already selected, so the camera is moved and the callback runs here
				// instead of waiting for ShowPanel.
				ChangeLobbyCamera(type);
				if(onSetupTab != null)
				{
					onSetupTab();
					onSetupTab = null;
				}
			}
		}
	}
	
	public LobbyCamera.CameraViewType GetTabTypeToCamViewType(TabType type)
	{
		switch(type)
		{
			case TabType.Character:		return LobbyCamera.CameraViewType.Character;
			case TabType.Inventory:		return LobbyCamera.CameraViewType.Inventory;
			case TabType.Mission:			return LobbyCamera.CameraViewType.Mission;
			case TabType.Ability:			return LobbyCamera.CameraViewType.Ability;
			// Only four tabs have a camera view; every other tab, None included, gets Max.
			default:									return LobbyCamera.CameraViewType.Max;
		}
	}
	
	public string GetTabTypeToPanelName(TabType type)
	{
		switch(type)
		{
			case TabType.Character:		return "Panel CharacterStatus"	;
			case TabType.Ability:			return "Panel Ability"	;
			case TabType.Inventory:		return "Panel Inventory";
			case TabType.Mission:			return "Panel Mission";
			case TabType.Ranking:			return "Panel Ranking";
			case TabType.Shop:				return "Panel ItemStore";
			case TabType.Waypoint:		return "Panel Field Enter";
			// An empty name makes ShowPanel skip opening a panel, so GameStart only moves the
			// camera and runs any pending callback.
			case TabType.GameStart:		return string.Empty;
			default:									return string.Empty;
		}
	}
	
	public void ShowCharacter()
	{
		ShowPanel(TabType.Character);
	}
	
	public void ShowInventory()
	{
		ShowPanel(TabType.Inventory);
	}
	
	public void ShowShop()
	{
		ShowPanel(TabType.Shop);
	}
	
	public void ShowMission()
	{
		ShowPanel(TabType.Mission);
	}
	
	public void ShowRanking()
	{
		ShowPanel(TabType.Ranking);
	}
	
	public void ShowWaypoint()
	{
		ShowPanel(TabType.Waypoint);	
	}
	
	public void OnJoinDungeon()
	{
		// The dungeon to enter is the last one from GameInfo, and it is stored before
		// MoveCheckpoint is called.
		GameInfo.dungeonId = GameInfo.GetLastDungeonId();
		Util.MonoSingleton<SceneLoad>.Instance.MoveCheckpoint();
	}
	
	public void ShowAbility()
	{
		ShowPanel(TabType.Ability);
	}
		
	private void ShowPanel(TabType tabType)
	{
		// 카메라 연출을 한다
		ChangeLobbyCamera(tabType);
						
		string name = GetTabTypeToPanelName(tabType);
		if(!string.IsNullOrEmpty(name))
		{
			// NGUI 창을 띄워준다.
			UISystem.instance.ShowPanel(name, false);		
		}
		
		// Any callback left pending by SetupTab runs after the panel is shown and is then cleared.
		if(onSetupTab != null)
		{
			onSetupTab();
			onSetupTab = null;
		}
	}
	
	private void ChangeLobbyCamera(TabType tabType)
	{
		LobbyCamera.CameraViewType type = GetTabTypeToCamViewType(tabType);
		// DONT_REQUIRE_LISTENER lets the broadcast go out even when nothing is listening for
		// camera changes.
		Messenger<LobbyCamera.CameraViewType>.Broadcast("ChangeLobbyCamera", type, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
