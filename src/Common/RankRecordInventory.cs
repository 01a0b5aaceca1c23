/*
 * Groups three rank records and passes each one its own key of the account JSON, registering
 * itself as the static Instance between Init and UnInit.
 */
using LitJson;

namespace Common
{
	public class RankRecordInventory
	{
		public static RankRecordInventory Instance = null;

		// 지역 랭킹
		public RankRecordData rankKeyAreaRecord = new RankRecordData();
		// 레벨 랭킹
		public RankRecordData rankKeyLevel = new RankRecordData();
		// 환생 랭킹
		public RankRecordData rankKeyReborn = new RankRecordData();
		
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
			rankKeyAreaRecord.LoadToDefault();
			rankKeyLevel.LoadToDefault();
			rankKeyReborn.LoadToDefault();
		}
		
		public void LoadFromJsonData(JsonData jdata)
		{
			// A null part leaves all three records unchanged; LoadToDefault is what resets them.
			if(jdata != null)
			{
				rankKeyAreaRecord.LoadFromJsonData(jdata["rankKeyAreaRecord"]);
				rankKeyLevel.LoadFromJsonData(jdata["rankKeyLevel"]);
				rankKeyReborn.LoadFromJsonData(jdata["rankKeyReborn"]);
			}
		}
		
		public JsonData SaveToJsonData()
		{
			JsonData jdata = new JsonData();
			// All three keys are always written, so the returned object is never null.
			jdata["rankKeyAreaRecord"] = rankKeyAreaRecord.SaveToJsonData();
			jdata["rankKeyLevel"] = rankKeyLevel.SaveToJsonData();
			jdata["rankKeyReborn"] = rankKeyReborn.SaveToJsonData();
			return jdata;
		}
	}
}
