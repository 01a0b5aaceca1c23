/*
 * Runs a dungeon as a chain of rooms connected by portals. Start hooks the battle-finish callback,
 * spawns the player, camera and UI, remembers the starting room and builds the first room.
 * BuildDungeon loads data for GameInfo.dungeonRoomId and keeps one DungeonRecord per room id, so a
 * room's treasure box and monster persist when it is revisited; it then either starts a battle or
 * opens portals. Portal messages update the room id, depth and the enterRooms stack, then
 * MoveNextRoom fades and rebuilds. Battle outcomes go through WaitingResult, and leaving goes
 * through ActionManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Dungeon : GameStage
{
	private DungeonRoomData dungeonData = null;
	/// <summary>
	/// Record of the room on screen; when the room changes, its box and enemy are hidden but kept.
	/// </summary>
	private DungeonRecord currentRecord = null;
	/// <summary>
	/// Room to return to once the entered-room stack is emptied by going back.
	/// </summary>
	private int startRoomId = 0;
	private GameEscape escape = new GameEscape();

	/// <summary>
	/// One record per room id visited in this session, keyed by room id; entries are added but not
	/// removed here.
	/// </summary>
	private Dictionary<int, DungeonRecord> dungeonRecords = new Dictionary<int, DungeonRecord>();
	/// <summary>
	/// Rooms entered through next portals; the top is the room reached by the latest forward move.
	/// </summary>
	private Stack<EnterRoom> enterRooms = new Stack<EnterRoom>();
	/// <summary>
	/// Ids of -1 and directions of None until the first portal is used; BuildDungeon reads its back
	/// portal direction, spawn direction and enter index.
	/// </summary>
	private EnterRoom currentRoom = new EnterRoom(-1, -1, EnterDirection.None, EnterDirection.None);
	/// <summary>
	/// Chooses between forward and back spawn points in BuildDungeon.
	/// </summary>
	private bool roomForward = true;

	#region UnityEngine Functions

	private void Awake()
	{
		localGame.Initialize(GameMode.PVE);
	}

	private void OnDestroy()
	{
		localGame.Clear();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Each listener added here is removed in OnDisable, so a disabled stage stops reacting to
		// these messages.
		Messenger<bool>.AddListener("RequestRevival", RequestRevival);
		Messenger<EnterDirection>.AddListener("EnterNextPortal", EnterNextPortal);
		Messenger.AddListener("EnterExitPortal", EnterExitPortal);
		Messenger.AddListener("EnterPrevPortal", EnterPrevPortal);
		Messenger<bool>.AddListener("MoveCheckpoint", MoveCheckpoint);
		Messenger<bool>.AddListener("MoveLobby", MoveLobby);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		Messenger<bool>.RemoveListener("RequestRevival", RequestRevival);
		Messenger<EnterDirection>.RemoveListener("EnterNextPortal", EnterNextPortal);
		Messenger.RemoveListener("EnterExitPortal", EnterExitPortal);
		Messenger.RemoveListener("EnterPrevPortal", EnterPrevPortal);
		Messenger<bool>.RemoveListener("MoveCheckpoint", MoveCheckpoint);
		Messenger<bool>.RemoveListener("MoveLobby", MoveLobby);
	}

	protected virtual void Start()
	{
		try
		{
			// 전투가 끝나면 결과를 체크한다.
			localGame.onFinishBattle = delegate(BattleResult result)
			{
				// Play time and damage taken add up across every battle in the run; a Red win
				// counts as the player's victory.
				ActorResult actorResult = result.GetActorResult(clientPlayer.remoteId);

				GameInfo.dungeonResultInfo.time += result.playTime;
				GameInfo.dungeonResultInfo.totalDamage += actorResult.damageTaken;

				StartCoroutine(WaitingResult(result.winningTeam == TeamType.Red, result.GetActorResult(clientPlayer.remoteId)));
			};

			// 초기화
			SpawnPlayer();
			// The camera starts in the Max view while the room is built and is set back to Default
			// at the end of Start.
			SpawnPlayerCamera(PlayerCameraSystem.CameraViewType.Max);
			SpawnUI();

			// Captured before any portal changes GameInfo.dungeonRoomId, so going back past the
			// first entered room can still find the start.
			startRoomId = GameInfo.dungeonRoomId;
			InitializeEscape(GameEscape.EscapeType.Dungeon);
			BuildDungeon();

			ToggleAutoActivity(GameInfo.isInfinite);

			playerCamera.ChangeMode(PlayerCameraSystem.CameraViewType.Default);
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}

	protected override void Update()
	{
		base.Update();

		localGame.Update(GameTime.deltaTime);
	}

	#endregion

	#region GameStage Functions

	protected override void SpawnPlayer()
	{
		base.SpawnPlayer();

		// The player is built from the stats and consumables in GameInfo and is never a bot here.
		clientPlayer = localGame.CreatePlayer(TeamType.Red, GameInfo.currentStats, GameInfo.usedConsumableList, false);
		serverPlayer = localGame.GetServerActor(clientPlayer.remoteId);
		clientPlayer.tag = "Player";
	}

	protected override void SpawnUI()
	{
		base.SpawnUI();

		UISystem.instance.ShowPanel("Panel InGame", false);
		UISystem.instance.ShowPanel("Panel Battle Count", false);

		mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, false);
		mainPanel.SetupPlayer(clientPlayer);
		mainPanel.SetupConsumableList(GameInfo.usedConsumableList);
		mainPanel.SetupJoystick(clientPlayer, playerCamera);
		mainPanel.SetupCameraRotation(playerCamera);
	}

	#endregion

	#region Dungeon

	private void BuildDungeon()
	{
		try
		{
			dungeonData = GameData.instance.GetDungeonRoomData(GameInfo.dungeonRoomId);

			// Battle coroutines left from the previous room are stopped, so they cannot act on the
			// room being built.
			if(null != battleStartCoroutine)
			{
				StopCoroutine(battleStartCoroutine);
				battleStartCoroutine = null;
			}

			if(null != battleEventCoroutine)
			{
				StopCoroutine(battleEventCoroutine);
				battleEventCoroutine = null;
			}

			if(null != battleAppearCoroutine)
			{
				StopCoroutine(battleAppearCoroutine);
				battleAppearCoroutine = null;
			}

			mainPanel.SetActiveTreasureCount(true);

			// DungeonRecord 설정
			DungeonRecord record;
			// The first visit to a room creates its record; later visits reuse it along with its
			// box and enemy.
			if(false == dungeonRecords.TryGetValue(dungeonData.id, out record))
			{
				record = new DungeonRecord();
				dungeonRecords.Add(dungeonData.id, record);
			}

			// 저장된 DungeonRecord를 비활성 시킨다.
			if(null != currentRecord)
			{
				// The previous room's box and enemy are only hidden; they stay alive in that
				// room's record.
				currentRecord.SetActive(false);
			}

			currentRecord = record;

			// 던전 룸을 만든다.
			SpawnBackground("Background/" + dungeonData.prefab);
			if(null != dungeonRoom)
			{
				// Rooms are laid out along the z axis, 50 units per depth; depth 3 places the room
				// at z = 150.
				dungeonRoom.transform.position = new Vector3(0.0f, 0.0f, GameInfo.dungeonDepth * 50.0f);
				dungeonRoom.Initialize(dungeonData, currentRoom.backPortalDirection, IsJoinRoom);
			}

			// 보물 상자를 세팅한다.
			List<RewardData> rewardList = GameData.instance.GetRewardDataList(dungeonData.rewardId);
			// A box is made once per record and only when the room has a reward list, so revisits
			// do not add boxes.
			if(null != rewardList && null == currentRecord.box)
			{
				currentRecord.box = GameHelper.Instantiate("Background/treasurebox") as GameObject;
				if(null != currentRecord.box)
				{
					Transform tm = dungeonRoom.GetItemSpawnTransform();
					currentRecord.box.transform.position = tm.position;
					currentRecord.box.transform.rotation = tm.rotation;

					TreasureBox treasureBox = currentRecord.box.GetComponent<TreasureBox>();
					if(null != treasureBox)
					{
						treasureBox.Setup(dungeonData.id);
					}
				}
			}

			// 배틀 로그 정보를 초기화 한다.
			localGame.ClearBattleTime();
			// Battle time and actor results restart for each room built.
			localGame.ClearActorResult();

			// 몬스터가 배틀 가능한 상황일 경우
			if(currentRecord.isBattlePossible && 0 < dungeonData.monsterId)
			{
				// Battle branch: the room has a monster id above 0 and its stored monster, if any,
				// is not dead.
				dungeonRoom.PlaySound(true);

				// 몬스터 스탯
				MonsterData monsterData = GameData.instance.GetMonsterData(dungeonData.monsterId);

				// 에너미 객체를 생성하고 저장한다.
				if(null != clientEnemy)
				{
					// The previous room's enemy leaves the local game, but its actors remain in
					// that room's record.
					localGame.RemoveEnemy(clientEnemy);
					clientEnemy = null;
					serverEnemy = null;
				}

				// The first visit creates the monster; a revisit adds the stored client and server
				// actors back to the local game.
				if(null == currentRecord.clientEnemy)
				{
					currentRecord.clientEnemy = localGame.CreateMonster(TeamType.Blue, monsterData);
					currentRecord.serverEnemy = localGame.GetServerActor(currentRecord.clientEnemy.remoteId);
				}
				else
				{
					localGame.AddEnemy(currentRecord.clientEnemy, currentRecord.serverEnemy);
				}

				serverEnemy = currentRecord.serverEnemy;
				clientEnemy = currentRecord.clientEnemy;
				clientEnemy.SetSpawnPosition(dungeonRoom.GetEnemySpawnPoint());
				clientEnemy.cachedTransform.rotation = dungeonRoom.GetEnemySpawnRotation();
				clientEnemy.tag = "Enemy";

				// 앞으로 진행하는 문을 통해 들어왔다면
				if(roomForward)
				{
					// Forward entry spawns by the entry direction; back entry also uses the index
					// of the portal that was used.
					clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerForwardSpawnPoint(currentRoom.spawnDirection));
				}
				// 뒤로 돌아왔다면
				else
				{
					clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerBackSpawnPoint(currentRoom.spawnDirection, currentRoom.enterIndex));
				}

				// targeting 세팅
				localGame.SetupTarget();

				// The coroutine handles are kept so the next BuildDungeon can stop them.
				if(monsterData.hasAppearance)
				{
					battleAppearCoroutine = StartCoroutine(PlayAppearance(monsterData, SceneLayerType.BattleRoom));
				}
				else
				{
					battleStartCoroutine = StartCoroutine(BattleStart(monsterData));
				}

				dungeonRoom.EnablePrevPortal();
				SetBattleState(true);
			}
			// 몬스터가 이미 죽어있을 경우나 배틀 가능한 몬스터가 없을 경우
			else
			{
				// No-battle branch: the monster is dead or absent, so the room goes to the safety
				// layer and its portals open at once.
				dungeonRoom.PlaySound(false);

				// 앞으로 진행하는 문을 통해 들어왔다면
				if(roomForward)
				{
					clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerForwardSpawnPoint(currentRoom.spawnDirection));
				}
				// 뒤로 돌아왔다면
				else
				{
					clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerBackSpawnPoint(currentRoom.spawnDirection, currentRoom.enterIndex));
				}

				// 배틀세이프 레이어로 바꾼다.
				mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, true);

				// 다음 방으로 이동하는 포탈을 만든다.
				SpawnNextPortal();
				SetBattleState(false);
			}

			// Infinite mode hides the joystick and shows its alarm; normal mode does the reverse.
			if(GameInfo.isInfinite)
			{
				mainPanel.HideJoystick();
				mainPanel.ShowInfiniteAlarm();
			}
			else
			{
				mainPanel.ShowJoystick();
				mainPanel.HideInfiniteAlarm();
			}

			UpdateAutoMoving();

			// The record's box and enemy are shown only after the room is fully set up.
			currentRecord.SetActive(true);
		}
		catch(Exception e)
		{
			// Exceptions are only logged, so the room can be left partly built.
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Fades out over 0.5 seconds and unloads unused assets with a frame between steps. It then
	/// builds the room under the Max camera, returns to Default, closes any treasure popup and
	/// fades back in.
	/// </summary>
	private IEnumerator MoveNextRoom()
	{
		// 페이드 아웃
		yield return ScreenFade.instance.StartFadeOut(0.5f);

		// 리소스 정리
		ResourceSystem.UnloadUnusedAssets();
		yield return null;
		Resources.UnloadUnusedAssets();
		yield return null;

		// 전체 카메라로 변경
		playerCamera.ChangeMode(PlayerCameraSystem.CameraViewType.Max);

		// 던전을 빌드한다.
		BuildDungeon();

		// 카메라를 원래대로 돌린다.
		playerCamera.ChangeMode(PlayerCameraSystem.CameraViewType.Default);

		yield return null;

		// 보물 상자 팝업 창을 닫는다.
		UISystem.instance.HidePanel(UISystem.instance.FindPanel("Panel Treasure Popup"), false);

		yield return null;

		// 페이드 인
		yield return ScreenFade.instance.StartFadeIn(0.5f);
	}

	/// <summary>
	/// 다음 포탈을 생성한다.
	/// </summary>
	private void SpawnNextPortal()
	{
		// 다음이 없으면 출구 포탈을 생성한다.
		if(IsLastDungeon())
		{
			// The last room opens the exit and the way back; any other room opens only its enter
			// portal.
			dungeonRoom.EnableExitPortal();
			dungeonRoom.EnablePrevPortal();
		}
		// 다음이 있으면 입구 포탈을 생성한다.
		else
		{
			dungeonRoom.EnableEnterPortal();
		}
	}

	/// <summary>
	/// 다음 포탈이 존재하지 않은 마지막 던전 여부
	/// </summary>
	/// <returns></returns>
	private bool IsLastDungeon()
	{
		// Returns false as soon as any portal entry is above 0; portals {0,0,0,0} give true,
		// {0,12,0,0} give false, and an empty array gives true.
		for(int i = 0; i < dungeonData.portals.Length; i++)
		{
			if(0 < dungeonData.portals[i])
			{
				return false;
			}
		}

		return true;
	}

	private IEnumerator WaitingResult(bool isWin, ActorResult actorResult)
	{
		// Waits for the battle-finish sequence before restoring the normal time scale.
		yield return StartCoroutine(GameTime.FinishBattle());

		// 게임속도를 원래 속도로 바꾼다.
		GameTime.ResetTimeScale();

		// Win: counts the kill, clears all skill cooldowns on both server and client actors,
		// applies consumable effects and reopens the way forward.
		if(isWin)
		{
			// 던전 결과 최신화
			GameInfo.dungeonResultInfo.monsterKill++;

			// 쿨타임 초기화
			serverPlayer.skillController.RemoveCooldownAll();
			clientPlayer.skillController.RemoveCooldownAll();

			// 소모품의 전투 종료후 적용에 따른 처리
			GameInfo.SetupConsumableBattleEnd(clientPlayer, serverPlayer);

			// 플레이어 카메라를 원래 모드로 변경한다.
			if(null != playerCamera)
			{
				playerCamera.ChangeMode(PlayerCameraSystem.CameraViewType.Default);
				playerCamera.LookAt(null);
			}

			// 다음 포탈을 생성한다.
			SpawnNextPortal();

			// UI의 레이어를 원래 레이어로 변경한다.
			mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, false);

			mainPanel.SetActiveChangeState(false);
			mainPanel.SetActiveTreasureCount(true);
			mainPanel.SetupPlayer(clientPlayer);
			mainPanel.SetupJoystick(clientPlayer, playerCamera);

			if(GameInfo.isInfinite)
			{
				mainPanel.HideJoystick();
				mainPanel.ShowInfiniteAlarm();
			}
			else
			{
				mainPanel.ShowJoystick();
				mainPanel.HideInfiniteAlarm();
			}			

			// Battle state stays on until the player settles into an idle or nonbattle idle state.
			while(clientPlayer.currentStateName != "idle" && clientPlayer.currentStateName != "nonbattle_idle")
			{
				yield return null;
			}

			// 배틀 상태를 끈다
			SetBattleState(false);

			UpdateAutoMoving();
		}
		else
		{
			// Defeat: the defeat panel shows the run's total damage and time, and its exit leads
			// to the checkpoint without giving up.
			mainPanel.Deactive();

			Transform tm = UISystem.instance.ShowPanel("Panel Dungeon Defeat", false);
			if(null != tm)
			{
				UIPanelDungeonDefeat panel = tm.GetComponent<UIPanelDungeonDefeat>();
				panel.Setup(GameInfo.dungeonResultInfo.totalDamage, GameInfo.dungeonResultInfo.time);
				panel.onExit = delegate()
				{
					mainPanel.Deactive();
					MoveCheckpoint(false);
				};
			}

			yield return new WaitForSeconds(1.0f);
			
			// Sent one second later; no listener is required.
			Messenger.Broadcast("StopAutoContinueBattle", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	#endregion

	#region DungeonRecord

	/// <summary>
	/// Holds one room's treasure box and its monster's actors, so a revisited room keeps both.
	/// </summary>
	public class DungeonRecord
	{
		public GameObject box = null;
		public ClientActor clientEnemy = null;
		public ServerActor serverEnemy = null;

		public bool isBattlePossible
		{
			get
			{
				if(null != clientEnemy)
				{
					// Battle is possible until the monster's state name contains death; a room
					// whose monster was never created also counts as possible.
					return !clientEnemy.currentStateName.Contains("death");
				}

				return true;
			}
		}

		public void SetActive(bool active)
		{
			if(null != box)
			{
				box.SetActive(active);
			}

			if(null != clientEnemy)
			{
				clientEnemy.gameObject.SetActive(active);
			}
		}
	}
	#endregion

	#region DungeonEnterRoom

	public struct EnterRoom
	{
		public int roomId;
		public int enterIndex;
		public EnterDirection backPortalDirection;
		public EnterDirection spawnDirection;

		/// <summary>
		/// The constructor takes the spawn direction before the back portal direction, the reverse
		/// of the field order.
		/// </summary>
		public EnterRoom(int id, int enterIndex, EnterDirection spawnDirection, EnterDirection backPortalDirection)
		{
			this.roomId = id;
			this.enterIndex = enterIndex;
			this.spawnDirection = spawnDirection;
			this.backPortalDirection = backPortalDirection;
		}
	}

	#endregion

	private bool IsJoinRoom(EnterDirection direction)
	{
		DungeonRoomData data = GameData.instance.GetDungeonRoomData(GameInfo.dungeonRoomId);
		if(null == data)
		{
			return false;
		}

		// A direction maps to a portal index by subtracting 1 and clamping to 0..3; a value of 2
		// gives index 1. Returns whether the room behind that portal already has a record.
		int index = Mathf.Clamp((int)direction - 1, 0, 3);
		return dungeonRecords.ContainsKey(data.portals[index]);
	}

	private void EnterNextPortal(EnterDirection direction)
	{
		roomForward = true;

		UISystem.instance.SetInputState(true);
        DungeonRoomData prevData = GameData.instance.GetDungeonRoomData(GameInfo.dungeonRoomId);
        if (prevData == null)
        {
            // Missing room data returns before the room id or depth changes.
            return;
        }
		int index = Mathf.Clamp((int)direction - 1, 0, 3);

		// The chosen portal's entry becomes the next room id, and depth grows by one.
		GameInfo.dungeonRoomId = prevData.portals[index];	// 다음 방 번호로 세팅한다.
		GameInfo.dungeonDepth++;

		// Both the spawn and back portal directions are the reverse of the direction walked
		// through, so the player appears at the portal leading back.
		currentRoom = new EnterRoom(GameInfo.dungeonRoomId, index, BlueEnum.ReverseDirection(direction), BlueEnum.ReverseDirection(direction));
		enterRooms.Push(currentRoom);

		// The next portal is disabled before the transition coroutine starts.
		dungeonRoom.DisableNextPortal();
		StartCoroutine(MoveNextRoom());
	}

	private void EnterPrevPortal()
	{
		roomForward = false;

		UISystem.instance.SetInputState(true);

		GameInfo.dungeonDepth--;

		// Going back pops the room just left; the new top becomes current, or the start room with
		// no back portal when the stack empties.
		EnterRoom exitRoom = enterRooms.Pop();
		EnterDirection reverseDirection = BlueEnum.ReverseDirection(exitRoom.spawnDirection);
		if(0 < enterRooms.Count)
		{
			currentRoom = enterRooms.Peek();
			// Peek returns a copy of the struct, so these edits change currentRoom and not the
			// entry still on the stack.
			currentRoom.enterIndex = exitRoom.enterIndex;
			currentRoom.spawnDirection = reverseDirection;
		}
		else
		{
			currentRoom = new Dungeon.EnterRoom(startRoomId, exitRoom.enterIndex, reverseDirection, EnterDirection.None);
		}

        // The room id is set before the data check, so a missing room still leaves GameInfo
        // pointing at it.
        GameInfo.dungeonRoomId = currentRoom.roomId;

        DungeonRoomData prevData = GameData.instance.GetDungeonRoomData(GameInfo.dungeonRoomId);
        if (prevData == null)
        {
            return;
        }

		dungeonRoom.DisablePrevPortal();
		StartCoroutine(MoveNextRoom());
	}

	private void EnterExitPortal()
	{
		if(null != PlayerJoystick.current)
		{
			PlayerJoystick.current.Release();
		}

		StopAutoMoving();
		dungeonRoom.StopSound();

		UISystem.instance.HidePanel("Panel BlockScreen", false);

		// Reports the win with the accumulated time cut to whole units and the kill count;
		// ResultVictory receives the outcome.
		ActionManager.instance.PVEGameWin(GameInfo.dungeonId, (int)GameInfo.dungeonResultInfo.time, GameInfo.dungeonResultInfo.monsterKill, ResultVictory);
	}

	private void ResultVictory(bool isLevelup, int dungeonId, int currentScore, int oldLevel, int rewardExp, int rewardGold, int time, List<ItemInfo> rewardItemList, List<ItemInfo> treasureItemList)
	{
		// 던전 결과를 보여준다.
		UIPanelDungeonVictory panel = UISystem.instance.ShowPanel<UIPanelDungeonVictory>("Panel Dungeon Victory", false);
		if(null != panel)
		{
			// In infinite mode the victory panel continues automatically through UpdateAutoMoving.
			if(GameInfo.isInfinite)
			{
				panel.onAutoNextGame = delegate() {  UpdateAutoMoving(); };
			}
			else
			{
				panel.onAutoNextGame = null;
			}

			panel.Setup(Utility.GetDungeonName(dungeonId), currentScore, GameInfo.GetDungeonBestScore(dungeonId), time, rewardExp, rewardGold, rewardItemList, treasureItemList);
		}
	}

	private void RequestRevival(bool isAD)
	{
		// 플레이어 객체 부활
		localGame.RevivalActor(isAD, clientPlayer.remoteId);
		// Revival also resets cooldowns, battle time and results; RestartGame starts the battle
		// again after one second.
		localGame.ResetSkillCooldown();
		localGame.ClearBattleTime();
		localGame.ClearActorResult();

		if(null != UISkillController.current)
		{
			UISkillController.current.EnableReservation();
		}

		// UI 대기 레이어로 변경
		mainPanel.ChangeLayer(SceneLayerType.BattleRoom, false);

		// UI에 사용자 정보 적용
		mainPanel.SetupPlayer(clientPlayer);

		StartCoroutine(RestartGame());
	}

	private IEnumerator RestartGame()
	{
		yield return new WaitForSeconds(1.0f);
		localGame.StartBattle();
	}

	private void MoveLobby(bool giveup)
	{
		// The scene move is passed as the callback that runs after the loss is reported.
		ExitDungeon(giveup, Util.MonoSingleton<SceneLoad>.Instance.MoveLobby);
	}

	private void MoveCheckpoint(bool giveup)
	{
		ExitDungeon(giveup, Util.MonoSingleton<SceneLoad>.Instance.MoveCheckpoint);
	}

	private void ExitDungeon(bool giveup, Callback onExit)
	{
		// Infinite mode asks through a message box first, and the loss is reported only from that
		// box's callback.
		if(GameInfo.isInfinite)
		{
			Utility.ShowMessageBox(Localization.Get("infinity_mode"), Localization.Get("infinity_mode_msg3"), MessageBoxType.OKCANCEL,
			delegate() {
				ToggleAutoActivity(false);
				ActionManager.instance.PVEGameLose(GameInfo.dungeonId, giveup, GameInfo.dungeonResultInfo.monsterKill, onExit);
			});
		}
		else
		{
			ToggleAutoActivity(false);
			ActionManager.instance.PVEGameLose(GameInfo.dungeonId, giveup, GameInfo.dungeonResultInfo.monsterKill, onExit);
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// The pause message is broadcast when the app pauses, except while an advertisement is
		// playing.
		if(pause && false == Util.MonoSingleton<AdvertisementView>.Instance.isPlaying)
		{
			Messenger.Broadcast("ShowPause", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
