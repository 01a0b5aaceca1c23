using System;

[Serializable]
public class DungeonRoomData
{
	public int id;
	public string prefab;
	public int monsterId;
	/// <summary>
	/// The room behind each portal, by EnterDirection - 1.
	/// </summary>
	public int[] portals = new int[4];
	public int rewardId;
}
