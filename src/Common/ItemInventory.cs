/*
 * Holds the player's owned weapons, armor, avatars, combinable items, consumables and abilities as
 * six lists and converts them to and from the itemInventory part of the account JSON. Each load
 * clears all six lists and rebuilds them entry by entry through each info type's own
 * LoadFromJsonData. Each save writes only the non-empty lists. The static Instance points at this
 * object between Init and UnInit.
 */
using LitJson;
using System.Collections.Generic;

namespace Common
{
	public class ItemInventory
	{
		public static ItemInventory Instance = null;

		/// <summary>
		/// The lists keep the order in which entries were loaded or added; nothing here sorts or
		/// deduplicates them.
		/// </summary>
		public List<WeaponInfo> weaponList = new List<WeaponInfo>();
		public List<ArmorInfo> armorList = new List<ArmorInfo>();
		public List<AvatarInfo> avatarList = new List<AvatarInfo>();
		public List<CombinableInfo> combinableList = new List<CombinableInfo>();
		public List<ConsumableInfo> consumableList = new List<ConsumableInfo>();
		public List<AbilityInfo> abilityList = new List<AbilityInfo>();

		public void Init()
		{
			Instance = this;
		}

		public void UnInit()
		{
			Instance = null;
		}

		public void LoadToDefault()
		{
			weaponList.Clear();
			armorList.Clear();
			avatarList.Clear();
			combinableList.Clear();
			consumableList.Clear();
			abilityList.Clear();
		}

		public void LoadFromJsonData(JsonData jdata)
		{
			// All six lists are cleared before reading, so a null part or a missing key leaves
			// that list empty rather than keeping old entries.
			weaponList.Clear();
			armorList.Clear();
			avatarList.Clear();
			combinableList.Clear();
			consumableList.Clear();
			abilityList.Clear();
			if(jdata != null)
			{
				// ContainsKey turns an absent key into null, which skips that list.
				JsonData jWeaponList = jdata.ContainsKey("weaponList") ? jdata["weaponList"] : null;
				if(jWeaponList != null)
				{
					for(int i = 0; i < jWeaponList.Count; ++i)
					{
						WeaponInfo data = new WeaponInfo();
						// Each element is read by its info type's own loader, and the order of
						// entries in the JSON array is kept in the list.
						data.LoadFromJsonData(jWeaponList[i]);
						weaponList.Add(data);
					}
				}
				JsonData jArmorList = jdata.ContainsKey("armorList") ? jdata["armorList"] : null;
				if(jArmorList != null)
				{
					for(int i = 0; i < jArmorList.Count; ++i)
					{
						ArmorInfo data = new ArmorInfo();
						data.LoadFromJsonData(jArmorList[i]);
						armorList.Add(data);
					}
				}
				JsonData jAvatarList = jdata.ContainsKey("avatarList") ? jdata["avatarList"] : null;
				if(jAvatarList != null)
				{
					for(int i = 0; i < jAvatarList.Count; ++i)
					{
						AvatarInfo data = new AvatarInfo();
						data.LoadFromJsonData(jAvatarList[i]);
						avatarList.Add(data);
					}
				}
				JsonData jCombinableList = jdata.ContainsKey("combinableList") ? jdata["combinableList"] : null;
				if(jCombinableList != null)
				{
					for(int i = 0; i < jCombinableList.Count; ++i)
					{
						CombinableInfo data = new CombinableInfo();
						data.LoadFromJsonData(jCombinableList[i]);
						combinableList.Add(data);
					}
				}
				JsonData jConsumableList = jdata.ContainsKey("consumableList") ? jdata["consumableList"] : null;
				if(jConsumableList != null)
				{
					for(int i = 0; i < jConsumableList.Count; ++i)
					{
						ConsumableInfo data = new ConsumableInfo();
						data.LoadFromJsonData(jConsumableList[i]);
						consumableList.Add(data);
					}
				}
				JsonData jAbilityList = jdata.ContainsKey("abilityList") ? jdata["abilityList"] : null;
				if(jAbilityList != null)
				{
					for(int i = 0; i < jAbilityList.Count; ++i)
					{
						AbilityInfo data = new AbilityInfo();
						data.LoadFromJsonData(jAbilityList[i]);
						abilityList.Add(data);
					}
				}
			}
		}

		public JsonData SaveToJsonData()
		{
			// validate_code counts the lists written. With only weapons and abilities non-empty it
			// ends at 2, and the object holds just those two keys.
			int validate_code = 0;
			JsonData jdata = new JsonData();
			// Empty lists get no key, which the ContainsKey checks on load turn back into empty
			// lists.
			if(weaponList.Count != 0)
			{
				JsonData jWeaponList = new JsonData();
				for(int i = 0; i < weaponList.Count; ++i)
				{
					jWeaponList.Add(weaponList[i].SaveToJsonData());
				}
				jdata["weaponList"] = jWeaponList;
				++validate_code;
			}
			if(armorList.Count != 0)
			{
				JsonData jArmorList = new JsonData();
				for(int i = 0; i < armorList.Count; ++i)
				{
					jArmorList.Add(armorList[i].SaveToJsonData());
				}
				jdata["armorList"] = jArmorList;
				++validate_code;
			}
			if(avatarList.Count != 0)
			{
				JsonData jAvatarList = new JsonData();
				for(int i = 0; i < avatarList.Count; ++i)
				{
					jAvatarList.Add(avatarList[i].SaveToJsonData());
				}
				jdata["avatarList"] = jAvatarList;
				++validate_code;
			}
			if(combinableList.Count != 0)
			{
				JsonData jCombinableList = new JsonData();
				for(int i = 0; i < combinableList.Count; ++i)
				{
					jCombinableList.Add(combinableList[i].SaveToJsonData());
				}
				jdata["combinableList"] = jCombinableList;
				++validate_code;
			}
			if(consumableList.Count != 0)
			{
				JsonData jConsumableList = new JsonData();
				for(int i = 0; i < consumableList.Count; ++i)
				{
					jConsumableList.Add(consumableList[i].SaveToJsonData());
				}
				jdata["consumableList"] = jConsumableList;
				++validate_code;
			}
			if(abilityList.Count != 0)
			{
				JsonData jAbilityList = new JsonData();
				for(int i = 0; i < abilityList.Count; ++i)
				{
					jAbilityList.Add(abilityList[i].SaveToJsonData());
				}
				jdata["abilityList"] = jAbilityList;
				++validate_code;
			}
			// With all six lists empty the count stays 0 and null is returned, so AccountData
			// leaves itemInventory out of the save.
			if(0 < validate_code)
			{
				return jdata;
			}
			return null;
		}
	}
}
