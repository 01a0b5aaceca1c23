/*
 * Each test creates a new guest character at the checkpoint and drives settings, account linking,
 * saving, logging and scene loading through UI messages, engine-loop calls and the server store.
 * Settings and progress are checked after Play.Restart or a fresh Play.Start, so they must come
 * back from the device save or from the server's copy. Some tests change process-wide values: an
 * environment variable, server settings and the current culture. The culture and the server
 * settings are put back in finally blocks. ServerAccount reads what was actually uploaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Settings, Google link, save and load, back key, server state, logs and town, on a new guest who has created a
// character and left the tutorial for the checkpoint.
public class SettingsTests
{
	static void Key(KeyCode key)
	{
		EngineLoop.PressKey(key);
		// Waits one frame so the game's update loop sees the key press before the caller checks
		// the screen.
		Play.Wait(Play.Frame);
	}

	static void OpenSettings()
	{
		Play.Send("Button Settings", "OnClick");
		Assert.True(Play.Shows("Panel Settings"), Play.Screen());
	}

	static GameServer.Account ServerAccount()
	{
		// Matches on the client's current userID and returns null if the server has no such
		// account.
		return Play.Server.Store.ReadState().accounts.Find(a => a.userID == GameInfo.userID);
	}

	static bool IsOn(string toggle)
	{
		return Program.FindActive(toggle).GetComponent<UIToggleExtension>().value;
	}

	[Fact]
	public void SettingsAreKeptAcrossARestartLanguageChangesAndSupportLinksOpen()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		OpenSettings();
		Assert.Contains("Guest ID: " + GameInfo.guestID, Play.Screen());
		Play.Send("Toggle Low", "OnClick");
		Play.Send("Toggle 24", "OnClick");
		Play.Send("Toggle Mute", "OnClick");
		Play.Send("Page GraphicSound", "SetVolumeBGM", "0.25");
		Play.Send("Page GraphicSound", "SetVolumeEffect", "0.5");
		// The 24 fps toggle takes effect at once, not only after a restart.
		Assert.Equal(24, Application.targetFrameRate);

		foreach (string button in new[] { "Button Report", "Button Rate", "Button Terms", "Button Privacy" })
			Play.Send(button, "OnClick");
		Assert.Contains("OpenURL mailto:support@gamestudio.example?subject=", Play.Output());
		// In percent-encoding, %0A, %20 and %3A are a newline, a space and a colon, so the mail
		// body carries the guest ID on its own line.
		Assert.Contains("%0AGuestID%20%3A%20" + GameInfo.guestID + "%0A", Play.Output());
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Play.Output());
		Assert.Contains("OpenURL https://docs.gamestudio.example/wiki/EULA+-+Terms+of+Use", Play.Output());
		Assert.Contains("OpenURL https://docs.gamestudio.example/wiki/EULA+-+Privacy+Policy", Play.Output());

		Play.Send("Toggle Korean", "OnClick");
		Assert.Equal("Korean", Localization.language);
		Play.Send("Panel Settings", "OnClose");

		Play.Restart();
		OpenSettings();
		// The guest ID label appears in Korean after the restart, showing that the language choice
		// was saved.
		Assert.Contains("게스트 ID: " + GameInfo.guestID, Play.Screen());
		Assert.True(IsOn("Toggle Low") && IsOn("Toggle 24") && IsOn("Toggle Mute") && IsOn("Toggle Korean"));
		Assert.Equal(0.25f, Program.FindActive("Slider Music").GetComponent<UISlider>().value);
		Assert.Equal(0.5f, Program.FindActive("Slider FX").GetComponent<UISlider>().value);
		Assert.Equal(24, Application.targetFrameRate);
		// Switching back leaves English as the saved language.
		Play.Send("Toggle English", "OnClick");
		Assert.Equal("English", Localization.language);
	}

	[Fact]
	public void GoogleLinksFromTheInformationPageLogsOutAndAnAccountLinkedElsewhereIsRefused()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		OpenSettings();
		// The environment variable chooses which account the sign-in returns. GoogleSub derives
		// the ID the server should store for that account's token.
		Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", "linker");
		Play.Send("Page Information/Button Google", "OnClick");
		string googleID = GameServer.Server.GoogleSub("local-token:linker");
		Assert.True(Play.Until(() => Play.Screen().Contains("Google ID: " + googleID)), Play.Screen());
		Assert.Equal(googleID, ServerAccount().googleID);

		// Pressing the same button while linked unlinks on the device, which shows the guest ID
		// again.
		Play.Send("Page Information/Button Google", "OnClick");
		Assert.Equal("", GameInfo.googlePlusID);
		Assert.Contains("Guest ID: " + GameInfo.guestID, Play.Screen());

		// That Google account already plays another game account.
		Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", "elsewhere");
		GameServer.State state = Play.Server.Store.ReadState();
		// Account 1 already holds the "elsewhere" Google ID, so linking it to this player must be
		// refused.
		state.accounts.Add(new GameServer.Account { userID = 1, googleID = GameServer.Server.GoogleSub("local-token:elsewhere") });
		Play.Server.Store.WriteState(state);
		Play.Send("Page Information/Button Google", "OnClick");
		Assert.True(Play.Until(() => Play.Screen().Contains("error_faileddifferentgoogleaccount")), Play.Screen());
		Play.Send("Panel MessageBox/Button No", "OnClick");
		Assert.Contains("Guest ID: " + GameInfo.guestID, Play.Screen());
		// Declining the prompt keeps the player as a guest, and the server still holds the earlier
		// link.
		Assert.Equal(googleID, ServerAccount().googleID);
	}

	[Fact]
	public void ProgressComesBackFromTheServerOnANewDeviceAndAnOlderServerCopyIsNotApplied()
	{
		Play.NewCharacter("saver");
		Play.AtCheckpoint();
		// 500 gold on top of the new character's 10000 is the 10500 expected below.
		GameInfo.IncreaseCurrency(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), 500));
		// Ten seconds after the last save, the app goes to the background.
		typeof(GameSave).GetField("lastSaveTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
		EngineLoop.Pause();
		Assert.True(Play.Until(() => ServerAccount().userData.Contains("\"coin\":10500")), ServerAccount().userData);

		// The same Google account on a new device: the server's copy.
		Play.Start(googleAccount: "saver");
		// Entering with the same Google account on a new device loads the server's copy, including
		// the name and the gold.
		Play.Enter();
		Assert.Equal("Hero", GameInfo.userName);
		Assert.Equal(10500, Play.Count(CurrencyType.Gold));

		// The server's copy is made a day older and poorer; the device's copy stays.
		GameServer.State state = Play.Server.Store.ReadState();
		GameServer.Account account = state.accounts.Find(a => a.userID == GameInfo.userID);
		JsonNode data = JsonNode.Parse(account.userData);
		// DateTime.Parse and ToString use the current culture here. The stored lastSaveTime is
		// moved a day back and the coin count set to 1.
		data["lastSaveTime"] = DateTime.Parse((string)data["lastSaveTime"]).AddDays(-1).ToString();
		data["currency"]["coin"] = 1;
		account.userData = data.ToJsonString();
		Play.Server.Store.WriteState(state);
		Play.Restart();
		// The restart keeps the device's newer copy, so the gold is still 10500 and not 1.
		Assert.Equal(10500, Play.Count(CurrencyType.Gold));

		// A save made while a login step's request is awaited is refused, and the next save still goes out.
		bool answered = false;
		// This request is left pending, so the save on the next line falls while it is still
		// awaited.
		Util.MonoSingleton<Network.ServerRequestManager>.Instance.SendDownloadRankingSeasonInfoReq(ack => answered = true);
		GameSave.Save();
		// Waits for the pending request to be answered and the connecting panel to close before
		// adding more gold.
		Assert.True(Play.Until(() => answered && !Play.Shows("Panel Connecting")), Play.Screen());
		GameInfo.IncreaseCurrency(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), 100));
		GameSave.Save();
		// The later save carries 10500 + 100 = 10600, showing that the refused save did not block
		// the one after it.
		Assert.True(Play.Until(() => ServerAccount().userData.Contains("\"coin\":10600")), ServerAccount().userData);

		// Saved under one culture and loaded under another: the save and the stamina's recharge time read back.
		GameInfo.DecreaseCurrency(CurrencyType.Stamina, 5);
		// Spending stamina starts a recharge timer. Its next time must survive the save and the
		// reload unchanged.
		DateTime recharge = Singleton<Rechargeable>.Instance.nextChargeTime;
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			// Quitting saves under ko-KR formatting, and the scene is then reloaded under en-US,
			// so any date written with culture formatting must still read back.
			EngineLoop.Quit();
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			EngineLoop.LoadScene("CI");
			Play.Enter();
		}
		finally
		{
			// Restores the process-wide culture even if the reload throws.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(recharge, Singleton<Rechargeable>.Instance.nextChargeTime);
		// Five stamina spent leaves 55 after the reload.
		Assert.Equal(55, Play.Count(CurrencyType.Stamina));
	}

	// The back key shows the panel, and again hides it.
	static void EscapeToggles(string panel)
	{
		Key(KeyCode.Escape);
		Assert.True(Play.Shows(panel), Play.Screen());
		Key(KeyCode.Escape);
		Assert.False(Play.Shows(panel), Play.Screen());
	}

	[Fact]
	public void BackKeyTogglesGameEscapeAtTheCheckpointAndInTheLobbyAndPausesAndResumesInADungeon()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		EscapeToggles("Panel GameEscape");
		Play.InLobby();
		EscapeToggles("Panel GameEscape");

		Play.Send("Tab GameStart", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		// Moving by the offset from the player to the portal carries the character onto the
		// portal, which opens the dungeon entry panel.
		player.GetComponent<CharacterController>().Move(UnityEngine.Object.FindObjectOfType<PortalRoom>().transform.position - player.position);
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Enter")), Play.Screen());
		Play.Send("Panel Dungeon Enter/Button Normal", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<Dungeon>()), Play.Screen());
		EscapeToggles("Panel Pause");
		// Sending the app to the background inside a dungeon opens the pause panel without any key
		// press.
		EngineLoop.Pause();
		Assert.True(Play.Shows("Panel Pause"), Play.Screen());
		Play.Send("Button Resume", "OnClick");
	}

	[Fact]
	public void ABlockedUserAndAClosedServerAreToldSavedAndSentBackToCI()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		GameServer.Settings settings = Play.Server.Store.ReadSettings();
		try
		{
			// The block ends two days from now, written in the sortable "s" format.
			settings.blockedUsers[GameInfo.userID] = DateTime.Now.AddDays(2).ToString("s");
			Play.Server.Store.WriteSettings(settings);
			Assert.True(Play.Until(() => Play.Screen().Contains("error_failedblockuser")), Play.Screen());
			// The local save file exists when the block message shows, so progress is kept on the
			// device before the return to CI.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "GameSave.json")));
			Play.Send("Panel MessageBox/Button OK", "OnClick");
			Assert.True(Play.Until(() => Play.Shows("Panel CI")), Play.Screen());

			settings.blockedUsers.Clear();
			Play.Server.Store.WriteSettings(settings);
			Play.Enter();
			// Closing the server after a fresh entry must also send the player back to CI.
			settings.closed = true;
			Play.Server.Store.WriteSettings(settings);
			Assert.True(Play.Until(() => Play.Screen().Contains("error_failedcloseserver")), Play.Screen());
			Play.Send("Panel MessageBox/Button OK", "OnClick");
			Assert.True(Play.Until(() => Play.Shows("Panel CI")), Play.Screen());
		}
		finally
		{
			// Clears both the block and the closed flag on the same settings object, even when an
			// assertion failed.
			settings.blockedUsers.Clear();
			settings.closed = false;
			Play.Server.Store.WriteSettings(settings);
		}
	}

	[Fact]
	public void LogsReachTheServerWithTheFieldsTheClientFills()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		ActionManager.instance.BillingLog(AcquireCashType.product_91001_3300, "GooglePlay", "receipt");
		ActionManager.instance.DungeonPlayLog(GameInfo.dungeonId, true, false);
		ActionManager.instance.EquipmentLog(PartsType.Headgear, UpgradeType.Level, 2, true);
		ActionManager.instance.AbilityLog(1, UpgradeType.Grade, 1);
		ActionManager.instance.ShopLog(7);
		ActionManager.instance.MissionLog(true, 3);
		// In each entry, the first word is the log path and the remaining words are body fields
		// the server must receive.
		string[] expected =
		{
			"UserLoginLog firstLogin userLevel userGold userCash equipmentList abilityList",
			"BillingLog billingType billingPay billingMarket billingCount receipt",
			"DungeonPlayLog dungeonType dungeonID dungeonClear dungeonFail dungeonRestore useItem_1",
			"EquipmentLog equipmentType equipmentSubType equipmentLevel success",
			"AbilityLog abilityType abilitySubType",
			"ShopLog buyType",
			"MissionLog missionID missionType",
		};
		// Takes the last log for this path and this userID, because the store also holds logs from
		// other players and runs.
		JsonNode Log(string path) => Play.Server.Store.ReadLogs().Select(l => JsonNode.Parse(l))
			.LastOrDefault(l => (string)l["path"] == "/Collect/" + path && (int)l["body"]["userID"] == GameInfo.userID);
		foreach (string fields in expected)
		{
			string[] words = fields.Split(' ');
			// UserLoginLog is not sent by the calls above; it is expected from the login itself.
			Assert.True(Play.Until(() => Log(words[0]) != null), words[0]);
			JsonObject body = Log(words[0])["body"].AsObject();
			Assert.All(words.Skip(1), field => Assert.True(body.ContainsKey(field), words[0] + " has no " + field));
		}
		Assert.Equal("Headgear", (string)Log("EquipmentLog")["body"]["equipmentType"]);
		Assert.Equal(1, (int)Log("AbilityLog")["body"]["abilityLevel"]);
		// The shop log reports the 10000 gold the new character holds when it is written.
		Assert.Equal(10000, (int)Log("ShopLog")["body"]["userGold"]);
	}

	[Fact]
	public void TownLoadsThroughLoading()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		Play.Send("Button Town", "OnClick");
		// The town button first sets Loading.isLoading. The test then waits until loading ends
		// with the Town scene loaded and no checkpoint left.
		Assert.True(Play.Until(() => Loading.isLoading), Play.Screen());
		Assert.True(Play.Until(() => !Loading.isLoading && SceneLoad.Instance.sceneName == "Town"), Play.Screen());
		Assert.Null(UnityEngine.Object.FindObjectOfType<CheckPoint>());
	}
}
