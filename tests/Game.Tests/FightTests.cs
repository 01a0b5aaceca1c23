/*
 * Plays the tutorial, the checkpoint, the waypoint map and the dungeons through Play's harness,
 * sending the same messages a player's taps and joystick would and stepping simulated frames until
 * the expected screen or state appears. Each test starts a fresh device with Play.NewCharacter or
 * Play.Start, then relies on the helpers here to find actors by tag, tell a won room from one
 * still loading, and walk or toggle auto. Every assertion passes Play.Screen() as its message, so
 * a failure shows what was on screen at that moment. Engine state is static, so tests run one at a
 * time and each depends on the order of its own steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The tutorial and the dungeon, played as the host's commands would: buttons, the joystick, the auto toggle.
public class FightTests
{
	/// <summary>
	/// The first ClientActor tagged Player, or null when none is in the scene yet.
	/// </summary>
	static ClientActor Player()
	{
		return Object.FindObjectsOfType<ClientActor>().FirstOrDefault(a => a.tag == "Player");
	}

	/// <summary>
	/// Null means no enemy with hp above zero: either all are dead or none has spawned yet, which
	/// is why tests pair it with WayOpen or wait for a live one first.
	/// </summary>
	static ClientActor LiveEnemy()
	{
		return Object.FindObjectsOfType<ClientActor>().FirstOrDefault(a => a.tag == "Enemy" && a.hp > 0);
	}

	// After a won battle the stage opens the way on (next portal or exit) once the player stands idle.
	static bool WayOpen()
	{
		// A portal counts only when its type is Next; a PortalSave in the scene covers the exit
		// case.
		return Object.FindObjectsOfType<PortalDungeonRoom>().Any(p => p.portalType == PortalType.Next) || InScene<PortalSave>();
	}

	// An active object of that name (an instance counts).
	static bool Active(string name)
	{
		// Instantiated copies carry the "(Clone)" suffix, so both spellings match.
		return Object.FindObjectsOfType<GameObject>().Any(g => g.name == name || g.name == name + "(Clone)");
	}

	static bool InScene<T>() where T : Object
	{
		return Object.FindObjectOfType<T>() != null;
	}

	// This player's AreaRecord score on the server stand-in, -1 if none.
	static int AreaRecord()
	{
		// Scans every season in turn and returns the first AreaRecord entry for this user, so with
		// several seasons the earliest one holding a record wins.
		foreach (var season in Play.Server.Store.ReadState().rankings.Values)
		{
			if (season.TryGetValue("AreaRecord", out var records) && records.TryGetValue(GameInfo.userID, out var record))
				return record.score;
		}
		return -1;
	}

	// The auto toggle ends on, so the stage hears it and walks to the chest and the open portal.
	static void Auto()
	{
		// If auto is already on, the first click turns it off so the second turns it on again;
		// either way the stage sees a fresh switch to on.
		if (GameInfo.isAutoActivity)
			Play.Send("Auto", "OnClick");
		Play.Send("Auto", "OnClick");
	}

	// The joystick held forward (north, where the monster and the next portal are).
	static void Walk()
	{
		// Press, then drag, as a finger would; nothing releases the press here, so the player
		// keeps walking over the following frames until a later OnPress false.
		Play.Send("Joystick", "OnPress", true);
		Play.Send("Joystick", "OnDrag", new Vector2(0f, 50f));
	}

	// From the Checkpoint into its room portal, which opens Panel Dungeon Enter.
	static void ToDungeonEnter()
	{
		Walk();
		// Two seconds of game time of walking are expected to reach the room portal; releasing the
		// joystick stops the player before the panel check, which allows only two more seconds.
		Play.Wait(2f);
		Play.Send("Joystick", "OnPress", false);
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Enter"), 2f), Play.Screen());
	}

	static void EnterDungeon(string button = "Button Normal")
	{
		// The button picks the difficulty (Button Normal or Button Advanced); arrival counts only
		// once the Dungeon scene has settled and an enemy is alive, so the fight can start right
		// after.
		ToDungeonEnter();
		Play.Send(button, "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<Dungeon>() && LiveEnemy() != null), Play.Screen());
	}

	[Fact]
	public void TutorialRoomsAreFoughtToTheExitWhichGrantsReward7ThenOkGoesToTheCheckpoint()
	{
		Play.NewCharacter();
		// Read before the rooms so the reward can be checked as an exact difference.
		int gold = Play.Count(CurrencyType.Gold);
		Auto();
		// Two rooms: in each, wait for a monster, walk into it, wait until it dies and the way
		// opens, then switch auto on again so the player walks on through the portal.
		for (int room = 0; room < 2; room++)
		{
			Assert.True(Play.Until(() => LiveEnemy() != null), Play.Screen());
			Walk();
			Assert.True(Play.Until(() => LiveEnemy() == null && WayOpen()), Play.Screen());
			Auto();
		}
		Assert.True(Play.Until(() => Play.Shows("Panel Tutorial Result")), Play.Screen());
		Assert.True(GameInfo.tutorialClear);
		// Exactly 1000 more than at the start, so nothing else in the rooms paid gold.
		Assert.Equal(gold + 1000, Play.Count(CurrencyType.Gold));
		Play.Send("Panel Tutorial Result/Button OK", "OnClick");
		Assert.True(Play.Until(() => InScene<CheckPoint>()), Play.Screen());
	}

	[Fact]
	public void ArrivingAtTheCheckpointGrantsTheServersGiftsAndPendingPurchasesOnceAndItsRoomPortalOpensDungeonEnter()
	{
		// Start rather than NewCharacter, so the gift can be placed on the server between the
		// guest ID appearing and character creation.
		Play.Start();
		// A gift waits on the server once the guest is known, before the login downloads the gifts.
		Assert.True(Play.Until(() => GameInfo.guestID != string.Empty), Play.Screen());
		Play.Server.EditState(state => state.gifts[GameInfo.userID] = new List<JsonNode> { JsonNode.Parse("{\"rewardType\":\"Event\",\"rewardItemList\":[{\"type\":\"Currency\",\"itemId\":91000,\"grade\":0,\"count\":3}]}") });
		Play.CreateCharacter();
		// Two purchases whose items were not granted yet (30 and 55 Cubes).
		IAPReceiptManager.Instance.AddReceiptData(AcquireCashType.product_91001_3300, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\"}");
		IAPReceiptManager.Instance.AddReceiptData(AcquireCashType.product_91002_5500, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t2\"}");
		int gold = Play.Count(CurrencyType.Gold);
		Play.AtCheckpoint();
		// AtCheckpoint leaves the tutorial unrewarded, so gold stays the same although
		// tutorialClear is set.
		Assert.True(GameInfo.tutorialClear);
		Assert.Equal(gold, Play.Count(CurrencyType.Gold));
		Assert.True(Play.Until(() => Play.Shows("Panel Reward Popup")), Play.Screen());
		// The gift's count of 3 comes first, alone, in its own popup.
		Assert.Equal(3, Play.Count(CurrencyType.Cube));
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// Each popup must be OK'd before the next grant shows; the first receipt raises Cubes
		// above 3 (3 + 30 = 33).
		Assert.True(Play.Until(() => Play.Count(CurrencyType.Cube) > 3 && Play.Shows("Panel Reward Popup")), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// After the second receipt: 3 from the gift + 30 + 55 = 88.
		Assert.True(Play.Until(() => Play.Count(CurrencyType.Cube) == 88 && Play.Shows("Panel Reward Popup")), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		ToDungeonEnter();
		// The room portal of the first checkpoint opens dungeon 101, whose localized name is on
		// screen.
		Assert.Contains(Localization.Get("dungeon_name_101"), Play.Screen());
		Play.Send("Panel Dungeon Enter/Button Back", "OnClick");
		Assert.False(Play.Shows("Panel Dungeon Enter"), Play.Screen());

		// Arriving again grants nothing more.
		Play.InLobby();
		// GameStart leads back to the same checkpoint, a second arrival that must grant nothing.
		Play.Send("Tab GameStart", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		// One second of frames gives any grant time to show before asserting that it didn't.
		Play.Wait(1f);
		Assert.False(Play.Shows("Panel Reward Popup"), Play.Screen());
		Assert.Equal(88, Play.Count(CurrencyType.Cube));
	}

	[Fact]
	public void TheWaypointTabListsFieldsAClosedOneSaysSoAndADungeonButtonMovesToItsCheckpoint()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		Play.InLobby();
		Play.Send("Tab Waypoint", "OnClick");
		// Checked without Until: the panel must be there within the one frame Send steps.
		Assert.True(Play.Shows("Panel Field Enter"), Play.Screen());
		// Field 2 is closed for a new character, so a message box titled popup_title_1 appears
		// instead of its list.
		Play.Send("Field 2", "OnClick");
		Assert.Contains(Localization.Get("popup_title_1"), Play.Screen());
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		Play.Send("Field 1", "OnClick");
		Assert.True(Play.Shows("Panel Dungeon Scroll List"), Play.Screen());
		// The waypoints stand on the field map's points, and the map shows again when the field is chosen again.
		Assert.Equal(Object.FindObjectOfType<UISavePosition>().childTransforms[1].position, Program.FindActive("Waypoint_2").transform.position);
		Play.Send("Tab Ranking", "OnClick");
		Play.Send("Tab Waypoint", "OnClick");
		Play.Send("Field 1", "OnClick");
		// The field map's sprite may be an instance, so Active also accepts its Clone name.
		Assert.True(Active("sprite_1"));
		// The dungeon button asks for confirmation; Yes moves to that dungeon's checkpoint,
		// recorded as dungeonId 101.
		Play.Send("1. Dungeon", "OnClick");
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		Assert.Equal(101, GameInfo.dungeonId);
	}

	[Fact]
	public void TooLittleStaminaAsksToBuyElseAConsumableIsBoughtPickedAndTheAdvancedDungeonEntered()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		ToDungeonEnter();
		// 4 is below what Normal entry costs, so the tap asks to buy stamina (enter_message)
		// instead of entering.
		GameInfo.UpdateCurrency(CurrencyType.Stamina, 4);
		Play.Send("Button Normal", "OnClick");
		Assert.Contains(Localization.Get("enter_message"), Play.Screen());
		Play.Send("Panel MessageBox/Button No", "OnClick");
		// From this 60, the final check expects 59 after the advanced entry.
		GameInfo.UpdateCurrency(CurrencyType.Stamina, 60);

		int gold = Play.Count(CurrencyType.Gold);
		Play.Send("Button Consumable/Button Buy", "OnClick");
		// Buying one consumable costs 300 gold.
		Assert.Equal(gold - 300, Play.Count(CurrencyType.Gold));
		// Choice selects the bought consumable, so entering uses it and lists 50001 in
		// usedConsumableList.
		Play.Send("Button Consumable/Button Choice", "OnClick");
		Play.Send("Button Advanced", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<Dungeon>() && LiveEnemy() != null), Play.Screen());
		Assert.True(GameInfo.isAdvanced);
		Assert.Equal(1511, GameInfo.dungeonRoomId);
		Assert.Equal(new List<int> { 50001 }, GameInfo.usedConsumableList);
		Assert.Equal(59, Play.Count(CurrencyType.Stamina));
	}

	[Fact]
	public void AFightThroughBothRoomsOpensTheChestAndTheExitWhichGivesTheVictoryRankingAndOneVideoBonus()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		EnterDungeon();
		Walk();
		// Walking north brings the player into contact; isPlayBattle turns true once the fight
		// starts.
		Assert.True(Play.Until(() => Player().isPlayBattle), Play.Screen());
		// Change State receives the state name; StateIdleLeft is expected to set the player's
		// stance number to 1.
		Play.Send("Change State", "StateIdleLeft");
		Assert.Equal(1, Player().GetNumber("stance"));
		// Skill 1 must put the player in Slash within five seconds, and the screen must show no
		// panel before Skill 2 is pressed.
		Play.Send("Skill 1", "OnPress", true);
		Assert.True(Play.Until(() => Player().currentStateName == "Slash", 5f), Play.Screen());
		Assert.True(Play.Until(() => Play.Screen().Contains("[No panel]"), 5f), Play.Screen());
		Play.Send("Skill 2", "OnPress", true);
		// Skill 2's effect is seen as the ability item's name on screen.
		Assert.True(Play.Until(() => Play.Screen().Contains(Localization.Get("abilityitem_name_2")), 5f), Play.Screen());
		Assert.True(Play.Until(() => LiveEnemy() == null && WayOpen()), Play.Screen());
		Auto();
		// Room 1012 with a live enemy marks the second room, reached by auto walking on from the
		// first.
		Assert.True(Play.Until(() => GameInfo.dungeonRoomId == 1012 && LiveEnemy() != null), Play.Screen());
		// The boss's own HUD after its appearance: name, level 3 and health falling from 600.
		Assert.True(Play.Until(() => LiveEnemy().hp < 600 && Play.Screen().Contains(Localization.Get("monster_name_2") + "\n3\n" + LiveEnemy().hp + " / 600")), Play.Screen());
		// Exactly one treasure has been collected by the end of the second room.
		Assert.Single(GameInfo.treasureList);
		Assert.True(Play.Until(() => Play.Screen().Contains(Localization.Get("dungeon_end_title"))), Play.Screen());
		// Read just before Yes, so the victory's gold is compared against it.
		int gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Victory")), Play.Screen());
		// Victory gives 60 exp, at least 300 gold, and makes 102 the current dungeon.
		Assert.Equal(60, GameInfo.exp);
		Assert.True(Play.Count(CurrencyType.Gold) >= gold + 300);
		Assert.Equal(102, GameInfo.dungeonId);
		// The win's reward draws its first slot by weight, 3 to 1 (Reward 101): the first item three times in four.
		int first = Enumerable.Range(0, 20000).Count(i => ((CombinableInfo)CreateSystem.GetDungeonRewardList(101)[0]).id == 40001);
		// 20000 draws at 3 in 4 expect 15000 with a standard deviation of about 61 (the square
		// root of 20000 × 0.75 × 0.25), so ±600 is nearly ten deviations: correct weights
		// practically never fail it.
		Assert.InRange(first, 14400, 15600);
		Assert.True(Play.Until(() => Play.Shows("Panel Level Up")), Play.Screen());
		// The server's AreaRecord must catch up with the local best score for 101; the message
		// shows the server's value when it doesn't.
		Assert.True(Play.Until(() => AreaRecord() == GameInfo.GetDungeonBestScore(101)), "area record " + AreaRecord());

		Play.Send("Panel Level Up/Button Close", "OnClick");
		// The weapon's stats at the new level, in their order: attack, penetration...
		CharacterStats stats = GameData.instance.CalculateStats(GameInfo.level, GameInfo.equipWeapon, GameInfo.equipAvatar, new List<ArmorInfo>(GameInfo.equippedArmors));
		// "\\n" in C# is a backslash and an n, so the check matches the escaped separator as it
		// appears in the screen text.
		Assert.Contains("▶ " + stats.attackPower + "\\n▶ " + stats.penetration + "\\n", Play.Screen());
		gold = Play.Count(CurrencyType.Gold);
		Play.Send("Button Ads", "OnClick");
		Assert.True(Play.Until(() => Play.Shows("Panel Reward Popup")), Play.Screen());
		// The ad grants 500 gold once; the button then hides, so no second bonus is offered.
		Assert.Equal(gold + 500, Play.Count(CurrencyType.Gold));
		Assert.False(Active("Button Ads"));
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		// With an auto-next callback the countdown exits once, to the checkpoint.
		int autoNext = 0;
		Object.FindObjectOfType<UIPanelDungeonVictory>().onAutoNextGame = () => autoNext++;
		Assert.True(Play.Until(() => InScene<CheckPoint>()), Play.Screen());
		// A count above one would mean the countdown fired again after leaving.
		Assert.Equal(1, autoNext);
	}

	[Fact]
	public void TheLastDungeonWonFromTheFieldMapKeepsItsCheckpointWhoseRoomPortalStaysClosedAlsoAfterARestart()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		// Clearing 101 and 102 opens field 2, so its dungeon 201 can be picked from the map.
		GameInfo.UpdateDungeonClear(101, 1);
		GameInfo.UpdateDungeonClear(102, 1);
		Play.InLobby();
		Play.Send("Tab Waypoint", "OnClick");
		Play.Send("Field 2", "OnClick");
		Play.Send("1. Dungeon", "OnClick");
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		Play.InLobby();
		Play.Send("Tab Waypoint", "OnClick");
		Play.Send("Field 2", "OnClick");
		// The waypoint on field 2's map opens Dungeon Enter directly, without walking to a portal.
		Play.Send("Waypoint_1", "OnClick");
		Play.Send("Button Normal", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<Dungeon>() && LiveEnemy() != null), Play.Screen());
		Assert.Contains(Localization.Get("dungeon_name_201"), Play.Screen());
		Walk();
		Assert.True(Play.Until(() => LiveEnemy() == null && WayOpen()), Play.Screen());
		Auto();
		Assert.True(Play.Until(() => Play.Screen().Contains(Localization.Get("dungeon_end_title"))), Play.Screen());
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Victory")), Play.Screen());
		Play.Send("Panel Dungeon Victory/Button Exit", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		// Exiting the victory returns to 201's checkpoint, and dungeonId stays 201 instead of
		// moving on.
		Assert.Equal(201, GameInfo.dungeonId);
		// Three seconds of walking north would reach the room portal, yet Dungeon Enter must not
		// show.
		Walk();
		Play.Wait(3f);
		Assert.False(Play.Shows("Panel Dungeon Enter"), Play.Screen());
		Play.Restart();
		// After a quit and a relaunch, the saved dungeonId is still 201.
		Assert.Equal(201, GameInfo.dungeonId);
	}

	[Fact]
	public void ALostFightOffersOneRevivalByVideoThenExitGoesToTheCheckpoint()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		// One Cube makes the Cube revival button appear; it is never used, so the count must still
		// be 1 at the end.
		GameInfo.IncreaseCurrency(CurrencyType.Cube, 1);
		// The advanced dungeon's monster is too strong for a new character.
		EnterDungeon("Button Advanced");
		// Game time at entry bounds the recorded battle time from above.
		float entered = Time.time;
		Walk();
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Defeat")), Play.Screen());
		Assert.True(Active("Button Revive Cube"));
		// The video revival restores the player into battle, after which reviveCount reads 0 and
		// the second defeat no longer offers a video revival.
		Play.Send("Button Revive AD", "OnClick");
		Assert.True(Play.Until(() => !Play.Shows("Panel Dungeon Defeat") && Player().hp > 0 && Player().isPlayBattle), Play.Screen());
		Assert.Equal(0, (int)GameInfo.reviveCount);
		Assert.True(Play.Until(() => Play.Shows("Panel Dungeon Defeat")), Play.Screen());
		Assert.False(Active("Button Revive AD"));
		// The totals count both battles once: no more time than has passed since entering.
		Assert.InRange(GameInfo.dungeonResultInfo.time, 1f, Time.time - entered);
		Assert.Equal(1, Play.Count(CurrencyType.Cube));
		Play.Send("Panel Dungeon Defeat/Button Exit", "OnClick");
		Assert.True(Play.Until(() => InScene<CheckPoint>()), Play.Screen());
	}

	[Fact]
	public void PauseStopsTheFightResumeGoesOnAndGivingUpReturnsToTheCheckpoint()
	{
		Play.NewCharacter();
		Play.AtCheckpoint();
		EnterDungeon();
		Walk();
		Assert.True(Play.Until(() => Player().isPlayBattle), Play.Screen());
		Play.Send("Button Pause", "OnClick");
		Assert.True(Play.Shows("Panel Pause"), Play.Screen());
		// The sum of both hp values stands for the fight's progress: a hit on either side changes
		// it.
		int hp = LiveEnemy().hp + Player().hp;
		// Five seconds of paused frames must leave the sum untouched.
		Play.Wait(5f);
		Assert.Equal(hp, LiveEnemy().hp + Player().hp);
		Play.Send("Button Resume", "OnClick");
		Assert.True(Play.Until(() => LiveEnemy().hp + Player().hp != hp), Play.Screen());
		Play.Send("Button Pause", "OnClick");
		// The pause panel's Checkpoint button gives up the fight.
		Play.Send("Panel Pause/Button Checkpoint", "OnClick");
		Assert.True(Play.Until(() => InScene<CheckPoint>()), Play.Screen());
	}

	[Fact]
	public void TheColosseumPracticeFightRunsToTheMonstersDeath()
	{
		// The singletons come from CI's prefabs, as for the tests that start there (they outlive a test).
		Play.Start();
		// Colosseum is loaded straight after Play.Start, without logging in; its player enters
		// battle and fights until no live enemy remains.
		EngineLoop.LoadScene("Colosseum");
		Assert.True(Play.Until(() => Player() != null && Player().isPlayBattle), Play.Screen());
		Assert.True(Play.Until(() => LiveEnemy() == null), Play.Screen());
	}
}
