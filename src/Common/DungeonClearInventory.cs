/*
 * Holds the list of dungeon clear records and converts it to and from its part of the account
 * JSON, registering itself as the static Instance between Init and UnInit.
 */
using LitJson;
using System.Collections.Generic;

namespace Common
{
	public class DungeonClearInventory
	{
		public static DungeonClearInventory Instance = null;
		public List<DungeonClearInfo> dungeonClearList = new List<DungeonClearInfo>();
		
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
			dungeonClearList.Clear();
		}
		
		public void LoadFromJsonData(JsonData jdata)
		{
			// Clearing first means a null part, as passed for a save without this key, leaves the
			// list empty.
			dungeonClearList.Clear();
			if(jdata != null)
			{
				JsonData jDungeonClearList = jdata["dungeonClearList"];
				if(jDungeonClearList != null)
				{
					for(int i = 0; i < jDungeonClearList.Count; ++i)
					{
						DungeonClearInfo data = new DungeonClearInfo();
						data.LoadFromJsonData(jDungeonClearList[i]);
						dungeonClearList.Add(data);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null for an empty list so the key is omitted from the save.
		/// </summary>
		public JsonData SaveToJsonData()
		{
			if(dungeonClearList.Count != 0)
			{
				JsonData jdata = new JsonData();
				JsonData jDungeonClearList = new JsonData();
				for(int i = 0; i < dungeonClearList.Count; ++i)
				{
					jDungeonClearList.Add(dungeonClearList[i].SaveToJsonData());
				}
				jdata["dungeonClearList"] = jDungeonClearList;
				return jdata;
			}
			return null;
		}
	}
}
