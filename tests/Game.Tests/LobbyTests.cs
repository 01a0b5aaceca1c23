/*
 * Drives the lobby screens of a new guest character through Play's harness: tabs, character
 * rotation, equipment and ability upgrades, the inventory and rebirth. Each test begins with
 * Play.NewCharacter and TicketCounter, which lands in the lobby with Panel Reborn open, and most
 * close it with Back to reach the Character tab. Items, currencies and levels are set through
 * GameInfo before the taps, and each expected cost is read from the same tables the game uses, so
 * assertions compare exact before-and-after counts. A failed check that must spend nothing is
 * asserted by its message box title together with unchanged counts.
 */
using System;
using UnityEngine;
using Xunit;

// The lobby's jobs on a new guest's character, who in the tutorial taps the advanced-ticket counter: that
// moves to the lobby, opens the Character tab and Panel Reborn on top of it.
public class LobbyTests
{
	/// <summary>
	/// Sends OpenAdvancedTicket to the in-game asset counter as a tap would, then waits for Panel
	/// Reborn.
	/// </summary>
	static void TicketCounter()
	{
		Play.Send("Panel InGame/Asset", "OpenAdvancedTicket");
		Assert.True(Play.Until(() => Play.Shows("Panel Reborn")), Play.Screen());
	}

	static string Text(string label)
	{
		// When the named object is not active, FindActive gives null and this throws a
		// NullReferenceException instead of an assert message.
		return Program.FindActive(label).GetComponent<UILabel>().text;
	}

	// The lobby's cutscene object of that name is on.
	static bool Playing(string sequence)
	{
		return Array.Exists(UnityEngine.Object.FindObjectsOfType<Sequence>(), s => s.name == sequence);
	}

	[Fact]
	public void TabsOpenTheirPanelsDragTurnsThePlayerAndGameStartGoesToTheCheckpointAndBack()
	{
		Play.NewCharacter();
		TicketCounter();
		Play.Send("Panel Reborn/Button Back", "OnClick");
		Assert.True(Play.Shows("Panel CharacterStatus"), Play.Screen());

		Transform player = GameInfo.currentPlayer.cachedTransform;
		Quaternion facing = player.rotation;
		// A drag of 30 on x must turn the player by 30 degrees; precision 1 rounds both angles to
		// one decimal before comparing.
		Play.Send("Panel CharacterRotation/Drag Area", "OnDrag", new Vector2(30f, 0f));
		Assert.Equal(30f, Quaternion.Angle(facing, player.rotation), 1);

		// Each tab must show its panel within the one frame Send steps; the tab's name leads the
		// failure message. Character comes last, back to the status panel.
		foreach ((string tab, string panel) in new[] { ("Ability", "Panel Ability"), ("Inventory", "Panel Inventory"), ("Shop", "Panel ItemStore"),
			("Mission", "Panel Mission"), ("Ranking", "Panel Ranking"), ("Waypoint", "Panel Field Enter"), ("Character", "Panel CharacterStatus") })
		{
			Play.Send("Panel Main/Menu List/Tab " + tab, "OnClick");
			Assert.True(Play.Shows(panel), tab + "\n" + Play.Screen());
		}

		Play.Send("Panel Main/Menu List/Tab GameStart", "OnClick");
		Assert.True(Play.Until(() => Play.Arrived<CheckPoint>()), Play.Screen());
		Play.InLobby();
		// Back in the lobby after the checkpoint, the rotation panel is on again.
		Assert.True(Play.Shows("Panel CharacterRotation"), Play.Screen());
	}

	[Fact]
	public void CharacterStatusShowsTheEquipmentAndTheLuaComputedPowers()
	{
		Play.NewCharacter();
		TicketCounter();
		Play.Send("Panel Reborn/Button Back", "OnClick");

		// The label must end in a positive integer wrapped in NGUI colour markup: [00FF00] opens
		// green and [-] closes it, while [1-9]\d* rules out zero and leading zeros.
		Assert.Matches(@"\[00FF00\][1-9]\d*\[-\]$", Text("Panel CharacterStatus/Battle Power"));
		Assert.Matches(@"\[00FF00\][1-9]\d*\[-\]$", Text("Panel CharacterStatus/Survival Power"));
		// The slot labels must read the same text GetLevelText makes for the equipped items'
		// levels.
		Assert.Equal(Utility.GetLevelText(GameInfo.equipWeapon.level), Text("Panel CharacterStatus/Slot Weapon/level"));
		Assert.Equal(Utility.GetLevelText(GameInfo.equippedArmors[(int)ArmorType.Cloak].level), Text("Panel CharacterStatus/Slot Cloak/level"));
	}

