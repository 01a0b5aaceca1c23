/*
 * Shows avatar previews for a character creation screen. Start loads the background and builds one
 * hidden actor per entry in avatarIds under its Spawn transform, each holding the first weapon of
 * weaponType, then opens the rotation and creation panels. After that, the SelectAvatar message
 * shows or hides one preview and CharacterRotation spins the visible one. Both listeners are added
 * in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateCharacter : MonoBehaviour
{
	public WeaponType weaponType;
	public int[] avatarIds;

	/// <summary>
	/// Kept in the same order as avatarIds, so SetActiveActor reaches an actor through the index of
	/// its id.
	/// </summary>
	private List<ClientActor> actorList = new List<ClientActor>();

	private ClientActor currentActor;

	private UIPanelCharacterRotation rotationPanel = null;

	private void OnEnable()
	{
		Messenger<int, bool>.AddListener("SelectAvatar", SetActiveActor);
		Messenger<Vector2>.AddListener("CharacterRotation", OnCharacterRotation);
	}

	private void OnDisable()
	{
		Messenger<int, bool>.RemoveListener("SelectAvatar", SetActiveActor);
		Messenger<Vector2>.RemoveListener("CharacterRotation", OnCharacterRotation);
	}

	private void Start()
	{
		// Every preview uses the weapon at index 0 for the configured weapon type.
		int weaponId = GameData.instance.GetWeaponId(weaponType, 0);

		GameObject root = GameHelper.Instantiate("Background/BG_CharacterSelect") as GameObject;
		// Without the background, no actors are built and neither panel is shown.
		if(null == root)
		{
			return;
		}

		for(int i = 0; i < avatarIds.Length; ++i)
		{
			// CharacterAvatar returns null when avatar data or the prefab is missing. That avatar
			// keeps its index with a null entry.
			Transform tm = CharacterAvatar(avatarIds[i], Utility.Search(root.transform, "Spawn"));
			if(null == tm)
			{
				actorList.Add(null);
				continue;
			}

			ClientActor clientActor = tm.gameObject.AddComponent<ClientActor>();
			if(null != clientActor)
			{
				// Previews get no collider, carry the chosen weapon and the weapon type's Lua
				// script, and stay hidden until selected.
				clientActor.DisableCollider();
				clientActor.ChangeWeapon(weaponId);
				clientActor.InitializeLua("Player/" + weaponType.ToString());
				clientActor.gameObject.SetActive(false);

				actorList.Add(clientActor);
			}
		}

		rotationPanel = UISystem.instance.ShowPanel<UIPanelCharacterRotation>("Panel CharacterRotation", false);

		UIPanelCreateCharacter panel = UISystem.instance.ShowPanel<UIPanelCreateCharacter>("Panel CreateCharacter", false);
		if(null != panel)
		{
			panel.Setup(weaponId, avatarIds);
		}
	}

	private Transform CharacterAvatar(int avatarId, Transform parent)
	{
		Transform tm = null;

		AvatarData data = GameData.instance.GetAvatarData(avatarId);
		if(null == data)
		{
			return null;
		}

		GameObject go = GameHelper.Instantiate(data.prefab) as GameObject;
		if(null == go)
		{
			return null;
		}

		tm = go.transform;
		Utility.SetParent(parent, tm, false);

		return tm;
	}

	/// <summary>
	/// Shows or hides the actor for an avatar id. Hiding clears currentActor, so the rotation panel
	/// is given a null target. Unknown ids, and ids whose avatar could not be made, change nothing.
	/// </summary>
	private void SetActiveActor(int id, bool active)
	{
		for(int i = 0; i < avatarIds.Length; ++i)
		{
			if(avatarIds[i] == id && null != actorList[i])
			{
				currentActor = actorList[i];
				currentActor.gameObject.SetActive(active);
				if(false == active)
				{
					currentActor = null;
				}

				if(null != rotationPanel)
				{
					rotationPanel.Setup(null != currentActor ? currentActor.cachedTransform : null, Camera.main);
				}

				break;
			}
		}
	}

	private void OnCharacterRotation(Vector2 delta)
	{
		// Drags are ignored while no preview is selected or the selected one is hidden.
		if(null != currentActor && currentActor.gameObject.activeSelf)
		{
			// Turns about the vertical axis against the horizontal drag; a delta x of 10 rotates
			// by -10 degrees.
			currentActor.cachedTransform.Rotate(0.0f, -delta.x, 0.0f);
		}
	}
}
