/*
 * Keeps one upgrade status per ability definition in a static list and works out, from the
 * player's owned abilities, gold and item counts, whether each ability can gain a level or a
 * grade. Initialize builds the list from GameData and then calls UpdateAll. UpdateAll has to run
 * again after currencies or items change for the flags to stay current. isUpgradeable then reports
 * whether any entry can be upgraded, and FindUpgradeStatus looks up an entry by ability id.
 */
using UnityEngine;
using System.Collections.Generic;
using Security;
using Common;

public class AbilityTable
{
	/// <summary>
	/// Flags for one ability. All of them start false, and only UpdateAll rewrites them.
	/// </summary>
	public class AbilityUpgradeStatus
	{
		public AbilityData data = null;
		public bool isExist = false;
		public bool isAbundanceGold = false;
		public bool isAbundanceCombinableItem = false;
		public bool isAbundanceAbilityItem = false;
		public bool isUpgradeableLevel = false;
		public bool isUpgradeableGrade = false;
		public bool isUpgradeLevel
		{
			get
			{
				return isAbundanceGold &&
					   isAbundanceCombinableItem &&
					   isUpgradeableLevel;
			}
		}

		public bool isUpgradeGrade
		{
			get
			{
				return isAbundanceAbilityItem &&
					   isUpgradeableGrade;
			}
		}
	}


	/// <summary>
	/// Initialize appends without clearing, so Clear must come first on a second call or every
	/// ability gets two entries.
	/// </summary>
	public static List<AbilityUpgradeStatus> list = new List<AbilityUpgradeStatus>();

	public static bool isUpgradeable
	{
		get
		{
			if(list != null)
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i].isUpgradeLevel || list[i].isUpgradeGrade)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	public static void Initialize()
	{
		List<AbilityData> list = GameData.instance.GetAbilityDataList();
		for(int i = 0; i < list.Count; ++i)
		{
			AbilityUpgradeStatus status = new AbilityUpgradeStatus();
			status.data = list[i];
			AbilityTable.list.Add(status);
		}
		UpdateAll();
	}

	public static void Clear()
	{
		list.Clear();
	}

	public static void UpdateAll()
	{
		for(int i = 0; i < list.Count; ++i)
		{
			list[i].isAbundanceAbilityItem = false;
			list[i].isAbundanceCombinableItem = false;
			list[i].isAbundanceGold = false;
			list[i].isExist = false;
			list[i].isUpgradeableLevel = false;
			list[i].isUpgradeableGrade = false;
			// The flags are reset before this lookup, so an ability the player does not own keeps
			// every flag false, including isExist.
			AbilityInfo info = GameInfo.GetAbilityInfo(list[i].data.id);
			if(info != null)
			{
				AbilityData dat = list[i].data;
				list[i].isUpgradeableLevel = info.level < GlobalValues.maxAbilityValueLevel;
				list[i].isUpgradeableGrade = info.grade < GlobalValues.maxAbilityValueGrade;
				list[i].isAbundanceGold = GameInfo.GetCurrencyCount(CurrencyType.Gold) >= GetPrice(dat.id, info.level);
				list[i].isAbundanceCombinableItem = GameInfo.GetCombinableCount(dat.combinableId) >= dat.combinableCount;
				list[i].isAbundanceAbilityItem = GameInfo.GetAbilityCount(dat.id) >= GetAbilityPrice(dat.id, info.grade);
				list[i].isExist = true;
			}
		}
	}

	public static AbilityUpgradeStatus FindUpgradeStatus(int id)
	{
		return list.Find(delegate(AbilityUpgradeStatus s)
		{
			return (s.data != null && s.data.id == id);
		});
	}

	public static int GetPrice(int id, int level)
	{
		AbilityData data = GameData.instance.GetAbilityData(id);
		if(data != null)
		{
			// For example, basePrice 100, upgradePrice 20 and level 3 give 160. An unknown id
			// gives 0.
			return data.basePrice + (data.upgradePrice * level);
		}
		return 0;
	}

	public static int GetAbilityPrice(int id, int grade)
	{
		AbilityData data = GameData.instance.GetAbilityData(id);
		if(data != null)
		{
			return data.gradeValue + (data.gradeUpValue * grade);
		}
		return 0;
	}
}