	[Fact]
	public void WeaponLevelAndEnhanceSpendGoldAndMaterialsButShortOfEitherSpendNothing()
	{
		Play.NewCharacter();
		WeaponInfo weapon = GameInfo.equipWeapon;
		UpgradeRequirement level = GameData.instance.GetEquipmentData(weapon, UpgradeType.Level).upgradeRequirement;
		UpgradeRequirement enhance = GameData.instance.GetEquipmentData(weapon, UpgradeType.Enhance).upgradeRequirement;
		// Gives exactly the first listed material of each requirement, in the needed count, so one
		// level-up and one enhance use all of it.
		GameInfo.IncreaseItems(CreateSystem.CreateCombinable(level.ids[0], level.counts[0]), CreateSystem.CreateCombinable(enhance.ids[0], enhance.counts[0]));
		TicketCounter();
		Play.Send("Panel Reborn/Button Back", "OnClick");
		Play.Send("Panel CharacterStatus/Slot Weapon", "OnClick");

		int gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel ItemStatus/Buttons/Button LevelUp", "OnClick");
		Play.Send("Panel ItemUpgrade/Button Upgrade", "OnClick");
		Assert.Equal(2, (int)weapon.level);
		Assert.Equal(gold - level.gold, Play.Count(CurrencyType.Gold));
		// None left, because exactly the needed count was given.
		Assert.Equal(0, GameInfo.GetCombinableCount(level.ids[0]));
		Assert.Contains("Success", Play.Screen());
		Play.Send("Panel Result Popup/Button Close", "OnClick");

		gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel ItemUpgrade/Button Back", "OnClick");
		Play.Send("Panel ItemStatus/Buttons/Button EnhanceUp", "OnClick");
		Play.Send("Panel ItemUpgrade/Button Upgrade", "OnClick");
		// An enhance may fail: either enhance or enhanceFailCount rises by one, so their sum is 1
		// either way, while gold is spent regardless.
		Assert.Equal(1, (int)weapon.enhance + (int)weapon.enhanceFailCount);
		Assert.Equal(gold - enhance.gold, Play.Count(CurrencyType.Gold));
		Assert.True(Play.Shows("Panel Result Popup"), Play.Screen());
		Play.Send("Panel Result Popup/Button Close", "OnClick");

		// Level 2 wants materials the player no longer has; then, with them, gold the player lacks.
		UpgradeRequirement next = GameData.instance.GetEquipmentData(weapon, UpgradeType.Level).upgradeRequirement;
		gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel ItemUpgrade/Button Back", "OnClick");
		Play.Send("Panel ItemStatus/Buttons/Button LevelUp", "OnClick");
		Play.Send("Panel ItemUpgrade/Button Upgrade", "OnClick");
		// Short of materials: a message box titled character_popup_title_3, with level and gold
		// unchanged.
		Assert.Contains(Localization.Get("character_popup_title_3"), Play.Screen());
		Assert.Equal(2, (int)weapon.level);
		Assert.Equal(gold, Play.Count(CurrencyType.Gold));
		Play.Send("Panel MessageBox/Button OK", "OnClick");

		GameInfo.IncreaseItems(CreateSystem.CreateCombinable(next.ids[0], next.counts[0]));
		// Leaves exactly one gold short: with 5000 gold and next.gold at 1200, taking 5000 − 1200
		// + 1 = 3801 leaves 1199.
		GameInfo.DecreaseCurrency(CurrencyType.Gold, Play.Count(CurrencyType.Gold) - next.gold + 1);
		gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel ItemUpgrade/Button Back", "OnClick");
		Play.Send("Panel ItemStatus/Buttons/Button LevelUp", "OnClick");
		Play.Send("Panel ItemUpgrade/Button Upgrade", "OnClick");
		Assert.True(Play.Shows("Panel MessageBox"), Play.Screen());
		Assert.Contains(Localization.Get("not_enough_gold_message"), Play.Screen());
		Assert.Equal(2, (int)weapon.level);
		Assert.Equal(gold, Play.Count(CurrencyType.Gold));
		// The refused upgrade leaves the materials in place too.
		Assert.Equal(next.counts[0], GameInfo.GetCombinableCount(next.ids[0]));
	}

