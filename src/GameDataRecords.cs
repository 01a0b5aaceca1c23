/*
 * Declares plain serializable records for game table rows, grouped by feature into regions. They
 * hold only public fields, so Unity's serializer can fill them from data. DungeonData is the only
 * one with a method, which picks an entry room id from an advanced flag. The three equipment
 * records extend EquipmentData and add only what differs per table.
 */
using System;
using Stores;
using UnityEngine;

#region Data

#region User
[Serializable]
public class LevelData
{
    public int level;
    public int exp;
    public CharacterStats stats;
}
#endregion

#region Common
[Serializable]
public class EffectData
{
    public int id;
    public string name;
    public EffectType type;
    public bool isVisible;
}
#endregion

#region Weapon
[Serializable]
public class WeaponData
{
    public int id;
    public WeaponType type;
    public int resourceNumber;
}
#endregion

#region Combinable
[Serializable]
public class CombinableData
{
    public int id;
    /// <summary>
    /// The initializer gives three zero entries, and they stay until the serializer or other code
    /// assigns a different array.
    /// </summary>
    public int[] dungeons = new int[3];
}
#endregion

#region Consumable
[Serializable]
public class ConsumableData
{
    public int id;
    public ConsumableType type;

    public CurrencyType priceType;
    public int price;
}
#endregion

#region Equipment
/// <summary>
/// Adds level and enhancement caps on top of the fields inherited from EquipmentData.
/// </summary>
[Serializable]
public class EquipmentGradeData : EquipmentData
{
    public int maxLevel;
    public int maxEnhance;
}
/// <summary>
/// It declares no fields of its own, so a row carries only what EquipmentData defines; the separate
/// type keeps level rows apart from grade and enhance rows.
/// </summary>
[Serializable]
public class EquipmentLevelData : EquipmentData
{
}
[Serializable]
public class EquipmentEnhanceData : EquipmentData
{
    /// <summary>
    /// An enhancement row adds its chance value to the inherited equipment fields.
    /// </summary>
    public int enhanceChance;
}
#endregion

#region Gem
[Serializable]
public class GemLevelData
{
    public int level;
    public CharacterStats stats;
    public UpgradeRequirement upgradeRequirement;
}
#endregion

#region Stage
[Serializable]
public class StageData
{
    public int id;
    public string prefab_dayTime;
    public string prefab_night;
}
#endregion

#region Field
[Serializable]
public class FieldData
{
    public int id;
    public int conditionField;
    public int enterLimit;
    public int dungeonStartId;
    public int dungeonEndId;
}
#endregion

#region Dungeon
[Serializable]
public class DungeonData
{
    public int id;
    public int enterRoomId;
    public int enterAdvancedRoomId;
    public int enterCost;
    public string prefab;
    public int nextId;
    public int rewardExp;
    public int rewardGold;

    /// <summary>
    /// With enterRoomId 10 and enterAdvancedRoomId 20, passing true returns 20 and passing false
    /// returns 10.
    /// </summary>
    public int GetEnterRoomId(bool isAdvanced)
    {
        return isAdvanced ? enterAdvancedRoomId : enterRoomId;
    }
}
#endregion

#region Mission
[Serializable]
public class MissionData
{
    public int id;
    public MissionType missionType;
    public CompleteType completeType;
    public int completeValue;
    public int minLevel;
    public int maxLevel;
    public int rewardExp;
    public int supersedeGold;

    /// <summary>
    /// It starts as two default slots, until deserialization or other code assigns the field.
    /// </summary>
    public ItemData[] rewardItems = new ItemData[2];
}
#endregion

#region Stamina
[Serializable]
public class StaminaPriceData
{
    public int staminaPurchaseCount;
    public int staminaCubePrice;
}
#endregion

#region Reborn
[Serializable]
public class RebornData
{
    public int grade;
    public int point;

    public BuyType buyType;
    public int price;

    /// <summary>
    /// It starts as three default slots, with the same rule as the mission rewards.
    /// </summary>
    public ItemData[] rewardItems = new ItemData[3];
}
#endregion
#endregion
