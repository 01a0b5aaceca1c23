/*
 * Holds four currency counters and copies them to and from a flat JSON object, registering itself
 * as the static Instance between Init and UnInit.
 */
using UnityEngine;
using LitJson;

namespace Common
{
	public class Currency
	{
		public static Currency Instance = null;

		public int coin = 0;
		public int cash = 0;
		public int point = 0;
		public int ap = 0;
	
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
			coin = 0;
			cash = 0;
			point = 0;
			ap = 0;
		}

		/// <summary>
		/// A null part or a missing key keeps the current value, so loading does not reset the
		/// counters; LoadToDefault does that.
		/// </summary>
		public void LoadFromJsonData(JsonData jdata)
		{
			if(jdata != null)
			{
				if(jdata["coin"] != null)
				{
					coin = (int)jdata["coin"];
				}
				if(jdata["cash"] != null)
				{
					cash = (int)jdata["cash"];
				}
				if(jdata["point"] != null)
				{
					point = (int)jdata["point"];
				}
				if(jdata["ap"] != null)
				{
					ap = (int)jdata["ap"];
				}
			}
		}

		public JsonData SaveToJsonData()
		{
			JsonData jdata = new JsonData();
			jdata["coin"] = coin;
			jdata["cash"] = cash;
			jdata["point"] = point;
			jdata["ap"] = ap;
			return jdata;
		}
	}
}
