/*
 * Holds the whole player save as one object and converts it to and from a single JSON text through
 * LitJson. Init registers each sub-object as the static Instance of its class, and UnInit clears
 * them in reverse order. LoadToDefault resets every field. LoadFromJsonText applies a save only
 * when it is not older than the current lastSaveTime, then hands each sub-object its own part of
 * the JSON. SaveToJsonText stamps the current time and collects each part, leaving out any part
 * that returns null. ResetInfo unregisters the sub-objects and then calls GameInfo.ResetInfo.
 */
using UnityEngine;
using LitJson;
using Util;

namespace Common
{
	public class AccountData : MonoSingleton<AccountData>
	{
		// 튜토리얼 완료 여부
		public bool tutorialClear = false;
		// userID
		public int userID = 0;
		// userName
		public string userName = string.Empty;
		// rebornCount
		public int rebornCount = 0;
		// level
		public int level = 0;
		// exp
		public int exp = 0;
		// currency
		public Currency currency = new Currency();
		// 충전 데이터
		public RechargeData rechargeData = new RechargeData();
		// 장착 슬롯 데이터
		public EquipSlots equipSlot = new EquipSlots();
		// 아이템 인벤토리
		public ItemInventory itemInventory = new ItemInventory();
		// 랭크 레코드 인벤토리
		public RankRecordInventory rankRecordInventory = new RankRecordInventory();
		// 미션 인벤토리
		public MissionInventory missionInventory = new MissionInventory();
		// 던전 클리어 인벤토리
		public DungeonClearInventory dungeonClearInventory = new DungeonClearInventory();
		// 광고 인벤토리
		public AdvertisementInvnetory advertisementInvnetory = new AdvertisementInvnetory();
		// 일련번호 카운트
		public int serialNumberCount = 0;
		// 결제 카운트
		public int billingCount = 0;
		// 마지막 저장 시간
		public System.DateTime lastSaveTime = System.DateTime.MinValue;

		/// <summary>
		/// After this call the static Instance of each sub-object class points at this account's
		/// objects, so code that reads them should run only between Init and UnInit.
		/// </summary>
		public void Init()
		{
			currency.Init();
			rechargeData.Init();
			equipSlot.Init();

			itemInventory.Init();
			rankRecordInventory.Init();
			missionInventory.Init();
			dungeonClearInventory.Init();

			advertisementInvnetory.Init();
		}

		public void UnInit()
		{
			advertisementInvnetory.UnInit();
			dungeonClearInventory.UnInit();
			missionInventory.UnInit();
			rankRecordInventory.UnInit();
			itemInventory.UnInit();
			equipSlot.UnInit();
			rechargeData.UnInit();
			currency.UnInit();
		}

		/// <summary>
		/// Resets values but leaves the static Instance registrations as they are.
		/// </summary>
		public void LoadToDefault()
		{
			tutorialClear = false;
			userID = 0;
			userName = string.Empty;
			rebornCount = 0;
			level = 0;
			exp = 0;

			serialNumberCount = 0;
			billingCount = 0;
			lastSaveTime = System.DateTime.MinValue;

			currency.LoadToDefault();
			rechargeData.LoadToDefault();
			equipSlot.LoadToDefault();
			itemInventory.LoadToDefault();
			rankRecordInventory.LoadToDefault();
			missionInventory.LoadToDefault();
			dungeonClearInventory.LoadToDefault();
			advertisementInvnetory.LoadToDefault();
		}

