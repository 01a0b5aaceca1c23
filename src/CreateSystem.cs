/*
 * Builds item info objects from data records, from existing infos, or from a type, id and count,
 * and draws weighted random rewards from reward tables. Weapons, armor and avatars each take a
 * fresh uid from the shared GameInfo.serialNumberCount counter, so every creation, copies
 * included, advances that counter. The reward helpers also raise mission counters through
 * MissionSystem when a product grants items.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateSystem
{
	public static List<ItemInfo> CreateItemList(List<ItemData> list)
	{
		return CreateItemList(list.ToArray());
	}

	/// <summary>
	/// Entries whose creation returns null, such as an ability id with no data or an unknown type,
	/// are left out of the result.
	/// </summary>
	public static List<ItemInfo> CreateItemList(params ItemData[] datas)
	{
		List<ItemInfo> newList = new List<ItemInfo>();
		
		for (int i = 0; i < datas.Length; i++)
		{
			ItemInfo newItem = CreateItem(datas[i]);
			if (newItem != null)
			{
				newList.Add(newItem);
			}
		}
		
		return newList;
	}
	
	/// <summary>
	/// Rebuilds each info as a new object, and equipment gets a new uid. Unlike the ItemData
	/// overload, this one also adds null results.
	/// </summary>
	public static List<ItemInfo> CreateItemList(List<ItemInfo> list)
	{
		List<ItemInfo> newList = new List<ItemInfo>();
		
		for (int i = 0; i < list.Count; i++)
		{
			ItemInfo newItem = CreateItem(list[i]);
			newList.Add(newItem);
		}
		
		return newList;
	}

	public static List<ItemInfo> CreateItemList<T>(List<T> list) where T : ItemInfo
	{
		List<ItemInfo> newList = new List<ItemInfo>();
		
		for (int i = 0; i < list.Count; i++)
		{
			ItemInfo newItem = CreateItem<T>(list[i]);
			newList.Add(newItem);
		}
		
		return newList;
	}

	public static ItemInfo CreateItem(ItemData data)
	{
		return CreateItem(data.type, data.itemId, data.grade, data.count);
	}

	/// <summary>
	/// The info must be the subclass that matches its item type, because the result of the as-cast
	/// is used directly. Level, grade, enhance and fail count carry over, while the currency type
	/// is worked out again from the id.
	/// </summary>
	public static ItemInfo CreateItem(ItemInfo info)
	{
		ItemInfo newItem = null;
		
		switch (info.GetItemType())
		{
		case ItemType.Weapon:
		{
			WeaponInfo weapon = info as WeaponInfo;
			newItem = CreateWeapon(weapon.id, weapon.level, weapon.grade, weapon.enhance, weapon.enhanceFailCount);
		}
			break;
		case ItemType.Armor:
		{
			ArmorInfo armor = info as ArmorInfo;
			newItem = CreateArmor(armor.id, armor.level, armor.grade, armor.enhance, armor.enhanceFailCount);
		}
			break;
		case ItemType.Avatar:
		{
			AvatarInfo avatar = info as AvatarInfo;
			newItem = CreateAvatar(avatar.id, avatar.level, avatar.grade, avatar.enhance, avatar.enhanceFailCount);
		}
			break;
		case ItemType.Combinable:
		{
			CombinableInfo combinable = info as CombinableInfo;
			newItem = CreateCombinable(combinable.id, combinable.count);
		}
			break;
		case ItemType.Consumable:
		{
			ConsumableInfo consumable = info as ConsumableInfo;
			newItem = CreateConsumable(consumable.id, consumable.count);
		}
			break;
		case ItemType.Currency:
		{
			CurrencyInfo currency = info as CurrencyInfo;
			newItem = CreateCurrency(currency.id, currency.value);
			break;
		}
		case ItemType.Exp:
		{
			ExpInfo exp = info as ExpInfo;
			newItem = CreateExp(exp.value);
			break;
		}
		case ItemType.Ability:
		{
			AbilityInfo	ability = info as AbilityInfo;
			// Ability copies keep their stored type, level and grade instead of looking up ability
			// data.
			newItem	= CreateAbility(ability.id, ability.count, ability.type, ability.level, ability.grade);
			break;
		}
		}
		
		// An item type that is not listed returns null.
		return newItem;
	}
	
	public static T CreateItem<T>(ItemInfo info) where T : ItemInfo 
	{
		return CreateItem(info) as T;
	}
	
	/// <summary>
	/// Equipment starts at level 1 with no enhancement and ignores count. Grade is used only for
	/// equipment, and Exp ignores id and takes count as its value.
	/// </summary>
	public static ItemInfo CreateItem(ItemType type, int id, int grade, int count)
	{	
		switch (type)
		{
		case ItemType.Weapon:	return CreateWeapon (id, 1, grade, 0, 0);
		case ItemType.Armor:	return CreateArmor	(id, 1, grade, 0, 0);
		case ItemType.Avatar:	return CreateAvatar	(id, 1, grade, 0, 0);
		case ItemType.Combinable:
		{
			return CreateCombinable(id, count);
		}
		case ItemType.Consumable:
		{
			return CreateConsumable(id, count);
		}
		case ItemType.Currency:
		{
			return CreateCurrency(id, count);
		}
		case ItemType.Exp:
		{
			return CreateExp(count);
		}
		case ItemType.Ability:
		{
			return CreateAbility(id, count);
		}
		}
		
		return null;
	}
	
	public static WeaponInfo CreateWeapon(int id)
	{
		return CreateWeapon(id, 1, 1, 0, 0);
	}

	/// <summary>
	/// Level and grade below 1 become 1, and a negative enhance becomes positive: level 0, grade 3
	/// and enhance -2 give 1, 3 and 2.
	/// </summary>
	public static WeaponInfo CreateWeapon(int id, int level, int grade, int enhance, ushort enhanceFailCount)
	{
		WeaponInfo info = new WeaponInfo();

		// Post-increment: this item gets the current counter value, and the next creation gets one
		// more.
		info.uid = GameInfo.serialNumberCount++;
		info.id = id;
		info.type = Utility.GetWeaponType(id);
		info.level = level > 0 ? level : 1;
		info.grade = grade > 0 ? grade : 1;
		info.enhance = Mathf.Abs(enhance);
		info.enhanceFailCount = enhanceFailCount;

		return info;
	}

	public static ArmorInfo CreateArmor(int id)
	{
		return CreateArmor(id, 1, 1, 0, 0);
	}

	public static ArmorInfo CreateArmor(int id, int level, int grade, int enhance, ushort enhanceFailCount)
	{
		ArmorInfo info = new ArmorInfo();

		info.uid = GameInfo.serialNumberCount++;
		info.id = id;
		info.type = Utility.GetArmorType(id);
		info.level = level > 0 ? level : 1;
		info.grade = grade > 0 ? grade : 1;
		info.enhance = Mathf.Abs(enhance);
		info.enhanceFailCount = enhanceFailCount;

		return info;
	}
	
	public static AvatarInfo CreateAvatar(int id)
	{
		return CreateAvatar(id, 1, 1, 0, 0);
	}

	/// <summary>
	/// Unlike weapons and armor, avatars get no type lookup from the id.
	/// </summary>
	public static AvatarInfo CreateAvatar(int id, int level, int grade, int enhance, ushort enhanceFailCount)
	{
		AvatarInfo info = new AvatarInfo();

		info.uid = GameInfo.serialNumberCount++;
		info.id = id;
		info.level = level > 0 ? level : 1;
		info.grade = grade > 0 ? grade : 1;
		info.enhance = Mathf.Abs(enhance);
		info.enhanceFailCount = enhanceFailCount;

		return info;
	}
	
	public static CombinableInfo CreateCombinable(int id, int count)
	{
		CombinableInfo info = new CombinableInfo();

		info.id = id;
		info.count = count;
		
		return info;
	}
	
	public static ConsumableInfo CreateConsumable(int id, int count)
	{
		ConsumableInfo info = new ConsumableInfo();

		info.id = id;
		info.count = count;
		
		return info;
	}

	/// <summary>
	/// count is stored as the currency's value, and the currency type comes from the id.
	/// </summary>
	public static CurrencyInfo CreateCurrency(int id, int count)
	{
		CurrencyInfo info = new CurrencyInfo();

		info.id = id;
		info.type = Utility.GetCurrencyType(id);
		info.value = count;
		
		return info;
	}

	/// <summary>
	/// Looks up the ability's type by id. An unknown id gives null; a known one gives level 1 and
	/// grade 1.
	/// </summary>
	public static AbilityInfo CreateAbility(int id, int count)
	{
        AbilityData data = GameData.instance.GetAbilityData(id);
		
		if (data != null)
		{
			return CreateAbility(id, count, data.abilityType, 1, 1);
		}
		
		return null;
	}

	public static AbilityInfo CreateAbility(int id, int count, AbilityType type, int level, int grade)
	{
		AbilityInfo info = new AbilityInfo();

		info.id = id;
		info.count = count;
		info.type = type;
		info.level = level;
		info.grade = grade;
		
		return info;
	}

	public static List<ItemInfo> GetDungeonRewardList(int dungeonId)
	{
		// A dungeon that GameData does not know returns null, not an empty list. The dungeon's id
		// is used as the reward list id.
		DungeonData data = GameData.instance.GetDungeonData(dungeonId);

		if (data == null)
		{
			return null;
		}
		
		return GetRandomItemList(data.id);
	}

	public static List<ItemInfo> GetProductRewardItemList(ProductData data)
	{
		if (data == null)
		{
			return null;
		}
		
		// If the draw gives anything, a sortNo of 3 forms the key Slot03Count, which is counted
		// only if CompleteType has a member of that name.
		List<ItemInfo> newList = GetRandomItemList(data.rewardID);

		if (newList.Count > 0)
		{
			string key = string.Format("Slot{0:D2}Count", data.sortNo);
			
			if (System.Enum.IsDefined(typeof(CompleteType), key))
			{
				Singleton<MissionSystem>.Instance.IncreaseValue((CompleteType)System.Enum.Parse(typeof(CompleteType), key), 1);
			}
		}
		
		// The product's fixed item is added after the random rewards. Gold and stamina currency
		// raise their buy counters, and cube counts nothing.
		if (data.item != null && data.item.type != ItemType.None)
		{
			ItemInfo info = CreateItem(data.item);
			
			if (info != null)
			{
				newList.Add(info);
				
				ItemType itemType = info.GetItemType();
				
				if (itemType == ItemType.Currency)
				{
					CurrencyType currencyType = Utility.GetCurrencyType(info.GetItemId());
					
					switch (currencyType)
					{
						case CurrencyType.Cube:
						{
							break;
						}
						
						case CurrencyType.Gold:
						{
							Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.GoldBuyCount, 1);
							break;
						}

						case CurrencyType.Stamina:
						{
							Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.StaminaBuyCount, 1);
							break;
						}
					}
				}
			}
		}
		
		return newList;
	}

	/// <summary>
	/// Draws one item per slot of a reward table, weighted by ratio and in slot order; returns an
	/// empty list when the table is missing.
	/// </summary>
	public static List<ItemInfo> GetRandomItemList(int rewardListId)
	{
		List<ItemInfo> newList = new List<ItemInfo>();
		List<RewardData> list = GameData.instance.GetRewardDataList(rewardListId);
		
		if (list != null)
		{
			// Sorts the list from GameData in place, which groups each slot's entries so the outer
			// loop can skip repeats.
			list.Sort(delegate(RewardData a, RewardData b) { return (a.slot).CompareTo(b.slot); });

			for (int i = 0, curSlot = 0; i < list.Count; i++)
			{
				RewardData rewardData = list[i];
				
				// Later entries of a slot already drawn are skipped. curSlot starts at 0, so slot
				// 0 entries get no draw when they come first in the sorted list.
				if (curSlot == rewardData.slot)
				{
					continue;
				}

				curSlot = rewardData.slot;

				// Sums the weights of every entry in this slot to give the range of the draw.
				int totalRatio = 0;

				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].slot == curSlot)
					{
						totalRatio += list[j].ratio;
					}
				}

				int ratio = 0;
				// Range is 0 to totalRatio, exclusive. For weights 3 and 1, picks 0–2 choose the
				// first (3 of 4), and 3 chooses the second.
				int pickRatio = Random.Range(0, totalRatio);

				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].slot == curSlot)
					{
						ratio += list[j].ratio;

						// An entry of weight 0 is never picked, so a slot whose weights are all 0
						// gives nothing.
						if (pickRatio < ratio)
						{
							// A reward whose item can't be created still ends the slot and adds
							// nothing.
							ItemInfo newItem = CreateItem(list[j].item);

							if (newItem != null)
							{
								newList.Add(newItem);
							}

							break;
						}
					}
				}
			}
		}
		
		return newList;
	}

	/// <summary>
	/// Exp carries only a value, with no id or uid.
	/// </summary>
	public static ExpInfo CreateExp(int value)
	{
		ExpInfo info = new ExpInfo();

		info.value = value;
		
		return info;
	}
}
