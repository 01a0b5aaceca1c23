using UnityEngine;

/// <summary>
/// A room background: its portals, spawn points and music. Portals start closed; the stage opens
/// them. Dungeon rooms use the PortalDungeonRoom children (one per direction), the checkpoint its
/// save and room portals, and the last room its exit portal.
/// </summary>
public class DungeonRoom : MonoBehaviour
{
	[SerializeField]
	private GameObject exitPortal;
	[SerializeField]
	private GameObject checkpointSavePortal;
	[SerializeField]
	private GameObject checkpointRoomPortal;

	[SerializeField]
	private Transform playerSpawnPoint;
	[SerializeField]
	private Transform enemySpawnPoint;
	[SerializeField]
	private Transform itemSpawnPoint;

	[SerializeField]
	private AudioSource soundBattle;
	[SerializeField]
	private AudioSource soundSafety;

	private PortalDungeonRoom[] portals = new PortalDungeonRoom[0];

	void Awake()
	{
		portals = GetComponentsInChildren<PortalDungeonRoom>();
	}

	public void Initialize()
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			portals[i].gameObject.SetActive(false);
		}

		exitPortal.SetActive(false);
		checkpointSavePortal.SetActive(false);
		checkpointRoomPortal.SetActive(false);
	}

	/// <summary>
	/// The portal facing backDirection leads back; every other portal whose slot in data.portals
	/// holds a room leads on, and the rest stay hidden.
	/// </summary>
	public void Initialize(DungeonRoomData data, EnterDirection backDirection, CallbackResult<bool, EnterDirection> callbackJoinRoom)
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			PortalDungeonRoom portal = portals[i];
			PortalType type = PortalType.None;

			if (backDirection != EnterDirection.None && portal.direction == backDirection)
				type = PortalType.Back;
			else if (portal.index < data.portals.Length && data.portals[portal.index] > 0)
				type = PortalType.Next;

			portal.gameObject.SetActive(true);
			portal.Setup(type, callbackJoinRoom);
		}

		Initialize();
	}

	public void EnablePrevPortal()
	{
		SetActivePortals(PortalType.Back, true);
	}

	public void DisablePrevPortal()
	{
		SetActivePortals(PortalType.Back, false);
	}

	public void EnableNextPortal()
	{
		SetActivePortals(PortalType.Next, true);
	}

	public void DisableNextPortal()
	{
		SetActivePortals(PortalType.Next, false);
	}

	public void EnableEnterPortal()
	{
		EnableNextPortal();
	}

	public void EnableExitPortal()
	{
		exitPortal.SetActive(true);
	}

	public void EnableCheckpointSavePortal()
	{
		checkpointSavePortal.SetActive(true);
	}

	public void EnableCheckpointRoomPortal()
	{
		checkpointRoomPortal.SetActive(true);
	}

	public void DisableCheckpointRoomPortal()
	{
		checkpointRoomPortal.SetActive(false);
	}

	public Transform GetCheckpointSavePortal()
	{
		return checkpointSavePortal.transform;
	}

	public Transform GetCheckpointRoomPortal()
	{
		return checkpointRoomPortal.transform;
	}

	/// <summary>
	/// The first open portal leading on, else the open exit portal, else null.
	/// </summary>
	public Transform GetNextPortal()
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			if (portals[i].portalType == PortalType.Next && portals[i].gameObject.activeSelf)
				return portals[i].transform;
		}

		if (exitPortal.activeSelf)
			return exitPortal.transform;

		return null;
	}

	/// <summary>
	/// The room's chest while it still holds its reward; chests of rooms left behind are inactive.
	/// </summary>
	public Transform GetTreasureBox()
	{
		TreasureBox box = Object.FindObjectOfType<TreasureBox>();
		if (box != null && box.isReward)
			return box.transform;

		return null;
	}

	public Transform GetItemSpawnTransform()
	{
		return itemSpawnPoint;
	}

	public Vector3 GetEnemySpawnPoint()
	{
		return enemySpawnPoint.position;
	}

	public Quaternion GetEnemySpawnRotation()
	{
		return enemySpawnPoint.rotation;
	}

	/// <summary>
	/// In front of the portal facing direction; the room's player spawn point when there is none
	/// (the first room).
	/// </summary>
	public Vector3 GetPlayerForwardSpawnPoint(EnterDirection direction)
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			if (portals[i].direction == direction)
				return portals[i].GetSpawnPosition();
		}

		return playerSpawnPoint.position;
	}

	/// <summary>
	/// Coming back into a room: in front of the portal in slot enterIndex, the one the player left
	/// through.
	/// </summary>
	public Vector3 GetPlayerBackSpawnPoint(EnterDirection direction, int enterIndex)
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			if (portals[i].index == enterIndex)
				return portals[i].GetSpawnPosition();
		}

		return GetPlayerForwardSpawnPoint(direction);
	}

	public void PlaySound(bool isBattle)
	{
		StopSound();

		if (isBattle)
			soundBattle.Play();
		else
			soundSafety.Play();
	}

	public void StopSound()
	{
		soundBattle.Stop();
		soundSafety.Stop();
	}

	private void SetActivePortals(PortalType type, bool active)
	{
		for (int i = 0; i < portals.Length; ++i)
		{
			if (portals[i].portalType == type)
				portals[i].gameObject.SetActive(active);
		}
	}
}
