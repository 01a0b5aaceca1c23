/*
 * Holds the AP expansion count and two charge times kept as strings, and copies them to and from a
 * flat JSON object.
 */
using UnityEngine;
using LitJson;

namespace Common
{
	public class RechargeData
	{
		public static RechargeData Instance = null;

		// ap 확장 수
		public int expandCount = 0;
		// max 직전단계에 다음 충전시각
		public string nextChargeTimeString = string.Empty;
		// max충전되는 시각 (마지막 충전시각)
		public string maxChargeTimeString = string.Empty;
	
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
			expandCount = 0;
			nextChargeTimeString = string.Empty;
			maxChargeTimeString = string.Empty;
		}
		
		/// <summary>
		/// A null part or a missing key keeps the current value. The time strings are stored and
		/// returned as they are, without parsing.
		/// </summary>
		public void LoadFromJsonData(JsonData jdata)
		{
			if(jdata != null)
			{
				if(jdata["expandCount"] != null)
				{
					expandCount = (int)jdata["expandCount"];
				}
				if(jdata["nextChargeTimeString"] != null)
				{
					nextChargeTimeString = (string)jdata["nextChargeTimeString"];
				}
				if(jdata["maxChargeTimeString"] != null)
				{
					maxChargeTimeString = (string)jdata["maxChargeTimeString"];
				}
			}
		}

		public JsonData SaveToJsonData()
		{
			// All three keys are always written, so the returned object is never null.
			JsonData jdata = new JsonData();
			jdata["expandCount"] = expandCount;
			jdata["nextChargeTimeString"] = nextChargeTimeString;
			jdata["maxChargeTimeString"] = maxChargeTimeString;
			return jdata;
		}
	}
}