		public void LoadFromJsonText(string json_text)
		{
			// When the parsed result is null, nothing is changed.
			JsonData jdata = JsonMapper.ToObject(json_text);
			if(jdata != null)
			{
                System.DateTime time = System.DateTime.MinValue;
                if (jdata["lastSaveTime"] != null)
                {
                    // Parse uses the current culture, which reads the round-trip form (to the
                    // tick) written on save under any culture, and a time saved earlier in the
                    // device's culture.
                    time = System.DateTime.Parse((string)jdata["lastSaveTime"]);
                }

                // Only a save at least as recent as the one already loaded is applied. With
                // lastSaveTime at 10:00, a text stamped 09:00 is ignored as a whole. A text
                // without lastSaveTime counts as MinValue and is applied only when the current
                // value is also MinValue, as after LoadToDefault.
                if (lastSaveTime <= time)
                {
                    lastSaveTime = time;
                    // Scalar fields whose key is null keep their current values rather than being
                    // reset.
                    if (jdata["tutorialClear"] != null)
                    {
                        tutorialClear = (bool)jdata["tutorialClear"];
                    }
                    if (jdata["userID"] != null)
                    {
                        userID = (int)jdata["userID"];
                    }
                    if (jdata["userName"] != null)
                    {
                        userName = (string)jdata["userName"];
                    }
                    if (jdata["rebornCount"] != null)
                    {
                        rebornCount = (int)jdata["rebornCount"];
                    }
                    if (jdata["level"] != null)
                    {
                        level = (int)jdata["level"];
                    }
                    if (jdata["exp"] != null)
                    {
                        exp = (int)jdata["exp"];
                    }

                    if (jdata["serialNumberCount"] != null)
                    {
                        serialNumberCount = (int)jdata["serialNumberCount"];
                    }
                    if (jdata["billingCount"] != null)
                    {
                        billingCount = (int)jdata["billingCount"];
                    }

                    // Each sub-object gets its own part, which may be null when the save left it
                    // out. The list-holding sub-objects clear their lists before reading.
                    currency.LoadFromJsonData(jdata["currency"]);
                    rechargeData.LoadFromJsonData(jdata["rechargeData"]);
                    equipSlot.LoadFromJsonData(jdata["equipSlot"]);
                    itemInventory.LoadFromJsonData(jdata["itemInventory"]);
                    rankRecordInventory.LoadFromJsonData(jdata["rankRecordInventory"]);
                    missionInventory.LoadFromJsonData(jdata["missionInventory"]);
                    // These two keys are checked with ContainsKey, so a save without them passes
                    // null, which leaves both lists empty.
                    dungeonClearInventory.LoadFromJsonData(jdata.ContainsKey("dungeonClearInventory") ? jdata["dungeonClearInventory"] : null);
                    advertisementInvnetory.LoadFromJsonData(jdata.ContainsKey("advertisementInvnetory") ? jdata["advertisementInvnetory"] : null);
                }
			}
		}

		public string SaveToJsonText()
		{
			// The stamp is taken before serializing so the written lastSaveTime equals the
			// in-memory value that later loads compare against.
			lastSaveTime = UnbiasedTime.Instance.Now();

			JsonData jdata = new JsonData();

			jdata["tutorialClear"] = tutorialClear;
			jdata["userID"] = userID;
			jdata["userName"] = userName;
			jdata["rebornCount"] = rebornCount;
			jdata["level"] = level;
			jdata["exp"] = exp;
			jdata["serialNumberCount"] = serialNumberCount;
			jdata["billingCount"] = billingCount;
			jdata["lastSaveTime"] = lastSaveTime.ToString("o");

			// Parts that return null, such as an empty inventory, are left out of the JSON instead
			// of being written as null.
			JsonData jCurrency = currency.SaveToJsonData();
			if(jCurrency != null)
			{
				jdata["currency"] = jCurrency;
			}

			JsonData jRechargeData = rechargeData.SaveToJsonData();
			if(jRechargeData != null)
			{
				jdata["rechargeData"] = jRechargeData;
			}

			JsonData jEquipSlot = equipSlot.SaveToJsonData();
			if(jEquipSlot != null)
			{
				jdata["equipSlot"] = jEquipSlot;
			}

			JsonData jItemInventory = itemInventory.SaveToJsonData();
			if(jItemInventory != null)
			{
				jdata["itemInventory"] = jItemInventory;
			}

			JsonData jRankRecordInventory = rankRecordInventory.SaveToJsonData();
			if(jRankRecordInventory != null)
			{
				jdata["rankRecordInventory"] = jRankRecordInventory;
			}

			JsonData jMissionInventory = missionInventory.SaveToJsonData();
			if(jMissionInventory != null)
			{
				jdata["missionInventory"] = jMissionInventory;
			}

			JsonData jDungeonClearInventory = dungeonClearInventory.SaveToJsonData();
			if(jDungeonClearInventory != null)
			{
				jdata["dungeonClearInventory"] = jDungeonClearInventory;
			}

			JsonData jAdvertisementInvnetory = advertisementInvnetory.SaveToJsonData();
			if(jAdvertisementInvnetory != null)
			{
				jdata["advertisementInvnetory"] = jAdvertisementInvnetory;
			}

			return jdata.ToJson();
		}

		public override void ResetInfo ()
		{
			// Unregistering first means the static Instance fields are already null while
			// GameInfo.ResetInfo runs.
			UnInit();
			GameInfo.ResetInfo();
		}
	}
}
