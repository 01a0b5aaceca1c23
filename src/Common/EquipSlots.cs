/*
 * Holds the equipped weapon and avatar ids and the list of equipped armor ids, and converts them
 * to and from their part of the account JSON.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class EquipSlots
	{
		public static EquipSlots Instance = null;

		public int equipWeaponUID = 0;
		public int equipAvatarUID = 0;
		public List<int> equipArmorUIDList = new List<int>();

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
			equipWeaponUID = 0;
			equipAvatarUID = 0;
			equipArmorUIDList.Clear();
		}

		public void LoadFromJsonData(JsonData jdata)
		{
			// Only the armor list is cleared here. The weapon and avatar ids keep their current
			// values when the part or their key is null.
			equipArmorUIDList.Clear();
			if(jdata != null)
			{
				if(jdata["equipWeaponUID"] != null)
				{
					equipWeaponUID = (int)jdata["equipWeaponUID"];
				}
				if(jdata["equipAvatarUID"] != null)
				{
					equipAvatarUID = (int)jdata["equipAvatarUID"];
				}

				JsonData jEquipmentList = jdata["equipArmorUIDList"];
				if(jEquipmentList != null)
				{
					for(int i = 0; i < jEquipmentList.Count; ++i)
					{
						equipArmorUIDList.Add((int)jEquipmentList[i]);
					}
				}
			}
		}

		public JsonData SaveToJsonData()
		{
			JsonData jdata = new JsonData();
			jdata["equipWeaponUID"] = equipWeaponUID;
			jdata["equipAvatarUID"] = equipAvatarUID;
			// The armor list key is written only when the list has entries. A null list on load
			// leaves it empty.
			if(equipArmorUIDList.Count != 0)
			{
				JsonData jEquipmentList = new JsonData();
				for(int i = 0; i < equipArmorUIDList.Count; ++i)
				{
					jEquipmentList.Add(equipArmorUIDList[i]);
				}
				jdata["equipArmorUIDList"] = jEquipmentList;
			}
			return jdata;
		}
	}
}
