using System;

#region Equipment
/// <summary>
/// One row of a Grade, Level or Enhance table; value is the grade, level or enhance it is for.
/// </summary>
[Serializable]
public class EquipmentData
{
	public int value;
	public CharacterStats stats;
	public UpgradeRequirement upgradeRequirement;
}
#endregion

#region Armor
[Serializable]
public class ArmorData
{
	public int id;
	public ArmorType type;
	public int resourceNumber;
}
#endregion
