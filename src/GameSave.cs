using UnityEngine;
using System.IO;
using LitJson;
using Common;
using Util;

/// <summary>
/// Keeps the player's progress in GameSave.json in Application.persistentDataPath: the account
/// (AccountData's JSON, the same text the server stores), the guest and Google IDs and the purchase
/// receipts not yet rewarded, which AccountData does not hold. Once signed in to the server a save
/// also uploads the account.
/// </summary>
public static class GameSave
{
	private const string fileName = "GameSave.json";

	private static string filePath { get { return Path.Combine(Application.persistentDataPath, fileName); } }

	private static System.DateTime lastSaveTime = System.DateTime.MinValue;
	private static SaveOnExit saveOnExit;

	/// <summary>
	/// The account is applied through AccountData.LoadFromJsonText, so it is taken only if it is not
	/// older than the one in memory. Receipts are taken only while none are held, because the ones
	/// in memory are the newer copy.
	/// </summary>
	public static void Load()
	{
		if (saveOnExit == null)
		{
			GameObject keeper = new GameObject("GameSave");
			Object.DontDestroyOnLoad(keeper);
			saveOnExit = keeper.AddComponent<SaveOnExit>();
		}

		if (!File.Exists(filePath))
		{
			return;
		}

		JsonData jdata = JsonMapper.ToObject(File.ReadAllText(filePath));

		GameInfo.guestID = (string)jdata["guestID"];
		GameInfo.googlePlusID = (string)jdata["googlePlusID"];

		MonoSingleton<AccountData>.Instance.LoadFromJsonText((string)jdata["account"]);

		IAPReceiptManager receiptManager = MonoSingleton<IAPReceiptManager>.Instance;
		if (jdata.ContainsKey("receipts") && receiptManager.GetCountOfReceiptData() == 0)
		{
			receiptManager.LoadFromJsonData(jdata["receipts"]);
		}
	}

	/// <summary>
	/// localOnly skips the upload: the fatal server errors save this way before returning to CI,
	/// where an upload would fail again.
	/// </summary>
	public static void Save(bool localOnly = false)
	{
		// Before a character exists (or after a restart has cleared GameInfo) there is no progress
		// to keep, and the account in memory is the one already saved.
		if (GameInfo.equipWeapon == null)
		{
			return;
		}

		GameInfo.SaveToAccountData();

		string account = MonoSingleton<AccountData>.Instance.SaveToJsonText();

		JsonData jdata = new JsonData();
		jdata["guestID"] = GameInfo.guestID;
		jdata["googlePlusID"] = GameInfo.googlePlusID;
		jdata["account"] = account;

		JsonData receipts = MonoSingleton<IAPReceiptManager>.Instance.SaveToJsonData();
		if (receipts != null)
		{
			jdata["receipts"] = receipts;
		}

		File.WriteAllText(filePath, jdata.ToJson());
		lastSaveTime = System.DateTime.UtcNow;

		// userID is set once the server has signed the player in.
		if (!localOnly && GameInfo.userID != 0)
		{
			MonoSingleton<RequestQueue>.Instance.SaveUserData(account, null);
		}
	}

	/// <summary>
	/// Saves when the game is sent to the background (at most once per pauseSaveIntervalTime) and,
	/// on the device only, when it quits, so progress made since the last explicit save is kept.
	/// </summary>
	private class SaveOnExit : MonoBehaviour
	{
		void OnApplicationPause(bool pause)
		{
			if (pause && (System.DateTime.UtcNow - lastSaveTime).TotalSeconds >= GlobalValues.pauseSaveIntervalTime)
			{
				Save();
			}
		}

		void OnApplicationQuit()
		{
			Save(true);
		}
	}
}