	[Fact]
	public void InventoryListsEquipmentMaterialsAndConsumablesAndAnItemOpensItsPopup()
	{
		Play.NewCharacter();
		// One combinable and one consumable, so those tabs each have a first row to open.
		GameInfo.IncreaseItems(CreateSystem.CreateCombinable(40001, 3), CreateSystem.CreateConsumable(50001, 2));
		TicketCounter();
		Play.Send("Panel Main/Menu List/Tab Inventory", "OnClick");
		// Rows are instances of Button Item; waits up to one second for the first.
		Assert.True(Play.Until(() => Program.FindActive("Panel Inventory/Scroll View/Grid/Button Item(Clone)") != null, 1f), Play.Screen());

		Transform grid = Program.FindActive("Panel Inventory/Scroll View/Grid").transform;
		int shown = 0;
		// Only active rows are counted; the equipment tab lists weapons, armors and avatars
		// together.
		for (int i = 0; i < grid.childCount; i++)
			shown += grid.GetChild(i).gameObject.activeSelf ? 1 : 0;
		Assert.Equal(GameInfo.weaponList.Count + GameInfo.armorList.Count + GameInfo.avatarList.Count, shown);
		// An empty button name targets the row itself.
		Play.ClickRow("Panel Inventory/Scroll View/Grid", 0, "");
		Assert.Equal(Utility.GetWeaponName(GameInfo.equipWeapon.id), Text("Panel ItemPopup/Window/Label Name"));
		Play.Send("Panel ItemPopup/Button Close", "OnClick");

		Play.Send("Panel Inventory/Tab Combinable", "OnClick");
		Play.ClickRow("Panel Inventory/Scroll View/Grid", 0, "");
		Assert.Equal(Utility.GetCombinableName(40001), Text("Panel ItemPopup/Window/Label Name"));
		Play.Send("Panel ItemPopup/Button Close", "OnClick");

		Play.Send("Panel Inventory/Tab Consumable", "OnClick");
		Play.ClickRow("Panel Inventory/Scroll View/Grid", 0, "");
		Assert.Equal(Utility.GetConsumableName(50001), Text("Panel ItemPopup/Window/Label Name"));
	}

	[Fact]
	public void AbilityLevelAndGradeSpendMaterialsGoldAndCardsButAtTheCapOrShortOfMaterialSpendNothing()
	{
		Play.NewCharacter();
		// The first ability is upgraded; the second is set to level 20 for the refused level-up.
		AbilityData first = AbilityTable.list[0].data, capped = AbilityTable.list[1].data;
		// Three cards of the first ability, so a grade-up taking cards leaves 3 − cards; the
		// material count fits exactly one level-up.
		GameInfo.IncreaseItems(CreateSystem.CreateAbility(first.id, 3), CreateSystem.CreateAbility(capped.id, 1),
			CreateSystem.CreateCombinable(first.combinableId, first.combinableCount));
		GameInfo.GetAbilityInfo(capped.id).level = 20;
		TicketCounter();
		AbilityInfo ability = GameInfo.GetAbilityInfo(first.id);
		Play.Send("Panel Main/Menu List/Tab Ability", "OnClick");

		// Gold and card costs of going up from level 1 and grade 1, read from AbilityTable.
		int gold = Play.Count(CurrencyType.Gold), price = AbilityTable.GetPrice(first.id, 1), cards = AbilityTable.GetAbilityPrice(first.id, 1);
		Play.ClickRow("Panel Ability/Scroll View/Grid", 0, "Button Item(Clone)");
		Play.Send("Panel AbilityStatus/Buttons/Button LevelUp", "OnClick");
		Play.Send("Panel AbilityUpgrade/Level/Button Upgrade", "OnClick");
		Assert.Equal(2, (int)ability.level);
		Assert.Equal(gold - price, Play.Count(CurrencyType.Gold));
		Assert.Equal(0, GameInfo.GetCombinableCount(first.combinableId));
		Play.Send("Panel Result Popup/Button Close", "OnClick");
		Play.Send("Panel AbilityUpgrade/Button Back", "OnClick");

		Play.Send("Panel AbilityStatus/Buttons/Button GradeUp", "OnClick");
		Play.Send("Panel AbilityUpgrade/Grade/Button Upgrade", "OnClick");
		Assert.Equal(2, (int)ability.grade);
		// The grade-up spends cards of the same ability.
		Assert.Equal(3 - cards, GameInfo.GetAbilityCount(first.id));
		Play.Send("Panel Result Popup/Button Close", "OnClick");
		Play.Send("Panel AbilityUpgrade/Button Back", "OnClick");

		gold = Play.Count(CurrencyType.Gold);
		Play.Send("Panel AbilityStatus/Buttons/Button LevelUp", "OnClick");
		Play.Send("Panel AbilityUpgrade/Level/Button Upgrade", "OnClick");
		// The second level-up lacks the material, so ability_popup_title_1 shows and gold stays
		// put.
		Assert.Contains(Localization.Get("ability_popup_title_1"), Play.Screen());
		Assert.Equal(2, (int)ability.level);
		Assert.Equal(gold, Play.Count(CurrencyType.Gold));
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		Play.Send("Panel AbilityUpgrade/Button Back", "OnClick");
		Play.Send("Panel AbilityStatus/Button Back", "OnClick");

		Play.ClickRow("Panel Ability/Scroll View/Grid", 1, "Button Item(Clone)");
		Play.Send("Panel AbilityStatus/Buttons/Button LevelUp", "OnClick");
		// At level 20 the upgrade panel offers Button OK; OnUpgradeLevel sent straight to the
		// panel must still refuse with the level message, keeping level 20 and gold.
		Assert.NotNull(Program.FindActive("Panel AbilityUpgrade/Button OK"));
		Play.Send("Panel AbilityUpgrade", "OnUpgradeLevel");
		Assert.Contains(Localization.Format("character_popup_title_2", Localization.Get("character_level")), Play.Screen());
		Assert.Equal(20, (int)GameInfo.GetAbilityInfo(capped.id).level);
		Assert.Equal(gold, Play.Count(CurrencyType.Gold));
	}

