/*
 * Holds the mission and achievement lists plus a lastUpdateTime string, and converts them to and
 * from their part of the account JSON. The static Instance points at this object between Init and
 * UnInit.
 */
using LitJson;
using System.Collections.Generic;

namespace Common
{
	public class MissionInventory
	{
		public static MissionInventory Instance = null;
		
		/// <summary>
		/// Stored as text; this class never parses it.
		/// </summary>
		public string lastUpdateTime = string. Empty;
		public List<MissionInfo> missionList = new List<MissionInfo>();
		public List<AchievementInfo> achievementList = new List<AchievementInfo>();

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
			lastUpdateTime = string. Empty;
			missionList.Clear();
			achievementList.Clear();
		}

		public void LoadFromJsonData(JsonData jdata)
		{
			// Both lists are cleared, but lastUpdateTime keeps its current value when the part or
			// its key is null.
			missionList.Clear();
			achievementList.Clear();
			if(jdata != null)
			{
				if(jdata["lastUpdateTime"] != null)
				{
					lastUpdateTime = (string)jdata["lastUpdateTime"];
				}

				// ContainsKey makes an absent list key null, which leaves that list empty.
				JsonData jmissionList = jdata.ContainsKey("missionList") ? jdata["missionList"] : null;
				if(jmissionList != null)
				{
					for(int i = 0; i < jmissionList.Count; ++i)
					{
						MissionInfo data = new MissionInfo();
						data.LoadFromJsonData(jmissionList[i]);
						missionList.Add(data);
					}
				}

				JsonData jachievementList = jdata.ContainsKey("achievementList") ? jdata["achievementList"] : null;
				if(jachievementList != null)
				{
					for(int i = 0; i < jachievementList.Count; ++i)
					{
						AchievementInfo data = new AchievementInfo();
						data.LoadFromJsonData(jachievementList[i]);
						achievementList.Add(data);
					}
				}
			}
		}

		public JsonData SaveToJsonData()
		{
			JsonData jdata = new JsonData();

			// lastUpdateTime is always written, even when empty, while each list is written only
			// when it has entries, so the returned object is never null.
			jdata["lastUpdateTime"] = lastUpdateTime;

			if (missionList.Count != 0)
			{
				JsonData jmissionList = new JsonData();
				for(int i = 0; i < missionList.Count; ++i)
				{
					jmissionList.Add(missionList[i].SaveToJsonData());
				}
				jdata["missionList"] = jmissionList;
			}

			if (achievementList.Count != 0)
			{
				JsonData jachievementList = new JsonData();
				for(int i = 0; i < achievementList.Count; ++i)
				{
					jachievementList.Add(achievementList[i].SaveToJsonData());
				}
				jdata["achievementList"] = jachievementList;
			}
			return jdata;
		}
	}
}
