/*
 * Drives the client through its own UI by sending OnClick messages to named panels, then checks
 * the screen text and the server store's settings, state and logs. The helpers chain together.
 * CharacterInLobby readies a fresh player. NewCoupon writes a reward entry into the server
 * settings. RedeemCoupon opens the coupon panel, registers a code and closes both popups so the
 * lobby is usable again. Tests that need rewards or exp get them through coupons, and the season
 * test restores the server settings it edits in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Missions, achievements, rankings, the season reward and coupons, on a new player with a character who
// skips the tutorial and walks from the checkpoint into the lobby.
public class MissionTests
{
	// From the login screen of a new device: a character who skipped the tutorial, in the lobby.
	static void CharacterInLobby()
	{
		Play.CreateCharacter();
		Play.AtCheckpoint();
		Play.InLobby();
	}

	// A coupon on the server stand-in: its code as the client sends it (ABCD-1234-EFGH-5678) and its rewards.
	static string NewCoupon(params (string type, int itemId, int count)[] items)
	{
		// The "N" format gives 32 hex digits with no dashes. The first 16, upper-cased, are what
		// the player types, so tests can change the case or spacing of this value to check how the
		// client handles input.
		string code = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper();
		// This is a read-modify-write of the whole settings object, so the new coupon is added
		// next to whatever the settings already hold.
		GameServer.Settings settings = Play.Server.Store.ReadSettings();
		JsonArray rewards = new JsonArray();
		foreach ((string type, int itemId, int count) in items)
			rewards.Add(new JsonObject { ["type"] = type, ["itemId"] = itemId, ["grade"] = 0, ["count"] = count });
		// Each Insert shifts the later characters right by one, so positions 4, 9 and 14 (not 4,
		// 8, 12) put a dash after every group of four. The returned code has no dashes, so a
		// redemption only matches if the client adds them before asking the server.
		settings.coupons[code.Insert(4, "-").Insert(9, "-").Insert(14, "-")] = rewards;
		Play.Server.Store.WriteSettings(settings);
		return code;
	}

	static void OpenCouponPanel()
	{
		Play.Send("Panel Main/Button Settings", "OnClick");
		Play.Send("Panel Settings/Page Information/Button Coupon", "OnClick");
		Assert.True(Play.Shows("Panel CouponRegistration"), Play.Screen());
	}

	static void Register(string typed)
	{
		// Sets the input's value directly rather than simulating key presses, so any text can be
		// tested, including malformed text.
		Program.FindActive("Panel CouponRegistration/Input Coupon").GetComponent<UIInput>().value = typed;
		Play.Send("Panel CouponRegistration/Button Register", "OnClick");
		// Waits for either outcome, the reward popup on success or a message box on refusal, so
		// callers can assert on whichever one appeared.
		Play.Until(() => Play.Shows("Panel Reward Popup") || Play.Shows("Panel MessageBox"));
	}

	static void RedeemCoupon(string code)
	{
		OpenCouponPanel();
		Register(code);
		// Only the success path is accepted here. The popup and the panel are then closed in that
		// order, so later tabs can be clicked.
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		Play.Send("Panel CouponRegistration/Button Close", "OnClick");
	}

	static void OpenTab(string tab)
	{
		Play.Send("Panel Main/Menu List/Tab " + tab, "OnClick");
		// The short wait gives the newly opened tab time to fill its contents before tests read
		// the screen.
		Play.Wait(0.2f);
	}

	// The first reward button shown in the mission panel's list; null when none is.
	static GameObject ReadyReward()
	{
		Transform grid = Program.FindActive("Panel Mission/Scroll View/Grid").transform;
		// Rows are scanned in grid order, so when several rewards are ready the topmost one is
		// claimed first.
		for (int i = 0; i < grid.childCount; ++i)
		{
			GameObject button = grid.GetChild(i).Find("Button Reward").gameObject;
			if (button.activeInHierarchy)
				return button;
		}
		return null;
	}

	[Fact]
	public void AMissionDoneShowsItsPopupAndLogIsRewardedOnceAndResetsWithTheDayOrWeek()
	{
		Play.Start();
		CharacterInLobby();
		OpenTab("Shop");
		Play.Send("Panel ItemStore/Tab Stamina", "OnClick");
		// GetChild(1) picks the second row of the stamina list. Buying that row is what the test
		// expects to complete weekly mission 4.
		Program.FindActive("Panel ItemStore/Scroll View/Grid").transform.GetChild(1).Find("Button Buy").gameObject.SendMessage("OnClick");
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// The clear popup must appear within two seconds. The lobby badge "Mission\n!" marks a
		// reward waiting to be claimed.
		Assert.True(Play.Until(() => Play.Shows("Panel Clear Popup"), 2f), Play.Screen());
		Assert.Contains("weekly_mission_complete", Play.Screen());
		Assert.Contains("Mission\n!\n", Play.Screen());
		// The mission's completion is also reported to the server as a MissionLog carrying
		// missionID 4.
		Assert.True(Play.Until(() => Play.Server.Store.ReadLogs().Any(l => l.Contains("/Collect/MissionLog") && l.Contains("\"missionID\":4"))));

		OpenTab("Mission");
		Play.Send("Panel Mission/Tab Weekly", "OnClick");
		Assert.Contains("1000/1000", Play.Screen());
		// Gold is counted just before the click, so the assertion below measures only this reward:
		// 1000 gold plus 100 exp.
		int gold = Play.Count(CurrencyType.Gold);
		ReadyReward().SendMessage("OnClick");
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Assert.Equal(100, GameInfo.exp);
		Assert.Equal(gold + 1000, Play.Count(CurrencyType.Gold));
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// Null means no other weekly reward is ready once this one is taken.
		Assert.Null(ReadyReward());
		// The reward's exp reached level 2, an achievement: the badge goes once that is taken too.
		Play.Send("Panel Mission/Tab Achievement", "OnClick");
		ReadyReward().SendMessage("OnClick");
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// The badge clears only when no reward remains on any tab, which is why the achievement
		// had to be claimed first.
		Assert.DoesNotContain("Mission\n!", Play.Screen());
		Play.Send("Panel Mission/Tab Weekly", "OnClick");

		// The next day: weekly missions start again only when that day is a Monday.
		MissionSystem missions = Singleton<MissionSystem>.Instance;
		// A reference to mission 4 is kept so its isReward and value can be read after the
		// system's update runs.
		MissionInfo weekly = missions.missionList.Find(m => m.id == 4);
		// Moving the last update a day back makes the next update see a new day. The 0.1-second
		// wait lets that update run.
		missions.lastUpdateTime = DateTime.Now.AddDays(-1);
		Play.Wait(0.1f);
		// The claim flag stays set unless today is a Monday. For example, run on a Wednesday, the
		// test expects isReward to still be true.
		Assert.Equal(DateTime.Now.DayOfWeek != DayOfWeek.Monday, (bool)weekly.isReward);

		// Last played on a Saturday, back after the Monday.
		DateTime monday = DateTime.Now.Date.AddDays(-Utility.ConvertDayOfWeek(DateTime.Now.DayOfWeek));
		// Two days before the computed date is the last-played time. The update must then reset
		// the weekly mission whatever today is.
		missions.lastUpdateTime = monday.AddDays(-2);
		Play.Wait(0.1f);
		Assert.False(weekly.isReward);
		// The reset clears both the claim flag and the progress, and the panel redraws as 0 of
		// 1000.
		Assert.Equal(0, (int)weekly.value);
		Assert.Contains("0/1000", Play.Screen());
	}

	[Fact]
	public void AnAchievementPhaseIsRewardedThenTheNextShowsAndMilestonesReachGooglePlay()
	{
		// Signs in with a Google account so that achievement unlocks reach the play games platform
		// instance checked below.
		Play.Start(googleAccount: "achiever");
		CharacterInLobby();
		// Receiving this ability through a coupon is what triggers the first phase of achievement
		// 3, shown in the clear popup.
		RedeemCoupon(NewCoupon(("Ability", 60002, 1)));
		Assert.True(Play.Until(() => Play.Shows("Panel Clear Popup"), 2f), Play.Screen());
		Assert.Contains("achievements_name_3_1", Play.Screen());
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_STATS_TYPE_1").IsUnlocked);

		OpenTab("Mission");
		Play.Send("Panel Mission/Tab Achievement", "OnClick");
		int gold = Play.Count(CurrencyType.Gold);
		ReadyReward().SendMessage("OnClick");
		// Claiming this phase gives 500 gold, measured against the count taken just before the
		// click.
		Assert.Equal(gold + 500, Play.Count(CurrencyType.Gold));
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// Once a phase is claimed the row advances to the next phase, 3_2, which is not yet ready,
		// so no reward button remains.
		Assert.Contains("achievements_name_3_2", Play.Screen());
		Assert.Null(ReadyReward());

		Play.Send("Panel Mission/Button Google Achievements", "OnClick");
		// The platform's achievement screen writes each achievement's progress to the output, and
		// the unlocked milestone shows 100%.
		Assert.Contains("Achievement ACHIEVEMENT_ID_STATS_TYPE_1: 100%\n", Play.Output());
	}

	// Two other players in the season's three lists.
	static void SeedRanking(string season)
	{
		Play.Server.EditState(state =>
		{
			// Replaces the season's whole entry, dropping anyone already ranked in it. Only the
			// seeded entries and the new player's pushes are then present.
			state.rankings[season] = new Dictionary<string, Dictionary<int, GameServer.RankEntry>>();
			foreach (string type in new[] { "AreaRecord", "Level", "Reborn" })
			{
				// Users 11 and 12 hold 20000 and 3 in every list, so the new player's scores can
				// land between them.
				state.rankings[season][type] = new Dictionary<int, GameServer.RankEntry>
				{
					[11] = new GameServer.RankEntry { name = "Alice", score = 20000 },
					[12] = new GameServer.RankEntry { name = "Bob", score = 3 },
				};
			}
		});
	}

	static bool ServerScore(string type, int score)
	{
		// Searches every season, not only the current one, for an entry under the current userID
		// with exactly this score. Any single match passes.
		return Play.Server.Store.ReadState().rankings.Values.Any(s => s.TryGetValue(type, out var table) && table.TryGetValue(GameInfo.userID, out var e) && e.score == score);
	}

	[Fact]
	public void RankingShowsMyRanksTheSeasonCountdownEachListFromTheServerAndTheRewardTable()
	{
		Play.Start();
		// Seeding happens before the character exists, so the first ranking download already
		// contains the seeded entries.
		SeedRanking(Play.Server.Store.ReadSettings().seasonName);
		CharacterInLobby();
		// The coupon grants GetExp(20) exp, and the server's Level score is expected to equal that
		// exp total.
		RedeemCoupon(NewCoupon(("Exp", 0, GameData.instance.GetExp(20))));
		Assert.True(Play.Until(() => ServerScore("Level", GameData.instance.GetExp(20))));
		OpenTab("Character");
		Play.Send("Panel CharacterStatus/Button Reborn", "OnClick");
		// The free reborn, once confirmed, should push a Reborn score of 1 and then show a reward
		// popup.
		Play.Send("Panel Reborn/Button Free", "OnClick");
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		Assert.True(Play.Until(() => ServerScore("Reborn", 1)));
		Assert.True(Play.Until(() => Play.Shows("Panel Reward Popup")), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");

		OpenTab("Ranking");
		Assert.Contains("Season ends in", Play.Screen());
		Assert.Contains("Alice", Play.Screen());
		Assert.Contains("Bob", Play.Screen());
		Play.Send("Panel Ranking/Tab Ranking Reborn", "OnClick");
		// The reborn list is fetched when its tab is chosen, so the test waits for the player's
		// row to arrive.
		Assert.True(Play.Until(() => Play.Screen().Contains("Hero\n1 reborns")), Play.Screen());

		// My ranks as the list downloaded on opening has them: second in the level list.
		OpenTab("Mission");
		// Leaving and re-entering the tab reopens the panel, which shows the player's ranks from
		// the list downloaded on that opening.
		OpenTab("Ranking");
		// "#2 (" places the player second: behind the seeded 20000 and ahead of the seeded 3.
		Assert.Contains("#2 (", Play.Screen());

		Play.Send("Panel Ranking/Tab Reward Level", "OnClick");
		Assert.Contains("rank_reward_1", Play.Screen());
		Assert.Contains("Rank 10 and above", Play.Screen());
		Assert.Contains("Top 100%", Play.Screen());
	}

	[Fact]
	public void AfterTheSeasonClosesItsResultShowsAndItsRewardIsGrantedOnce()
	{
		// Stays null until the settings are read, so the finally block skips the restore if
		// Play.Start fails first.
		GameServer.Settings original = null;
		// A random six-hex-digit suffix gives a season name that no earlier run's ranking entries
		// can share.
		string season = "Season " + Guid.NewGuid().ToString("N").Substring(0, 6);
		try
		{
			Play.Start();
			original = Play.Server.Store.ReadSettings();
			GameServer.Settings settings = Play.Server.Store.ReadSettings();
			settings.seasonName = season;
			Play.Server.Store.WriteSettings(settings);
			CharacterInLobby();
			// More exp than the other tests' players, whose late pushes may land in this season too.
			RedeemCoupon(NewCoupon(("Exp", 0, 1000000)));
			// Waits until the client records that its level score was pushed under this season.
			Assert.True(Play.Until(() => GameInfo.rankKeyLevel.lastRecordSeasonName == season));

			// The season closes: the server starts the next one and the client's close time passes.
			GameServer.Settings next = Play.Server.Store.ReadSettings();
			next.seasonName = season + " next";
			Play.Server.Store.WriteSettings(next);
			// Setting the client's close time to now makes it notice the season has ended and
			// switch to the season the server now names.
			RankingManager.Instance.finishTime = UnbiasedTime.Instance.Now();
			Assert.True(Play.Until(() => GameInfo.rankKeyLevel.prevRecordSeasonName == season));

			// In maintenance the result can't be fetched: the error shows and the result is not asked for again.
			next.closed = true;
			Play.Server.Store.WriteSettings(next);
			OpenTab("Ranking");
			// With the server closed, the result panel must not appear within three seconds; only
			// the maintenance error shows.
			Assert.False(Play.Until(() => Play.Shows("Panel Season Result"), 3f), Play.Screen());
			Assert.True(Play.Until(() => Play.Screen().Contains("error_failedcloseserver")), Play.Screen());
			next.closed = false;
			Play.Server.Store.WriteSettings(next);
			// Reopening the server alone does not trigger a retry. The result is requested again
			// only after re-entering the game below.
			Assert.False(Play.Until(() => Play.Shows("Panel Season Result"), 3f), Play.Screen());
			Play.Send("Panel MessageBox/Button OK", "OnClick");
			Play.Enter();
			Play.InLobby();

			OpenTab("Ranking");
			Assert.True(Play.Until(() => Play.Shows("Panel Season Result")), Play.Screen());
			// A million exp puts the player first in the closed season.
			Assert.Contains("#1 (", Play.Screen());
			int cubes = Play.Count(CurrencyType.Cube);
			Play.Send("Panel Season Result/Button Reward", "OnClick");
			// The season reward adds 50 cubes. After that, the reward button is gone and no rank
			// reward is pending, so the reward can't be taken twice.
			Assert.Equal(cubes + 50, Play.Count(CurrencyType.Cube));
			Play.Send("Panel Reward Popup/Button OK", "OnClick");
			Assert.Null(Program.FindActive("Panel Season Result/Button Reward"));
			Assert.False(GameInfo.IsExistRankReward());
		}
		finally
		{
			if (original != null)
				Play.Server.Store.WriteSettings(original);
		}
	}

	[Fact]
	public void ACouponFromTheSettingsIsGrantedAndShowsItsRewards()
	{
		Play.Start();
		CharacterInLobby();
		string code = NewCoupon(("Currency", 91000, 7));
		OpenCouponPanel();
		// The code is lower-cased with a space after the eighth character. The test expects
		// redemption anyway, so the client must ignore case and that space.
		Register(code.ToLower().Insert(8, " "));
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Assert.Equal(7, Play.Count(CurrencyType.Cube));
		// The input field is emptied after a successful redemption.
		Assert.Equal("", Program.FindActive("Panel CouponRegistration/Input Coupon").GetComponent<UIInput>().value);
	}

	[Fact]
	public void ATooShortCouponIsRefusedOnTheDeviceAndAUsedOrUnknownOneShowsTheServersMessage()
	{
		Play.Start();
		CharacterInLobby();
		string code = NewCoupon(("Currency", 91000, 7));
		OpenCouponPanel();
		// Nine characters, counting the dash, are refused before any request is made, which is why
		// the screen shows a hint but no server error.
		Register("abcd-1234");
		Assert.Contains("coupon_inbox_message", Play.Screen());
		Assert.DoesNotContain("Error", Play.Screen());
		Play.Send("Panel MessageBox/Button OK", "OnClick");

		Register(code);
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// Registering the same code a second time is refused by the server as already used.
		Register(code);
		Assert.Contains("error_failedusedcoupon", Play.Screen());
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		// This code is well formed but absent from the settings, so the server rejects it as
		// invalid.
		Register("ZZZZ0000ZZZZ0000");
		Assert.Contains("error_failedinvalidcoupon", Play.Screen());
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		// The cube count stays at 7 from the single successful use, and the panel stays open after
		// each error.
		Assert.Equal(7, Play.Count(CurrencyType.Cube));
		Assert.True(Play.Shows("Panel CouponRegistration"), Play.Screen());
	}
}
