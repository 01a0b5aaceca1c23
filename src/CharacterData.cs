using System;

#region Avatar
[Serializable]
public class AvatarData
{
	public int id;
	public string prefab;
}
#endregion

#region Monster
[Serializable]
public class MonsterData
{
	public int id;
	/// <summary>
	/// A localization key.
	/// </summary>
	public string name;
	public string prefab;
	public int weaponId;
	public string script;
	public bool hasAppearance;
	public int level;
	public int difficulty;
	public int type;
	public CharacterStats stats;
}
#endregion

#region Skill
[Serializable]
public class SkillData
{
	public int id;
	/// <summary>
	/// Unique; the Lua script is Skill/&lt;type&gt;/&lt;name&gt;.
	/// </summary>
	public string name;
	public WeaponType type;
	public int slot;
	public int requireLevel;
	public int learnPrice;
	public int upgradePrice;

	/// <summary>
	/// Three items by index: id, count to learn, count per upgrade.
	/// </summary>
	public int[] itemIds = new int[3];
	public int[] itemBaseCount = new int[3];
	public int[] itemUpgradeCount = new int[3];

	/// <summary>
	/// Effect ids; the Skill table has one column per entry.
	/// </summary>
	public int[] effects = new int[3];
}

[Serializable]
public class SkillInfo
{
	public int id;
	public int level;

	public SkillInfo()
	{
	}

	public SkillInfo(int id, int level)
	{
		this.id = id;
		this.level = level;
	}
}
#endregion

#region Ability
[Serializable]
public class AbilityData
{
	public int id;
	public AbilityType abilityType;
	public int combinableId;
	public int combinableCount;
	public int basePrice;
	public int upgradePrice;
	public int gradeValue;
	public int gradeUpValue;
}

/// <summary>
/// An owned ability's level and grade as an actor holds them in battle.
/// </summary>
[Serializable]
public class AbilityStats
{
	public int id;
	public int level;
	public int grade;
}
#endregion
