/*
 * Sets up the lobby scene: it loads the character-select background, puts the player's character
 * on the background's Spawn point turned 180 degrees, creates the lobby camera and opens the
 * rotation, in-game and main panels. Messenger events for camera view changes, drag rotation and
 * the rebirth sequence are routed here while the component is enabled. The rebirth path locks UI
 * input, turns the character to face forward, plays two sequence objects with weapon-specific
 * clips around a fade, then restores the main panel and input and shows the rewards after a
 * one-second wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lobby : MonoBehaviour
{
	LobbyCamera					lobbyCamera;
	ClientActor					clientPlayer;
	UIPanelMain					mainPanel;
	/// <summary>
	/// Initialized in Start with the App escape type and advanced once per frame in Update.
	/// </summary>
	private GameEscape escape = new GameEscape();
	
	// Unity
	void OnEnable()
	{
		// Each subscription here is paired with a removal in OnDisable, so a disabled lobby
		// receives none of these events.
		Messenger<LobbyCamera.CameraViewType>.AddListener("ChangeLobbyCamera", ChangeCameraSetting);
		Messenger<Vector2>.AddListener("CharacterRotation", CharacterRotation);
		Messenger<List<ItemInfo>>.AddListener("RebornEvent", OnRebornStartEvent);
		AlarmSystem.AddListener();
	}
	
	void OnDisable()
	{
		Messenger<LobbyCamera.CameraViewType>.RemoveListener("ChangeLobbyCamera", ChangeCameraSetting);
		Messenger<Vector2>.RemoveListener("CharacterRotation", CharacterRotation);
		Messenger<List<ItemInfo>>.RemoveListener("RebornEvent", OnRebornStartEvent);
		AlarmSystem.RemoveListener();
	}

	void Start()
	{
		Transform spawn = null;
		// The background's own camera is deactivated, and the search for Spawn skips inactive
		// children.
		GameObject bg = GameHelper.Instantiate("Background/BG_CharacterSelect") as GameObject;
		if (bg != null)
		{
			Camera cam = bg.GetComponentInChildren<Camera>();
			if (cam != null)
			{
				cam.gameObject.SetActive(false);
			}
			spawn = Utility.SearchExcludeInactive(bg.transform, "Spawn");
		}
		
		// 1. 캐릭터 생성
		clientPlayer = GameInfo.CreatePlayers();
		clientPlayer.DisableCollider();		
		
		// 2. position 설정
		clientPlayer.cachedTransform.SetParent(spawn);
		// Zero local position under the spawn point plus a world yaw of 180 degrees places the
		// character exactly on the spawn, turned around.
		clientPlayer.SetSpawnLocalPosition(Vector3.zero);
		clientPlayer.cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 180f, 0));
		
		clientPlayer.ChangeState("nonbattle_idle");
		
		// 4. 로비 캐릭터 카메라
		lobbyCamera = GameHelper.CreateLobbyCamera(clientPlayer, LobbyCamera.CameraViewType.Character, true);
		
		// 5. 캐릭터 회전 패널 열기
		UIPanelCharacterRotation panel = UISystem.instance.ShowPanel<UIPanelCharacterRotation>("Panel CharacterRotation", false);
		if (panel != null)
		{
			// The rotation panel receives the character's transform and the lobby camera's main
			// camera.
			panel.Setup(clientPlayer.cachedTransform, lobbyCamera.mainCamera);
		}
		
		// 6. InGame 패널 열기
		UISystem.instance.ShowPanel("Panel InGame", false);
		
		// 6. Main UI 패널 열기
		mainPanel = UISystem.instance.ShowPanel<UIPanelMain>("Panel Main", false);
		mainPanel.ChangeLayer(SceneLayerType.Lobby);
		
		escape.Initialize(this, GameEscape.EscapeType.App);
		
		Singleton<MissionSystem>.Instance.OnNotifyEnable(true);
		
		AlarmSystem.Update();
		
		// Applies the tab and callback stored in GameInfo before entering the lobby, then clears
		// both so a later lobby entry starts with no tab and no callback.
		Utility.SetLobbyMenuTab(GameInfo.lobbyTabType, GameInfo.onLobbyEnter);
		GameInfo.lobbyTabType = UIMenuList.TabType.None;
		GameInfo.onLobbyEnter = null;
	}
	
	void Update()
	{
		escape.Update();
	}
	
	void ChangeCameraSetting(LobbyCamera.CameraViewType viewType)
	{
		if (lobbyCamera != null)
		{
			lobbyCamera.ChangeMode(viewType);
		}
	}
	
	void CharacterRotation(Vector2 delta)
	{
		// The horizontal drag delta is negated and applied as yaw, so dragging right turns the
		// character left; a missing or inactive character ignores the input.
		if (clientPlayer != null && clientPlayer.gameObject.activeSelf)
		{
			clientPlayer.cachedTransform.Rotate(0f, -delta.x, 0f);
		}
	}
	
	void OnRebornStartEvent(List<ItemInfo> rewardList)
	{
		StartCoroutine(RebornStartEvent(rewardList));
	}
	IEnumerator RebornStartEvent(List<ItemInfo> rewardList)
	{
		// UI input stays off from here until the second sequence has finished.
		UISystem.instance.SetInputState(false);
		
		Quaternion start = clientPlayer.cachedTransform.rotation;
		Quaternion end = Quaternion.Euler(new Vector3(0, 180f, 0));
		
		float factor = 0;
		// factor grows by GameTime.deltaTime each frame, so the turn lasts about one second of
		// game time; at 0.02 s per frame it takes 50 frames. The rotation is then set to end
		// because the last factor applied is below 1.
		while (factor < 1f)
		{
			clientPlayer.cachedTransform.rotation = Quaternion.Lerp(start, end, factor);
			
			factor += GameTime.deltaTime;
			
			yield return null;
		}
		clientPlayer.cachedTransform.rotation = end;
		
		clientPlayer.ChangeStateForce(string.Empty);
		
		Messenger.Broadcast("ResetLobbyTab", MessengerMode.DONT_REQUIRE_LISTENER);
		mainPanel.Deactive();
		UISystem.instance.AllHidePanel();
		
		// The fade-out and fade-in between the two sequences hide the mesh switch-off.
		yield return StartCoroutine(RebornEvent("rebirth", "Sequence 1"));
		
		yield return ScreenFade.instance.StartFadeOut();
		
		clientPlayer.DisableMesh();
		
		yield return ScreenFade.instance.StartFadeIn();
		
		yield return StartCoroutine(RebornEvent("rebirth2", "Sequence 2"));
		
		mainPanel.ChangeLayer(SceneLayerType.Lobby);
		
		UISystem.instance.SetInputState(true);
		
		clientPlayer.ChangeStateForce("nonbattle_idle");
		// Rewards appear one second after idle resumes, with input already back on.
		yield return new WaitForSeconds(1f);
		Utility.ShowRewardPopup(rewardList);
	}
	
	/// <summary>
	/// Finds the named child, activates its Sequence object, plays the clip named after the
	/// lowercased weapon type and animationName (a type named Sword with "rebirth" gives
	/// "sword_rebirth"), waits frame by frame until the animation stops, then deactivates it; when
	/// no child matches, the coroutine ends at once.
	/// </summary>
	IEnumerator RebornEvent(string animationName, string sequenceName)
	{
		Transform tm = Utility.Search(transform, sequenceName);
		if (tm != null)
		{
			Sequence sequence = tm.GetComponent<Sequence>();
			sequence.gameObject.SetActive(true);
			string animConvertName = string.Format("{0}_{1}", GameInfo.equipWeapon.type.ToString().ToLower(), animationName);
			clientPlayer.PlayAnimation(animConvertName);
			
			while (clientPlayer.IsPlayingAnimation())
			{
				yield return null;
			}
			
			sequence.gameObject.SetActive(false);
		}
	}
	
	public void AnimationEvent1()
	{
		// Builds the same clip name as the first sequence in RebornEvent and plays it directly.
		CharacterAnimationPlay(string.Format("{0}_{1}", GameInfo.equipWeapon.type.ToString().ToLower(), "rebirth"));
	}
	
	public void AnimationEvent2()
	{
		CharacterAnimationPlay(string.Format("{0}_{1}", GameInfo.equipWeapon.type.ToString().ToLower(), "rebirth2"));
	}
	
	/// <summary>
	/// Counterpart to the DisableMesh call made between the two fades.
	/// </summary>
	public void ActiveMesh()
	{
		if (clientPlayer != null)
			clientPlayer.EnableMesh();
	}
	
	void CharacterAnimationPlay(string name)
	{
		if (clientPlayer != null)
			clientPlayer.PlayAnimation(name);
	}
}
