/*
 * Acts as the in-game HUD root. It collects its LayeredPrefab children at Awake and forwards layer
 * changes, deactivation and scene-load removal to each of them. Its Setup methods find named child
 * objects and hand them the player, enemy, camera or consumable data. Most lookups skip their work
 * when the named child is missing, so a layout without some element still sets up the rest.
 */
using UnityEngine;

public class UIPanelMain : UIPanelBase {
	private LayeredPrefab[] layeredPrefabs;
	public SceneLayerType currentLayer;
	
	public override void Awake () {
		// GetComponentsInChildren without includeInactive collects only the prefabs active at
		// Awake; children added later are not tracked.
		layeredPrefabs = GetComponentsInChildren<LayeredPrefab>();
	}

	private void Start () {
	}

	public void ChangeScale (float scale) {
		// Scales x and y together and keeps z at 1.
		cachedTransform.localScale = new Vector3(scale, scale, 1f);
	}

	public void ChangeLayer (SceneLayerType newLayer, bool skipTween = false) {
		for (int i = 0; i < layeredPrefabs.Length; ++i) {
			layeredPrefabs[i].ChangeLayer(newLayer, skipTween);
		}
		// Stored after every prefab has switched, so currentLayer names the layer they were all
		// sent.
		currentLayer = newLayer;
	}

	public void Deactive () {
		for (int i = 0; i < layeredPrefabs.Length; ++i) {
			layeredPrefabs[i].Deactive();
		}
		// None marks that no layer is shown once all prefabs are deactivated.
		currentLayer = SceneLayerType.None;
	}

	public void RemoveOnSceneLoad () {
		for (int i = 0; i < layeredPrefabs.Length; ++i) {
			layeredPrefabs[i].RemoveOnSceneLoad();
		}
	}

	public void SetupPlayer (ClientActor actor) {
		// One Player Status object carries both the actor status and the rage point components;
		// each is set up only if present.
		Transform playerStatus = Utility.SearchExcludeInactive(transform, "Player Status");
		if (playerStatus != null) {
			var actorStatus = playerStatus.GetComponent<UIActorStatus>();
			if (actorStatus != null) {
				actorStatus.Setup(actor);
			}

			var ragePoint = playerStatus.GetComponent<UIRagePoint>();
			if (ragePoint != null) {
				ragePoint.Setup(actor);
			}
		}

	}

	public void SetupPlayerState (ServerActor serverActor) {
		Transform playerState = Utility.SearchExcludeInactive(transform, "Change State");
		if (playerState != null) {
			UIChangeState state = playerState.GetComponent<UIChangeState>();
			if (state != null) {
				state.Setup(serverActor);
			}
		}

	}

	public void SetupSkillController (ClientActor actor) {
		Transform skillCmpt = Utility.SearchExcludeInactive(transform, "Skill Controller");
		if (skillCmpt != null) {
			var skills = skillCmpt.GetComponent<UISkillController>();
			var leftSkillSlot = Utility.SearchExcludeInactive(transform, "Left SkillSlot");
			var rightSkillSlot = Utility.SearchExcludeInactive(transform, "Right SkillSlot");

			// A slot that is not found leaves its array null, and Initialize receives it as null.
			UIUseSkillButton[] leftSkillButton = null;
			UIUseSkillButton[] rightSkillButton = null;
			if (leftSkillSlot != null) {
				// Passing true includes inactive buttons, so hidden slots are still wired to
				// skills.
				leftSkillButton = leftSkillSlot.GetComponentsInChildren<UIUseSkillButton>(true);
			}
			if (rightSkillSlot != null) {
				rightSkillButton = rightSkillSlot.GetComponentsInChildren<UIUseSkillButton>(true);
			}
			skills.Initialize(actor.skillController, leftSkillButton, rightSkillButton);
		}
	}

	public void SetupEnemy (string name, int level, string faceSprite, ClientActor actor) {
		Transform enemyStatus = Utility.SearchExcludeInactive(transform, "Enemy Status");
		if (enemyStatus != null) {
			// Fills the name, level and face sprite, then binds the status display to the enemy
			// actor.
			enemyStatus.GetComponent<UICharacterInfo>().Setup(name, level, faceSprite);
			enemyStatus.GetComponent<UIActorStatus>().Setup(actor);
		}
	}

	public void SetupConsumableList (System.Collections.Generic.List<int> useConsumableList) {
		Transform consumableList = Utility.SearchExcludeInactive(transform, "Consumable List");
		if (consumableList != null) {
			consumableList.GetComponent<UIConsumableList>().Setup(useConsumableList);
		}
	}

	public void SetupJoystick (ClientActor actor, PlayerCamera camera = null) {
		Transform joystick = Utility.SearchExcludeInactive(transform, "Joystick");
		if (joystick != null) {
			// camera defaults to null and is passed on unchanged.
			joystick.GetComponent<PlayerJoystick>().SetupPlayer(actor, camera);
		}
	}

	public void SetupCameraRotation (PlayerCamera camera) {
		Transform cameraRotation = Utility.SearchExcludeInactive(transform, "Camera Rotation");
		if (cameraRotation != null) {
			cameraRotation.GetComponent<UICameraRotation>().Setup (camera);
		}
	}

	public void SetupRoomProgress (bool active_) {
		ActivePrefab("Room Progress", active_);
	}

	public void SetupPlayerStatus (string name, int level) {
		Transform playerStatus = Utility.SearchExcludeInactive(transform, "Player Status");
		if (playerStatus != null) {
			playerStatus.GetComponent<UIPlayerStatus>().Setup(name, level);
		}
	}

	public void ShowJoystick () {
		ActivePrefab("Joystick", true);
	}
	public void HideJoystick () {
		ActivePrefab("Joystick", false);
	}

	public void ShowInfiniteAlarm () {
		ActivePrefab("InfiniteAlarm", true);
	}
	public void HideInfiniteAlarm () {
		ActivePrefab("InfiniteAlarm", false);
	}

	/// <summary>
	/// Switches Change State through its own SetActive rather than the GameObject's.
	/// </summary>
	public void SetActiveChangeState (bool active_) {
		Transform changeState = Utility.SearchExcludeInactive(transform, "Change State");
		if (changeState != null) {
			changeState.GetComponent<UIChangeState>().SetActive(active_);
		}
	}

	public void SetActiveTreasureCount (bool active_) {
		Transform treasureCount = Utility.SearchExcludeInactive(transform, "Treasure Count");
		if (treasureCount != null) {
			treasureCount.GetComponent<UITreasureCount>().SetActive(active_);
		}
	}


	/// <summary>
	/// Shared toggle for Room Progress, Joystick and InfiniteAlarm; it does nothing when no child
	/// has that name.
	/// </summary>
	private void ActivePrefab (string name, bool active) {
		Transform child = Utility.Search(transform, name);
		if (child != null) {
			child.gameObject.SetActive(active);
		}
	}	
}