	[Fact]
	public void RebornRefusesBelowLevel20ThenPaidKeepsLevelsAndFreeResetsThemAfterTheCutscene()
	{
		Play.NewCharacter();
		TicketCounter();
		Play.Send("Panel Reborn/Button Free", "OnClick");
		// A new character is below level 20, so the free reborn is refused with reborn_fail_title.
		Assert.Contains(Localization.Get("reborn_fail_title"), Play.Screen());
		Play.Send("Panel MessageBox/Button OK", "OnClick");

		// Adds exactly the exp missing to reach level 20.
		GameInfo.UpdateLevelUp(GameData.instance.GetExp(20) - GameInfo.exp);
		// Weapon level 3 tells a paid reborn, which keeps it, from a free one, which resets it to
		// 1.
		GameInfo.equipWeapon.level = 3;
		RebornData data = GameData.instance.GetRebornData(GameInfo.GetRebornPointToRebornGrade());
		CurrencyType currency = Utility.GetCurrencyType(data.buyType);
		GameInfo.IncreaseCurrency(currency, data.price);
		// The count expected after paying this grade's price in its currency.
		int paid = GameInfo.GetCurrencyCount(currency) - data.price;
		Play.Send("Panel Reborn/Button Paid", "OnClick");
		Play.Send("Panel Purchase Popup/Button OK", "OnClick");
		Assert.Equal(20, GameInfo.level);
		Assert.Equal(3, (int)GameInfo.equipWeapon.level);
		Assert.Equal(1, (int)GameInfo.rebornCount);
		// Rewards in the same currency are added back: 100 held, price 50 and 20 rewarded give 70.
		foreach (ItemData reward in data.rewardItems)
		{
			if (reward.type == ItemType.Currency && reward.itemId == Utility.GetCurrencyIDFromType(currency))
				paid += reward.count;
		}
		Assert.Equal(paid, GameInfo.GetCurrencyCount(currency));
		Assert.True(Play.Until(() => Play.Shows("Panel Reward Popup")), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");

		Play.Send("Panel Main/Menu List/Tab Character", "OnClick");
		Play.Send("Panel CharacterStatus/Button Reborn", "OnClick");
		Play.Send("Panel Reborn/Button Free", "OnClick");
		Play.Send("Panel MessageBox/Button OK", "OnClick");
		// The free reborn resets the character level and the weapon level to 1 and counts a second
		// reborn.
		Assert.Equal(1, GameInfo.level);
		Assert.Equal(1, (int)GameInfo.equipWeapon.level);
		Assert.Equal(2, (int)GameInfo.rebornCount);
		// Sequence 1 then Sequence 2 must play within five seconds each, and the reward popup
		// waits until after them.
		Assert.True(Play.Until(() => Playing("Sequence 1"), 5f), Play.Screen());
		Assert.True(Play.Until(() => Playing("Sequence 2"), 5f), Play.Screen());
		Assert.False(Play.Shows("Panel Reward Popup"), Play.Screen());
		Assert.True(Play.Until(() => Play.Shows("Panel Reward Popup")), Play.Screen());
		// After the cutscene the menu list and the player's Mesh are back on.
		Assert.NotNull(Program.FindActive("Panel Main/Menu List"));
		Assert.True(GameInfo.currentPlayer.cachedTransform.Find("Mesh").gameObject.activeSelf);
	}
}
