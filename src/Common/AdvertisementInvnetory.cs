/*
 * Holds the list of advertisement save records and converts it to and from its part of the account
 * JSON, registering itself as the static Instance between Init and UnInit.
 */
using LitJson;
using System.Collections.Generic;
using Util;
using Common;

namespace Common
{
	public class AdvertisementInvnetory
	{
		public static AdvertisementInvnetory Instance = null;
		public List<AdvertisementSaveData> advertisementSaveList = new List<AdvertisementSaveData>();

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
			advertisementSaveList.Clear();
		}

		/// <summary>
		/// The list is cleared before reading, so a null part leaves it empty.
		/// </summary>
		public void LoadFromJsonData(JsonData jdata)
		{
			advertisementSaveList.Clear();
			if(jdata != null)
			{
				JsonData jAdvertisementSaveList = jdata["advertisementSaveList"];
				if(jAdvertisementSaveList != null)
				{
					for(int i = 0; i < jAdvertisementSaveList.Count; ++i)
					{
						AdvertisementSaveData data = new AdvertisementSaveData();
						data.LoadFromJsonData(jAdvertisementSaveList[i]);
						advertisementSaveList.Add(data);
					}
				}
			}
		}

		/// <summary>
		/// An empty list returns null, so the account leaves this key out and a later load gets
		/// null and stays empty.
		/// </summary>
		public JsonData SaveToJsonData()
		{
			if(advertisementSaveList.Count != 0)
			{
				JsonData jdata = new JsonData();
				JsonData jAdvertisementSaveList = new JsonData();
				for(int i = 0; i < advertisementSaveList.Count; ++i)
				{
					jAdvertisementSaveList.Add(advertisementSaveList[i].SaveToJsonData());
				}
				jdata["advertisementSaveList"] = jAdvertisementSaveList;
				return jdata;
			}
			return null;
		}
	}
}
