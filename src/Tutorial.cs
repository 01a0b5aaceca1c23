/*
 * Runs a tutorial stage whose steps come from a Lua script and whose rooms come from the
 * dungeonRoomIds list. Start spawns the player, camera and UI, builds the first room, then loads
 * the script, which hands back init, per-frame update and sequence-end functions. Init receives
 * this stage, so the script can call the public message, heal and state methods. Portal and scene
 * events arrive through Messenger listeners that OnEnable adds and OnDisable removes. Finishing a
 * battle, starting one and moving rooms each end by calling the script's sequence-end function,
 * which lets the script advance.
 */
using System;
using System.Collections;
using NLua;
using NLua.Exceptions;
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : GameStage
{
	private UIPanelTutorial tutorialPanel = null;
	private LuaFunction update = null;

	private LuaFunction tutorialSequenceEnd = null;

	/// <summary>
	/// Room ids in visiting order; currentDungeonRoomIndex points into this array and only grows.
	/// </summary>
	public int[] dungeonRoomIds = new int[4];

	/// <summary>
	/// The reverse of the side the player last left through, used to place the player in the next
	/// room.
	/// </summary>
	private EnterDirection backDirection;

	private int currentDungeonRoomIndex = 0;

	/// <summary>
	/// Init stage
	/// </summary>
	private void Awake()
	{
		localGame.Initialize(GameMode.PVE);
	}

	/// <summary>
	/// Clear stage
	/// </summary>
	private void OnDestroy()
	{
		localGame.Clear();
	}

	/// <summary>
	/// Callback when stage is active
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();

		Messenger.AddListener("TutorialSequenceEnd", OnTutorialSequenceEnd);
		Messenger<EnterDirection>.AddListener("EnterNextPortal", EnterNextPortal);
		Messenger.AddListener("EnterExitPortal", EnterExitPortal);
		// Both scene moves report the tutorial as failed.
		Messenger<bool>.AddListener("MoveLobby", ExitTutorial);
		Messenger<bool>.AddListener("MoveCheckpoint", ExitTutorial);
	}

	/// <summary>
	/// Callback when stage is clear
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();

		Messenger.RemoveListener("TutorialSequenceEnd", OnTutorialSequenceEnd);
		Messenger<EnterDirection>.RemoveListener("EnterNextPortal", EnterNextPortal);
		Messenger.RemoveListener("EnterExitPortal", EnterExitPortal);
		Messenger<bool>.RemoveListener("MoveLobby", ExitTutorial);
		Messenger<bool>.RemoveListener("MoveCheckpoint", ExitTutorial);
	}


	/// <summary>
	/// Stage initialization routine
	/// Spawn characters, monsters, dungeon and UI
	/// </summary>
	private void Start()
	{
		localGame.onFinishBattle = (BattleResult result) =>
		{
			StartCoroutine(WaitingResult());
		};

		SpawnPlayer();
		SpawnPlayerCamera(CameraViewType.Max);
		SpawnUI();
		BuildDungeon();

		// The script starts only after the player, UI and first room exist, so its init can use
		// them.
		LuaInitialize();

		playerCamera.ChangeMode(CameraViewType.Default);
	}

    private void LuaInitialize()
    {
		Lua luaInstance = LuaSystem.GetClientLua();
		// The chunk must return the three functions in this order; with fewer return values, the
		// indexing below throws.
		object[] objects = luaInstance.DoString(ResourceSystem.GetLua("TutorialStage1"), "chunk");

		LuaFunction init = (LuaFunction)objects[0];
		update = (LuaFunction)objects[1];
		tutorialSequenceEnd = (LuaFunction)objects[2];

		init.Call(new object[] { this});
	}

	private void OnTutorialSequenceEnd()
	{
		// LuaException errors are swallowed so a faulty script step does not stop the stage; other
		// exceptions still propagate.
		try
		{
			if (tutorialSequenceEnd != null)
			{
				tutorialSequenceEnd.Call();
			}
		}
		catch (LuaException)
		{

		}
	}

	protected override void Update()
	{
		base.Update();

		// The local battle advances before the script sees the same frame's delta time.
		localGame.Update(GameTime.deltaTime);

		try
		{
			if (update != null)
			{
				update.Call(new object[] { GameTime.deltaTime });
			}
		}
		catch (LuaException)
		{
		}
	}

	/// <summary>
	/// Spawn player
	/// </summary>
	protected override void SpawnPlayer()
	{
		base.SpawnPlayer();

		CharacterStats stats = GameData.instance.CalculateTutorialStats(GameInfo.equipWeapon.type);
		clientPlayer = localGame.CreatePlayer(TeamType.Red, stats, new List<int>(), false);
		// The server-side actor that matches clientPlayer by remoteId; heals and state
		// registration act on it.
		serverPlayer = localGame.GetServerActor(clientPlayer.remoteId);
		clientPlayer.tag = "Player";
	}



	/// <summary>
	/// Spawn UI
	/// </summary>
	protected override void SpawnUI()
	{
		base.SpawnUI();

		UISystem.instance.ShowPanel("Panel InGame", false);
		UISystem.instance.ShowPanel("Panel Battle Count", false);
		tutorialPanel = UISystem.instance.ShowPanel<UIPanelTutorial>("Panel Tutorial", false);

		mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, false);
		mainPanel.SetupPlayer(clientPlayer);
		mainPanel.SetupJoystick(clientPlayer, playerCamera);
		mainPanel.SetupCameraRotation(playerCamera);
		mainPanel.SetupConsumableList(new List<int>());
		mainPanel.SetupPlayerStatus(GameInfo.userName, 1);
		mainPanel.HideInfiniteAlarm();
	}

	/// <summary>
	/// Battle Start Point
	/// </summary>
	public override void OnStartBattle()
	{
		base.OnStartBattle();

		StartCoroutine(StartBattleEvent());
	}

    

    private IEnumerator WaitingResult()
	{
		yield return StartCoroutine(GameTime.FinishBattle());
		GameTime.ResetTimeScale();

		if (playerCamera != null)
		{
			playerCamera.ChangeMode(CameraViewType.Default);
			playerCamera.LookAt(null);
		}

		mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, false);
		mainPanel.SetActiveChangeState(false);
		mainPanel.SetActiveTreasureCount(true);

		mainPanel.SetupPlayer(clientPlayer);
		mainPanel.SetupJoystick(clientPlayer, playerCamera);
		mainPanel.ShowJoystick();
		mainPanel.HideInfiniteAlarm();

		// The stage does not leave battle state, and does not notify the script, until the player
		// is back in an idle state.
		while (clientPlayer.currentStateName != "idle" && clientPlayer.currentStateName != "nonbattle_idle")
		{
			yield return null;
		}

		SetBattleState(false);

		OnTutorialSequenceEnd();

		// The next portal opens only now; SpawnDungeonRoom kept it closed in battle rooms.
		dungeonRoom.EnableNextPortal();
	}

	private IEnumerator StartBattleEvent()
	{
		// Contains matches any state name with idle in it, so nonbattle_idle also ends the wait;
		// two more frames then pass before the script is told.
		while (!clientPlayer.currentStateName.Contains("idle"))
		{
			yield return null;
		}

		yield return null;
		yield return null;

		OnTutorialSequenceEnd();
	}

	private void SetupRoomName()
	{
		if (dungeonRoom != null && mainPanel != null)
		{
			mainPanel.SetupRoomProgress(false);
		}
	}

	private IEnumerator MoveNextRoom()
	{
		// The room is rebuilt behind a full fade, with the camera at Max during the build as in
		// Start, and the script is told only after the fade-in.
		yield return ScreenFade.instance.StartFadeOut(0.5f);

		yield return null;
		yield return null;

		playerCamera.ChangeMode(CameraViewType.Max);
		BuildDungeon();
		playerCamera.ChangeMode(CameraViewType.Default);

		yield return null;
		yield return null;

		yield return ScreenFade.instance.StartFadeIn(0.5f);

		OnTutorialSequenceEnd();
	}

	private void BuildDungeon()
	{
		try
		{
			DungeonRoomData roomData = GameData.instance.GetDungeonRoomData(dungeonRoomIds[currentDungeonRoomIndex]);

			// Stops battle coroutines still running from the previous room so they cannot act on
			// the new one.
			if (battleStartCoroutine != null)
			{
				StopCoroutine(battleStartCoroutine);
				battleStartCoroutine = null;
			}

			if (battleEventCoroutine != null)
			{
				StopCoroutine(battleEventCoroutine);
				battleEventCoroutine = null;
			}
			
			if (battleAppearCoroutine != null)
			{
				StopCoroutine(battleAppearCoroutine);
				battleAppearCoroutine = null;
			}

			mainPanel.SetActiveTreasureCount(false);
			SpawnDungeonRoom();
			
			localGame.ClearBattleTime();
			localGame.ClearActorResult();
			
			// The previous enemy is taken out of the battle and hidden, and a new one is created for
			// the next battle room.
			if (clientEnemy != null)
			{
				localGame.RemoveEnemy(clientEnemy);
				clientEnemy.gameObject.SetActive(false);
			}

			// A monsterId above zero makes this a battle room; zero or less makes it a safe room
			// with no enemy.
			if (roomData.monsterId > 0)
			{
				dungeonRoom.PlaySound(true);

				MonsterData data = GameData.instance.GetMonsterData(roomData.monsterId);
				clientEnemy = localGame.CreateMonster(TeamType.Blue, data);
				serverEnemy = localGame.GetServerActor(clientEnemy.remoteId);
				clientEnemy.SetSpawnPosition(dungeonRoom.GetEnemySpawnPoint());
				clientEnemy.cachedTransform.rotation = dungeonRoom.GetEnemySpawnRotation();
				clientEnemy.tag = "Enemy";

				clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerForwardSpawnPoint(backDirection));

				localGame.SetupTarget();


				// Monsters with an appearance play it first; others go straight to BattleStart.
				if (data.hasAppearance)
				{
					battleAppearCoroutine = StartCoroutine(PlayAppearance(data, SceneLayerType.BattleRoom));
				}
				else
				{
					battleStartCoroutine = StartCoroutine(BattleStart(data));
				}

				SetBattleState(true);
			}
			else
			{
				dungeonRoom.PlaySound(false);

				clientPlayer.SetSpawnPosition(dungeonRoom.GetPlayerForwardSpawnPoint(backDirection));

				mainPanel.ChangeLayer(SceneLayerType.SafetyRoom, true);
				SetBattleState(false);
			}

			mainPanel.ShowJoystick();
			mainPanel.HideInfiniteAlarm();

			UpdateAutoMoving();
			SetupRoomName();

		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	private void SpawnDungeonRoom()
	{
		// Past the last id, no room is spawned.
		if (currentDungeonRoomIndex < dungeonRoomIds.Length)
		{
			DungeonRoomData roomData = GameData.instance.GetDungeonRoomData(dungeonRoomIds[currentDungeonRoomIndex]);

			if (roomData != null)
			{
				SpawnBackground("Background/" + roomData.prefab);
				dungeonRoom.Initialize(roomData, backDirection, (EnterDirection direction) =>
				{
					// This callback answers false for every direction.
					return false;
				});

				dungeonRoom.PlaySound(false);

				bool isExitRoom = true;
				// A room is the exit room when no portal id is above zero, which includes an empty
				// portals array.
				for (int i = 0; i < roomData.portals.Length; ++i)
				{
					if (roomData.portals[i] > 0)
					{
						isExitRoom = false;
						break;
					}
				}

				if (isExitRoom)
				{
					dungeonRoom.EnableExitPortal();
				}
				else
				{
					// Battle rooms keep the next portal shut until WaitingResult opens it after
					// the fight.
					if (roomData.monsterId > 0)
					{
						dungeonRoom.DisableNextPortal();
					}
					else
					{
						dungeonRoom.EnableEnterPortal();
					}

					dungeonRoom.DisablePrevPortal();
				}
			}
		}
	}

	private void EnterNextPortal(EnterDirection enterDirection)
	{
		UISystem.instance.SetInputState(true);
		backDirection = enterDirection.ReverseDirection();
		// The index grows before MoveNextRoom runs, so BuildDungeon loads the new room.
		++currentDungeonRoomIndex;

		StartCoroutine(MoveNextRoom());
	}

	private void EnterExitPortal()
	{
		UISystem.instance.SetInputState(true);
		StopAutoMoving();
		dungeonRoom.StopSound();
		// Reaching the exit portal reports the tutorial as cleared.
		ActionManager.instance.OnTutorialClear(ClearType.Clear);
	}

	private void ExitTutorial(bool giveup)
	{
		ActionManager.instance.OnTutorialClear(ClearType.Fail);
	}

	/// <summary>
	/// Like the other panel helpers below, this does nothing when tutorialPanel is null.
	/// </summary>
	public void SetActiveTopMessage(bool active)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.topMessage.SetActive(active);
		}
	}

	public void SetActiveNextTutorialMessage(bool active)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.nextTutorial.SetActive(active);
		}
	}
	public void SetActiveTutorialExplantion(bool active)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.tutorialExplantion.SetActive(active);
		}
	}

	public void SetupTopMessage(string textKey)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.SetupTopMessage(Localization.Get(textKey));
		}
	}

	public void SetupNextTutorialMessage(string textKey)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.SetupNextTutorial(Localization.Get(textKey));
		}
	}

	public void SetupTutorialExplantion(int index)
	{
		if (tutorialPanel != null)
		{
			tutorialPanel.SetupExplantion(index);
		}
	}

	public void TakeHealPlayer()
	{
		if (clientPlayer == null)
		{
			return;
		}

		// Checks the client actor's hp but heals the server actor by its full maxHp. Example: with
		// maxHp 100, a heal happens at hp 59 but not at hp 60.
		if (clientPlayer.hp < clientPlayer.maxHp * 0.6f)
		{
			serverPlayer.TakeHeal(serverPlayer, serverPlayer.maxHp);
		}
	}

	public void TakeHealEnemy()
	{
		if (clientEnemy == null)
		{
			return;
		}

		// Applies the same 60% rule as TakeHealPlayer to the current enemy.
		if (clientEnemy.hp < clientEnemy.maxHp * 0.6f)
		{
			serverEnemy.TakeHeal(serverEnemy, serverEnemy.maxHp);
		}
	}

	public void UnregisterStatePlayer(string key)
	{
		UnregisterState(serverPlayer, key);
	}

	public void RegisterStatePlayer(string key, string path)
	{
		RegisterState(serverPlayer, key, path);
	}

	public void UnregisterStateEnemy(string key)
	{
		UnregisterState(serverEnemy, key);
	}

	public void RegisterStateEnemy(string key, string path)
	{
		RegisterState(serverEnemy, key, path);
	}

	private void UnregisterState(ServerActor serverActor, string key)
	{
		// The state changes only when a client actor exists for this remoteId, and then on both
		// sides, so server and client keep the same states.
		ClientActor clientActor = localGame.GetClientActor(serverActor.remoteId);

		if (clientActor != null)
		{
			serverActor.UnregisterState(key);
			clientActor.UnregisterState(key);
		}
	}

	private void RegisterState(ServerActor serverActor, string key, string path)
	{
		ClientActor clientActor = localGame.GetClientActor(serverActor.remoteId);

		if (clientActor != null)
		{
			// Registers on both actors under the same key and path, matching UnregisterState,
			// which removes from both.
			serverActor.RegisterState(key, path);
			clientActor.RegisterState(key, path);
		}

	}
}
