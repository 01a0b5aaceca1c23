/*
 * Builds the checkpoint scene for the current dungeon id in a set order: background, player,
 * camera, then UI. The order matters because SpawnPlayer reads the background and SpawnUI wires
 * the joystick to the player and camera. Once the scene is up, it hands out pending gift rewards
 * and then pending purchase receipts, one reward popup at a time, each waiting for its popup to
 * close. The portal to the next room opens only when a next dungeon exists. In infinite mode the
 * checkpoint portals become targets for automatic movement, and alarm listening follows the
 * component's enable state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Util;

public class CheckPoint : StageBase {
	protected DungeonRoom dungeonRoom;
	protected GameEscape escape = new GameEscape();

	void OnEnable() {
		AlarmSystem.AddListener();
	}

	void OnDisable() {
		AlarmSystem.RemoveListener();
	}

	/// <summary>
	/// The camera starts in the Max view and switches to Default only after UI, escape, alarm and
	/// mission setup; rewards and receipts run last, once the scene is complete.
	/// </summary>
	IEnumerator Start() {
		DungeonData data = GameData.instance.GetDungeonData(GameInfo.dungeonId);

		SpawnBackground(data.prefab);
		SpawnPlayer();
		SpawnPlayerCamera(CameraViewType.Max);
		SpawnUI();
		UpdateAutoMoving();

		InitializeEscape(GameEscape.EscapeType.App);

		AlarmSystem.Update();
		Singleton<MissionSystem>.Instance.OnNotifyEnable(true);

		playerCamera.ChangeMode(CameraViewType.Default);

		// Receipts are handled only after every gift popup has closed, because each coroutine is
		// yielded in turn.
		yield return StartCoroutine(AddGiftReward());
		yield return StartCoroutine(ClearReceiptDataList());
	}

	/// <summary>
	/// Every reward is added to the inventory before any popup shows, and rewardList[i] lines up
	/// with rewardItemList[i]. With no rewards, rewardList stays null, which skips both the
	/// broadcasts and the clear.
	/// </summary>
	IEnumerator AddGiftReward() {
		List<List<ItemInfo>> rewardList = null;
		for (int i = 0; i < GameInfo.rewardItemList.Count; i++) {
			if (rewardList == null) {
				rewardList = new List<List<ItemInfo>>();
			}
			List<ItemInfo> list = CreateSystem.CreateItemList(GameInfo.rewardItemList[i].rewardItemList);
			rewardList.Add(list);

			GameInfo.IncreaseItemList(list);
		}

		if (rewardList != null) {
			// Sent once, after all lists have been granted, rather than once per reward.
			Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);

			for (int i = 0; i < GameInfo.rewardItemList.Count; i++) {
				GiftRewardData data = GameInfo.rewardItemList[i];
				List<ItemInfo> list = rewardList[i];

				// The popup's close callback clears wait; a null or empty list clears it at once,
				// so that reward shows nothing and the loop moves on.
				bool wait = true;
				if (list != null && list.Count > 0) {
					Utility.ShowRewardPopup(Utility.GetRewardTextByGiftType(data.rewardType), list, () => {
						wait = false;
					});
				}
				else {
					wait = false;
				}

				while (wait) {
					yield return null;
				}
			}
			// Cleared only after every popup has closed, so a later Start does not grant the same
			// rewards again.
			GameInfo.rewardItemList.Clear();
		}
	}

	IEnumerator ClearReceiptDataList() {
		// From the last receipt back, as each one granted leaves the list. Each receipt waits for its
		// callback and, if it yields items, for its popup to close.
		int max = MonoSingleton<IAPReceiptManager>.Instance.GetCountOfReceiptData();
		for (int i = max - 1; i >= 0; i--) {
			IAPReceiptData data = MonoSingleton<IAPReceiptManager>.Instance.GetReceiptDataByIndex(i);
			if (data != null) {
				bool wait = true;

				ActionManager.instance.OnClearReceiptData(data, list => {
					if (list != null && list.Count > 0) {
						Utility.ShowRewardPopup(list, () => {
							wait = false;
						});
					}
					else {
						wait = false;
					}
				});

				while (wait) {
					yield return null;
				}
			}
		}
	}

	protected override void SpawnPlayer() {
		base.SpawnPlayer();

		// clientPlayer must be set here, because SpawnUI passes it to the joystick setup.
		clientPlayer = GameInfo.CreatePlayers();

		// The position falls back in order: the spawn point named by SceneLoad, then a child named
		// "Spawn Player", then the origin.
		Vector3 spawnPos = Vector3.zero;
		Transform spawnPoint = Utility.Search(background.transform, MonoSingleton<SceneLoad>.Instance.spawnPoint);
		if (spawnPoint != null) {
			// Steps one unit back along the point's right axis, since Transform.right is a unit
			// vector: a point at (5, 0, 0) with right along +X gives (4, 0, 0).
			spawnPos = spawnPoint.position - spawnPoint.right;
		}
		else {
			Transform source = Utility.Search(background.transform, "Spawn Player");
			if (source != null) {
				spawnPos = source.position;
			}
		}

		clientPlayer.SetSpawnPosition(spawnPos);
	}

	protected override void SpawnBackground(string prefab) {
		base.SpawnBackground(prefab);

		// dungeonRoom must be set before ActivePortalEnterRoom, SearchTarget and UpdateAutoMoving
		// read it; the save portal is enabled on every spawn.
		dungeonRoom = background.GetComponent<DungeonRoom>();
		dungeonRoom.Initialize();
		dungeonRoom.EnableCheckpointSavePortal();

		ActivePortalEnterRoom(true);
	}

	protected override void SpawnUI() {
		base.SpawnUI();
		UISystem.instance.ShowPanel("Panel InGame");

		mainPanel.ChangeLayer(SceneLayerType.CheckPoint);

		mainPanel.SetupJoystick(clientPlayer, playerCamera);
		mainPanel.SetupCameraRotation(playerCamera);

		// Infinite mode hides the joystick and shows the infinite alarm; movement there comes from
		// UpdateAutoMoving.
		if (GameInfo.isInfinite) {
			mainPanel.HideJoystick();
			mainPanel.ShowInfiniteAlarm();
		}
		else {
			mainPanel.ShowJoystick();
			mainPanel.HideInfiniteAlarm();
		}
	}

	protected override void SearchTarget() {
		base.SearchTarget();

		// Both checkpoint portals are added after the base targets, whether or not the room portal
		// is enabled.
		AddTarget(dungeonRoom.GetCheckpointSavePortal());
		AddTarget(dungeonRoom.GetCheckpointRoomPortal());
	}

	void ActivePortalEnterRoom(bool active) {
		// With no next dungeon the room portal is disabled whatever active says; in this class the
		// method is only called with true.
		DungeonData data = GameData.instance.GetNextDungeonData(GameInfo.dungeonId);
		if (data != null) {
			if (active) {
				dungeonRoom.EnableCheckpointRoomPortal();
			}
			else {
				dungeonRoom.DisableCheckpointRoomPortal();
			}
		}
		else {
			dungeonRoom.DisableCheckpointRoomPortal();
		}
	}

	void UpdateAutoMoving() {
		// Only in infinite mode, and targets are gathered before StartAutoMoving is called.
		if (GameInfo.isInfinite) {
			SearchTarget();
			StartAutoMoving();
		}
	}
}
