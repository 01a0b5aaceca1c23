/*
 * Applies the player's in-game actions to the shared GameInfo state: character creation, tutorial
 * and reborn flow, dungeon entry and results, equipment and ability upgrades, mission and
 * achievement rewards, shop purchases and rankings. Most methods change currencies or items
 * through GameInfo, bump MissionSystem counters, then broadcast "UpdateItem", "UpdateAssetInfo" or
 * "UpdateExp" so listening UI can refresh, and finally invoke the optional callback. Server work
 * goes through RequestQueue with asynchronous ack delegates. The log methods at the end are
 * fire-and-forget reports that attach the player's level, gold and cube counts. A dungeon run
 * relies on PVEGameEnter having reset the per-run fields before PVEGameWin or PVEGameLose reads
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Security;
using Network.Packets;

public class ActionManager
{
	/// <summary>
	/// Lazily created on first access to instance; every caller shares this one object.
	/// </summary>
	static ActionManager _instance;
	public static ActionManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ActionManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A first login, or a player who has not cleared the tutorial, goes to the tutorial scene;
	/// everyone else resumes at the last checkpoint. The time events are initialised and the login
	/// is logged in both cases.
	/// </summary>
	public void GameStart(bool firstLogin)
	{
		if(firstLogin || !GameInfo.tutorialClear)
		{
			SceneLoad.Instance.MoveScene("Tutorial", "Spawn Default");
		}
		else
		{
			SceneLoad.Instance.MoveCheckpoint();
		}

		TimeEventSystem.Instance.Init();

		UserLoginLog(firstLogin);
	}

	/// <summary>
	/// Builds the starting character: the chosen weapon and avatar are created, added to their
	/// lists and equipped, and 10000 gold is granted. Levels and stats are recalculated and the
	/// game is saved before the callback runs.
	/// </summary>
	public void OnCreateCharacter(string name, int weaponId, int avatarId, Callback callback = null)
	{
		GameInfo.userName = name;
		GameInfo.level = 1;

		GameInfo.equipWeapon = CreateSystem.CreateWeapon(weaponId);
		GameInfo.weaponList.Add(GameInfo.equipWeapon);

		GameInfo.equipAvatar = CreateSystem.CreateAvatar(avatarId);
		GameInfo.avatarList.Add(GameInfo.equipAvatar);

		for(int i = 0; i < (int)ArmorType.Max; i++)
		{
			// Takes the entry at index 0 for each armor slot; a slot is equipped only when that id
			// is positive and the created armor is not null, so a slot can start empty.
			int id = GameData.instance.GetArmorId((ArmorType)i, 0);
			if(id > 0)
			{
				ArmorInfo info = CreateSystem.CreateArmor(id);
				if(info != null)
				{
					GameInfo.armorList.Add(info);
					GameInfo.equippedArmors[i] = info;
				}
			}
		}

		GameInfo.IncreaseCurrency(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), 10000));

		GameInfo.UpdateLevel();
		GameInfo.UpdateStats();

		GameSave.Save();

		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// The reward comes from the server response, so nothing changes locally until the ack arrives.
	/// On any error a message box is shown and the callback is not invoked.
	/// </summary>
	public void OnCouponReward(string couponID, Callback<List<ItemInfo>> callback = null)
	{
		RequestQueue.Instance.CouponReward(couponID, delegate(CouponRewardAck ack)
		{
			if(ack.errorType == ErrorType.NoError)
			{
				List<ItemInfo> dataList = CreateSystem.CreateItemList(ack.rewardItemList);
				GameInfo.IncreaseItemList(dataList);

				Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
				Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);

				if(callback != null)
				{
					callback(dataList);
				}
			}
			else
			{
				Utility.ShowErrorMessageBox(ack.errorType, MessageBoxType.OK);
			}
		});
	}
	
	/// <summary>
	/// A real clear grants a random reward set and shows the result panel. Any other clear type
	/// asks for confirmation; confirming still marks the tutorial as cleared, saves and returns to
	/// the checkpoint, with no reward.
	/// </summary>
	public void OnTutorialClear(ClearType clearType)
	{
		if(clearType == ClearType.Clear)
		{
			GameInfo.tutorialClear = true;

			List<ItemInfo> rewardItemList = CreateSystem.GetRandomItemList(GlobalValues.tutorialClearRewardId);
			GameInfo.IncreaseItemList(rewardItemList);
			GameSave.Save();

			UIPanelTutorialResult panel = UISystem.instance.ShowPanel<UIPanelTutorialResult>("Panel Tutorial Result");
			if(panel != null)
			{
				panel.Setup(rewardItemList);
			}
		}
		else
		{
			Utility.ShowMessageBox(Localization.Get("tutorial_exit"), Localization.Get("tutorial_exit_msg"), MessageBoxType.YESNO, delegate() {
				GameInfo.tutorialClear = true;
				GameSave.Save();

				SceneLoad.Instance.MoveCheckpoint();
			});
		}
	}

	/// <summary>
	/// Only the free path resets experience and sets every weapon, armor and ability back to level
	/// 1. The paid path instead deducts data.price in the currency matching data.buyType, so data
	/// must be non-null there. Both paths then count the reborn, grant any reward items, save and
	/// submit the new reborn count to the ranking.
	/// </summary>
	public void OnReborn(PriceType priceType, RebornData data, Callback<List<ItemInfo>> callback = null)
	{
		if(priceType == PriceType.Free)
		{
			GameInfo.UpdateExp(0);
			GameInfo.UpdateLevel();

			for(int i = 0; i < GameInfo.weaponList.Count; ++i)
			{
				GameInfo.weaponList[i].level = 1;
			}

			for(int i = 0; i < GameInfo.armorList.Count; ++i)
			{
				GameInfo.armorList[i].level = 1;
			}

			for(int i = 0; i < GameInfo.abilityList.Count; ++i)
			{
				GameInfo.abilityList[i].level = 1;
			}

			GameInfo.UpdateStats();
		}
		else
		{
			switch(data.buyType)
			{
			// Cube and gold spending also advance the matching spend missions; stamina and
			// advanced-ticket payments do not.
			case BuyType.Cube:
				GameInfo.DecreaseCurrency(CurrencyType.Cube, data.price);

				MissionSystem.Instance.IncreaseValue(CompleteType.CubeUseCount, data.price);
				break;
			case BuyType.Gold:
				GameInfo.DecreaseCurrency(CurrencyType.Gold, data.price);

				MissionSystem.Instance.IncreaseValue(CompleteType.GoldUseCount, data.price);
				break;
			case BuyType.Stamina:
				GameInfo.DecreaseCurrency(CurrencyType.Stamina, data.price);
				break;
			case BuyType.AdvancedTicket:
				GameInfo.DecreaseCurrency(CurrencyType.AdvancedTicket, data.price);
				break;
			}
		}

		++GameInfo.rebornCount;

		List<ItemInfo> rewardItemList = null;
		if(data.rewardItems != null)
		{
			rewardItemList = CreateSystem.CreateItemList(data.rewardItems);
			GameInfo.IncreaseItemList(rewardItemList);
		}

		MissionSystem.Instance.IncreaseValue(CompleteType.RebornCount, 1);

		GameSave.Save();

		// Reborn count is sent as the reborn ranking score; OnUpdateRanking skips the request
		// unless it beats the stored score.
		OnUpdateRanking(RankType.Reborn, (int)GameInfo.rebornCount);

		Messenger.Broadcast("UpdateExp", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);

		if(callback != null)
		{
			callback(rewardItemList);
		}
	}

	/// <summary>
	/// The ad path revives only when the video callback fires; the paid path deducts the cube
	/// revival cost first and then revives at once.
	/// </summary>
	public void OnRevive(bool isAD, Callback result = null)
	{
		if(isAD)
		{
			AdvertisementView.Instance.ShowVideo(delegate(){
				Revive(isAD, result);
			});
		}
		else
		{
			GameInfo.DecreaseCurrency(CurrencyType.Cube, GlobalValues.revivalCost);

			Revive(isAD, result);
		}
	}

	void Revive(bool isAD, Callback result = null)
	{
		// PVEGameEnter sets reviveCount to 1, so one revive drops it to 0, which DungeonPlayLog
		// reports as a revive having been used.
		GameInfo.reviveCount--;

		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

		Messenger<bool>.Broadcast("RequestRevival", isAD, MessengerMode.DONT_REQUIRE_LISTENER);

		if(result != null)
		{
			result();
		}
	}

	/// <summary>
	/// Returns without any change when the dungeon id is unknown. When stamina is below the full
	/// entry cost, the player is offered the stamina store instead and nothing is consumed.
	/// </summary>
	public void PVEGameEnter(int id, bool isAdvanced, List<int> selectedConsumableList, Callback onEnter = null)
	{
		DungeonData data = GameData.instance.GetDungeonData(id);
		if(data == null)
		{
			return;
		}

		if(GameInfo.GetCurrencyCount(CurrencyType.Stamina) < data.enterCost){
			
			Utility.ShowMessageBox(Localization.Get("enter_title"), Localization.Get("enter_message"), MessageBoxType.YESNO,
			delegate()
			{
				Utility.ShowCashStore(ProductType.Stamina);
			});
			return;
		}

		// The selected consumables are spent here and remembered for the run, because PVEGameWin
		// doubles experience and DungeonPlayLog reports flags from this list.
		GameInfo.DecreaseConsumableList(selectedConsumableList);
		GameInfo.usedConsumableList = selectedConsumableList;

		// The expression evaluates to 1, so entry takes one stamina; PVEGameWin takes enterCost -
		// 1 more. With enterCost 5, a cleared run costs 1 + 4 = 5 and a lost run costs only 1.
		GameInfo.DecreaseCurrency(CurrencyType.Stamina, Mathf.Max(0, data.enterCost - (data.enterCost - 1)));
		// Per-run state is reset here: treasures collected, one revive allowed, mode, dungeon,
		// starting room, depth and result info.
		GameInfo.treasureList.Clear();

		GameInfo.reviveCount = 1;
		GameInfo.isAdvanced = isAdvanced;
		GameInfo.dungeonId = data.id;
		GameInfo.dungeonRoomId = data.GetEnterRoomId(isAdvanced);
		GameInfo.dungeonDepth = 0;
		GameInfo.dungeonResultInfo.Clear();

		MissionSystem.Instance.IncreaseValue(CompleteType.ConsumableUseCount, selectedConsumableList.Count);

		if(isAdvanced)
		{
			MissionSystem.Instance.IncreaseValue(CompleteType.AdvancedPlayCount, 1);
		}
		else
		{
			MissionSystem.Instance.IncreaseValue(CompleteType.PVEPlayCount, 1);
		}

		if(onEnter != null)
		{
			onEnter();
		}
	}

	/// <summary>
	/// In infinite mode the current dungeon is restored to the last dungeon id before the mode flag
	/// is cleared. The fail flag is logged only when the player did not give up.
	/// </summary>
	public void PVEGameLose(int id, bool giveup, int monsterKillCount = 0, Callback callback = null)
	{
		if(GameInfo.isInfinite)
		{
			GameInfo.dungeonId = GameInfo.GetLastDungeonId();
		}

		GameInfo.isInfinite = false;
		GameInfo.dungeonResultInfo.Clear();

		MissionSystem.Instance.IncreaseValue(CompleteType.MonsterKillCount, monsterKillCount);

		DungeonPlayLog(id, false, !giveup);
		
		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Grants experience, gold, the run's treasures and the dungeon rewards, charges the rest of
	/// the entry cost, and moves the current dungeon to the next one when one exists. The callback
	/// receives values captured before those changes, such as the dungeon id and level at the time
	/// of the win.
	/// </summary>
	public void PVEGameWin(int id, int time, int monsterKillCount, Callback<bool, int, int, int, int, int, int, List<ItemInfo>, List<ItemInfo>> callBackResult = null)
	{
		DungeonData data = GameData.instance.GetDungeonData(id);

		int expReward = data.rewardExp;
		if(GameInfo.usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Experience)))
		{
			// Experience is doubled when the experience consumable was chosen at entry; a 150 exp
			// reward becomes 300.
			expReward = Mathf.RoundToInt(expReward * 2.0f);
		}
		int curDungeonId = GameInfo.dungeonId;
		int goldReward = data.rewardGold;
		int prevLevel = GameInfo.level;

		// Level before the reward is kept in prevLevel so the level-up mission can count how many
		// levels were gained.
		bool isLevelUp = GameInfo.UpdateLevelUp(expReward);
		GameInfo.IncreaseCurrency(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), goldReward));

		List<ItemInfo> rewardItemList = CreateSystem.GetDungeonRewardList(id);
		GameInfo.IncreaseItemList(GameInfo.treasureList);
		GameInfo.IncreaseItemList(rewardItemList);

		GameInfo.DecreaseCurrency(CurrencyType.Stamina, Mathf.Max(0, data.enterCost - 1));
		GameInfo.dungeonResultInfo.Clear();
		int nextDungeonId = Utility.GetNextDungeonId(GameInfo.dungeonId);
		if(nextDungeonId > 0)
		{
			GameInfo.dungeonId = nextDungeonId;
		}

		// Faster clears score higher and advanced mode adds 180. For a normal run of dungeon 5
		// cleared in 100 seconds: 180 + 0 - 100 + 50 = 130.
		int rank = 180 + (GameInfo.isAdvanced ? 180 : 0) - time + (id * 10);
		// In infinite mode the clear record and the stage-clear mission are not updated.
		if(!GameInfo.isInfinite)
		{
			GameInfo.UpdateDungeonClear(id, rank);

			FieldTable.Field field = FieldTable.GetFieldInfoByDungeonId(id);
			if(field != null)
			{
				MissionSystem.Instance.UpdateValue(CompleteType.StageClear, field.id);
			}
		}

		MissionSystem.Instance.IncreaseValue(CompleteType.MonsterKillCount, monsterKillCount);
		MissionSystem.Instance.IncreaseValue(CompleteType.PVEClearCount, 1);

		// The treasure count comes from treasureList, which holds what was collected during the
		// run and is cleared only at the next entry.
		if(GameInfo.isAdvanced)
		{
			MissionSystem.Instance.IncreaseValue(CompleteType.AdvancedTreasureBoxCount, GameInfo.treasureList.Count);
		}
		else
		{
			MissionSystem.Instance.IncreaseValue(CompleteType.TreasureBoxCount, GameInfo.treasureList.Count);
		}

		if(isLevelUp == true)
		{
			MissionSystem.Instance.IncreaseValue(CompleteType.LevelUp, GameInfo.level - prevLevel);
		}

		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateExp", MessengerMode.DONT_REQUIRE_LISTENER);

		DungeonPlayLog(id, true, false);

		if(callBackResult != null)
		{
			callBackResult(isLevelUp, curDungeonId, rank, prevLevel, expReward, goldReward, 
				time, rewardItemList, GameInfo.treasureList);
		}

	}

	/// <summary>
	/// Level and Grade upgrades always succeed; Enhance rolls against a success chance. The cost in
	/// gold and materials is charged whenever value ends up non-negative, including a failed
	/// enhance, while a missing enhance table entry leaves value at -1, so nothing is charged,
	/// logged or reported to the callback.
	/// </summary>
	public void UpgradeEquipment(EquipmentInfo item, UpgradeType type, Callback<UpgradeResultType> callback = null)
	{
		UpgradeRequirement requirement = GameData.instance.GetEquipmentData(item, type).upgradeRequirement;
		UpgradeResultType resultType = UpgradeResultType.Success;

		int value = -1;
		switch(type)
		{
		case UpgradeType.Level:
			{
				value = (int)(++item.level);
				GameInfo.UpdateStats();

				MissionSystem.Instance.IncreaseValue(CompleteType.ArmsLevelUp, 1);
			}
			break;
		case UpgradeType.Grade:
			{
				value = (int)(++item.grade);
				GameInfo.UpdateStats();

				MissionSystem.Instance.IncreaseValue(CompleteType.ArmsGradeUp, 1);
			}
			break;
		case UpgradeType.Enhance:
			{
				MissionSystem.Instance.IncreaseValue(CompleteType.ArmsUpgrade, 1);

				EquipmentEnhanceData data = GameData.instance.GetEquipmentEnhanceData(item);
				if(data != null)
				{
					// enhanceChance is read as per mille, so 500 gives 0.5. Each earlier failure
					// adds successRate times the fail-advantage factor: with 2 failures and a
					// factor of 0.1 the chance is 0.5 + 0.5 * 2 * 0.1 = 0.6, clamped to at most 1.
					float successRate = data.enhanceChance * 0.001f;
					float result = Mathf.Clamp01(successRate + successRate * (int)item.enhanceFailCount * GlobalValues.enhanceFailAdvantagePercent);
					float roll = UnityEngine.Random.Range(0.0f, 1.0f);

					if(roll <= result)
					{
						value = (int)(++item.enhance);
						GameInfo.UpdateStats();
						// A success resets the failure counter, so the bonus chance built up by
						// failures applies only until the next success.
						item.enhanceFailCount = 0;
						MissionSystem.Instance.IncreaseValue(CompleteType.ArmsEnhanceCount, 1);
						MissionSystem.Instance.ArmsEnhanceGradeCheck((int)item.enhance);  //강화 단계
					}
					else
					{
						resultType = UpgradeResultType.Fail;
						value = (int)item.enhance;
						// A failure keeps the enhance level but raises the next attempt's chance
						// through the failure counter.
						item.enhanceFailCount++;
					}
				}
			}
			break;
		}

		if(value >= 0)
		{
			GameInfo.DecreaseCurrency(CurrencyType.Gold, requirement.gold);

			for(int i = 0; i < requirement.ids.Length; i++)
			{
				GameInfo.DecreaseCombinable(requirement.ids[i], requirement.counts[i]);
			}
			
			Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

			EquipmentLog(item.GetPartsType(), type, value, resultType == UpgradeResultType.Success);

			if(callback != null)
			{
				callback(resultType);
			}
		}
	}

	/// <summary>
	/// Returns silently for any type other than Level or Grade, for a null ability, or for an
	/// ability with no data. Prices are looked up with the level or grade before it is incremented.
	/// </summary>
	public void UpgradeAbility(UpgradeType upgradeType, AbilityInfo abilityInfo, Callback callback = null)
	{
		if(upgradeType != UpgradeType.Level && upgradeType != UpgradeType.Grade)
		{
			return;
		}

		if(abilityInfo == null)
		{
			return;
		}

		AbilityData data = GameData.instance.GetAbilityData(abilityInfo.id);
		if(data == null)
		{
			return;
		}

		int upValue = 0;
		if(upgradeType == UpgradeType.Level)
		{
			GameInfo.DecreaseCombinable(data.combinableId, data.combinableCount);
			GameInfo.DecreaseCurrency(CurrencyType.Gold, 
			AbilityTable.GetPrice(abilityInfo.id, (int)(abilityInfo.level)));

			upValue = (int)(++abilityInfo.level);

			MissionSystem.Instance.IncreaseValue(CompleteType.AbilityStatsLevelUpCount, 1);
		}
		else
		{
			// A grade upgrade spends copies of the same ability instead of gold.
			GameInfo.DecreaseAbility(abilityInfo.id, 
			AbilityTable.GetAbilityPrice(abilityInfo.id, (int)abilityInfo.grade));

			upValue = (int)(++abilityInfo.grade);

			MissionSystem.Instance.IncreaseValue(CompleteType.AbilityStatsGradeUpCount, 1);
		}

		// The live player object keeps its own copy of ability level and grade, so it is updated
		// here to apply the change without rebuilding the player.
		if(GameInfo.currentPlayer != null)
		{
			AbilityStats abilityStats = GameInfo.currentPlayer.GetAbility(abilityInfo.id);
			if(abilityStats != null)
			{
				abilityStats.level = (int)abilityInfo.level;
				abilityStats.grade = (int)abilityInfo.grade;
			}
		}

		Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

		AbilityLog(abilityInfo.id, upgradeType, upValue);
		
		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Each claim grants the current phase's rewards and advances the phase, never past the
	/// maximum. With a maximum of 3, claiming at phase 2 moves to phase 3 and leaves isReward
	/// false; claiming at phase 3 stays at 3 and sets isReward to true. The callback runs even when
	/// no data is found.
	/// </summary>
	public void RewardAchievement(AchievementInfo info, Callback result = null)
	{
		AchievementData data = GameData.instance.GetAchievementData(info.completeType, info.phase);
		if(data != null)
		{
			List<ItemInfo> rewardItemList = new List<ItemInfo>();
			for(int i = 0; i < data.rewardItems.Length; ++i)
			{
				ItemInfo itemInfo = CreateSystem.CreateItem(data.rewardItems[i]);
				if(itemInfo != null)
				{
					rewardItemList.Add(CreateSystem.CreateItem(data.rewardItems[i]));
				}
			}

			GameInfo.IncreaseItemList(rewardItemList);
			Utility.ShowRewardPopup(rewardItemList, null);

			int prevPhase = (int)info.phase;
			int maxPhase = GameData.instance.GetAchievementMaxPhase(info.id);

			info.phase = Mathf.Min(info.phase + 1, maxPhase);
			info.isReward = prevPhase >= maxPhase;

			Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
		}

		if(result != null)
		{
			result();
		}
	}

	public void RewardMission(MissionInfo info, Callback result = null)
	{
		MissionData data = GameData.instance.GetMissionData(info.id);
		if(data != null)
		{
			List<ItemInfo> rewardItemList = new List<ItemInfo>();

			// Below level 999 the mission pays experience; at that level or above it pays gold
			// instead.
			if(GameInfo.level < 999){
				rewardItemList.Add(CreateSystem.CreateExp(data.rewardExp)); //경험치
			} else {
				rewardItemList.Add(CreateSystem.CreateCurrency(Utility.GetCurrencyIDFromType(CurrencyType.Gold), data.supersedeGold)); //골드로 
			}
			

			for(int i = 0; i < data.rewardItems.Length; ++i)
			{
				ItemInfo itemInfo = CreateSystem.CreateItem(data.rewardItems[i]);
				if(itemInfo != null)
				{
					rewardItemList.Add(CreateSystem.CreateItem(data.rewardItems[i]));
				}
			}

			GameInfo.IncreaseItemList(rewardItemList);
			Utility.ShowRewardPopup(rewardItemList, null);

			// The daily or weekly clear-count mission advances only on the first claim of this
			// mission, because isReward is set to true just after.
			if(info.isReward == false)
			{
				if(info.missionType == MissionType.Daily)
				{
					MissionSystem.Instance.IncreaseValue(CompleteType.DailyMissionClearCount, 1);
				}
				else
				{
					MissionSystem.Instance.IncreaseValue(CompleteType.WeeklyMissionClearCount, 1);
				}
			}

			info.isReward = true;

			Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateExp", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
		}

		if(result != null)
		{
			result();
		}
	}

	/// <summary>
	/// One unit is added per list entry, so a repeated id gives several units. The given price is
	/// taken as gold without a balance check here.
	/// </summary>
	public void BuyConsumable(List<int> buyConsumableList, int price, Callback callbackResult)
	{
		for(int i = 0; i < buyConsumableList.Count; ++i)
		{
			ConsumableInfo info = CreateSystem.CreateConsumable(buyConsumableList[i], 1);
			GameInfo.IncreaseConsumable(info);
		}

		GameInfo.DecreaseCurrency(CurrencyType.Gold, price);

		Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

		if(callbackResult != null)
		{
			callbackResult();
		}
	}

	/// <summary>
	/// Routes by buy type: ads, in-game currencies and real-money purchases each have their own
	/// flow. A null product or an unlisted buy type does nothing.
	/// </summary>
	public void BuyProduct(ProductData productData, Callback<List<ItemInfo>> callback = null)
	{
		if(productData == null)
		{
			return;
		}

		switch(productData.buyType)
		{
		case BuyType.AD:
			{
				BuyProductAdvertise(productData);
			}
			break;

		case BuyType.Cube: 
		case BuyType.Gold:
		case BuyType.Stamina:
		case BuyType.AdvancedTicket:
			{
				BuyProductGameMoney(productData, callback);
			}
			break;

		case BuyType.Cash:
			{
				BuyProductCash(productData, callback);
			}
			break;
		}
	}
	
	public void BuyProductGameMoney(ProductData data, Callback<List<ItemInfo>> callBack = null)
	{
		// price is stored as a string and parsed with int.Parse, which throws on text that is not
		// a whole number.
		int price = int.Parse(data.price);
		CurrencyType type = Utility.GetCurrencyType(data.buyType);
		// Returns without a callback when the buy type maps to no currency or the balance is too
		// low; the cost is taken before the rewards are created.
		if(type != CurrencyType.None)
		{
			if(Utility.IsSatisfyCurrency(type, price))
			{
				if(type == CurrencyType.Gold)
				{
					MissionSystem.Instance.IncreaseValue(CompleteType.GoldUseCount, price);
				}
				else if(type == CurrencyType.Cube)
				{
					MissionSystem.Instance.IncreaseValue(CompleteType.CubeUseCount, price);
				}

				GameInfo.DecreaseCurrency(type, price);
			}
			else
			{
				return;
			}
		}
		else
		{
			return;
		}

		List<ItemInfo> rewardItemList = CreateSystem.GetProductRewardItemList(data);
		// The callback and the shop log run only when the product yields at least one reward item.
		if(rewardItemList!= null && rewardItemList.Count > 0)
		{
			GameInfo.IncreaseItemList(rewardItemList);

			Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

			ShopLog(data.id);

			if(callBack != null)
			{
				callBack(rewardItemList);
			}
		}
	}

	/// <summary>
	/// Only products with a matching advertisement entry play a video; rewards are granted and
	/// shown in a popup once it completes, and there is no callback.
	/// </summary>
	public void BuyProductAdvertise(ProductData data)
	{
		AdvertisementInfo adInfo = AdvertisementView.Instance.FindAdvertisementInfo(data.id);
		if(adInfo != null)
		{
			AdvertisementView.Instance.ShowVideo(data.id, delegate(){
				if(data != null)
				{
					List<ItemInfo> rewardItemList = CreateSystem.GetProductRewardItemList(data);
					if(rewardItemList != null && rewardItemList.Count > 0)
					{
						GameInfo.IncreaseItemList(rewardItemList);
						Utility.ShowRewardPopup(rewardItemList, null);

						Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
						Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

						ShopLog(data.id);
					}
				}
			});
		}
	}

	public void BuyProductCash(ProductData data, Callback<List<ItemInfo>> callBack = null)
	{
		if(data.cashType == AcquireCashType.None)
		{
			return;
		}

		// The success and failure handlers on the shared IAPProcessor are replaced for this
		// purchase and must be set before the purchase starts. Both hide the connecting indicator;
		// only success counts the purchase and grants the product.
		Utility.ShowConneting();

		IAPProcessor.Instance.onSuccess = delegate(IAPReceiptData receipt_data) 
		{ 
			Utility.HideConnecting();
			
			GameInfo.billingCount++;
			OnClearReceiptData(receipt_data, callBack);
		};

		IAPProcessor.Instance.onFailed = delegate(PurchaseFailureReason failureReason) 
		{
			Utility.HideConnecting();
		};

		IAPProcessor.Instance.PurchaseByIAPType((int)data.cashType);
	}

	/// <summary>
	/// Finds the product by the receipt's cash type, grants its rewards, logs the billing and
	/// completes the purchase. The callback always runs, with null when the receipt or product is
	/// missing.
	/// </summary>
	public void OnClearReceiptData(IAPReceiptData data, Callback<List<ItemInfo>> callback = null)
	{
		List<ItemInfo> rewardItemList = null;
		if(data != null)
		{
			ProductData productData = GameData.instance.GetProductData(data.cashType);
			if(productData != null)
			{
				rewardItemList = CreateSystem.GetProductRewardItemList(productData);

				if(rewardItemList != null && rewardItemList.Count > 0)
				{
					GameInfo.IncreaseItemList(rewardItemList);

					Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);
				}       

				BillingLog(data.cashType, data.store, data.receipt);
				
				IAPReceiptManager.Instance.CompletePurchase(data);
			}
		}

		if(callback != null)
		{
			callback(rewardItemList);
		}
	}

	/// <summary>
	/// Downloads the ranking lists for this user and records the update time; the callback runs
	/// only on success.
	/// </summary>
	public void OnResetRankingList(Callback callback = null)
	{
		RankRecordKeyData recordKeyData = new RankRecordKeyData();
		recordKeyData.name = GameInfo.userName;
		recordKeyData.userID = GameInfo.userID;

		RequestQueue.Instance.DownloadRankingData(recordKeyData, delegate(DownloadRankingDataAck ack) {
			if(ack.errorType == ErrorType.NoError)
			{
				GameInfo.lastRankingListUpdateTime = UnbiasedTime.Instance.Now();
				RankingManager.Instance.LoadFromServerData(GameInfo.userID, GameInfo.userName, ack);

				if(callback != null)
				{
					callback();
				}
			}
		});
	}

	/// <summary>
	/// A score is sent only when this user has no ranking entry of that type or the new value beats
	/// the stored score, and only when a local record exists for the type.
	/// </summary>
	public void OnUpdateRanking(RankType type, int value)
	{
		bool registered = true;

		RankRecordData recordData = GameInfo.GetRankRecordData(type);

		RankItemGroup group = RankingManager.Instance.GetRankItemGroupByType(type);
		if(group != null)
		{
			RankItem rankItem = group.GetRankItemByUserID(GameInfo.userID);
			if(rankItem != null)
			{
				registered = value > rankItem.score;
			}
		}

		if(registered && recordData != null)
		{
			RankRecordKeyData keyData = new RankRecordKeyData();
			keyData.userID = GameInfo.userID;
			keyData.name = GameInfo.userName;

			RequestQueue.Instance.UpdateRanking(type, value, keyData, delegate(UpdateRankAck ack) {
				if(ack.errorType == ErrorType.NoError)
				{
					// A season name that differs from the last recorded one means a new season
					// began, so the current record is backed up as the previous season's before
					// the name is overwritten.
					if(recordData.lastRecordSeasonName != ack.seasonName)
					{
						recordData.BackupToPrev();
					}

					recordData.lastRecordSeasonName = ack.seasonName;
				}
			});
		}
	}

	/// <summary>
	/// Grants the rewards for each rank entry that has reward data and merges them into one list
	/// for the callback, which is null when none matched.
	/// </summary>
	public void OnRankingReward(List<RankData> data_list, Callback<List<ItemInfo>> callback = null)
	{
		List<ItemInfo> rewardItemList = null;

		for(int i = 0; i < data_list.Count; ++i)
		{
			RankRewardData rewardData = GameData.instance.GetRankRewardData(data_list[i].type, 
				data_list[i].rank, data_list[i].count);

			if(rewardData != null)
			{
				List<ItemInfo> temp = CreateSystem.CreateItemList(rewardData.rewardItems);
				if(rewardItemList == null)
				{
					rewardItemList = temp;
				}
				else
				{
					rewardItemList.AddRange(temp);
				}

				GameInfo.IncreaseItemList(temp);
			}
		}

		// Every rank type is marked as rewarded for its previous season, whether or not it
		// produced a reward.
		for(int i = 0; i < (int)RankType.Max; ++i)
		{
			RankRecordData recordData = GameInfo.GetRankRecordData((RankType)i);
			if(recordData != null)
			{
				recordData.lastRewardSeasonName = recordData.prevRecordSeasonName;
			}
		}

		Messenger.Broadcast("UpdateItem", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("UpdateAssetInfo", MessengerMode.DONT_REQUIRE_LISTENER);

		if(callback != null)
		{
			callback(rewardItemList);
		}
	}

	/// <summary>
	/// Reports the login with a snapshot of equipped gear and abilities; the response is ignored.
	/// </summary>
	public void UserLoginLog(bool firstLogin)
	{
		GameInfo.firstLogin = firstLogin;

		List<EquipmentLogData> equipmentLogList = new List<EquipmentLogData>(10);
		// The list is created with capacity 10, so the loop visits part type values 0 through 9;
		// slots with nothing equipped are skipped.
		for(int i = 0; i < equipmentLogList.Capacity; i++)
		{
			PartsType partsType = (PartsType)i;
			EquipmentInfo info = null;

			switch(partsType)
			{
			case PartsType.Weapon:
				info = GameInfo.equipWeapon;
				break;
			case PartsType.Avatar:
				info = GameInfo.equipAvatar;
				break;
			default:
				info = GameInfo.equippedArmors[i];
				break;
			}

			if(info != null)
			{
				EquipmentLogData data = new EquipmentLogData();
				data.equipmentType = partsType.ToString();
				data.level = (int)info.level;
				data.grade = (int)info.grade;
				data.enchant = (int)info.enhance;
				equipmentLogList.Add(data);
			}
		}

		List<AbilityLogData> abilityLogList = new List<AbilityLogData>(GameInfo.abilityList.Count);
		// Capacity equals the ability count, so one entry is logged for each owned ability.
		for(int i = 0; i < abilityLogList.Capacity; i++)
		{
			AbilityLogData data = new AbilityLogData();
			data.abilityType = GameInfo.abilityList[i].id.ToString();
			data.level = (int)GameInfo.abilityList[i].level;
			data.grade = (int)GameInfo.abilityList[i].grade;
			data.count = (int)GameInfo.abilityList[i].count;
			abilityLogList.Add(data);
		}

		RequestQueue.Instance.UserLoginLog(GameInfo.userID, equipmentLogList, abilityLogList, 
			GameInfo.firstLogin,
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(UserLoginLogAck ack) {});
	}

	/// <summary>
	/// Reports a completed purchase with its price and receipt; the response is ignored.
	/// </summary>
	public void BillingLog(AcquireCashType cashType, string store, string receipt)
	{
		RequestQueue.Instance.BillingLog(GameInfo.userID, 
			cashType.ToString(), AcquireCashTypePrice.GetPrice(cashType),
			store, 
			GameInfo.billingCount, GameInfo.firstLogin, receipt,
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(BillingLogAck ack) {});
	}

	/// <summary>
	/// Each consumable flag is true when that consumable was chosen at dungeon entry; a reviveCount
	/// of 0 or less reports that the revive was used.
	/// </summary>
	public void DungeonPlayLog(int dungeonId, bool dungeonClear, bool dungeonFail)
	{
		bool attack = GameInfo.usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Attack));
		bool defence = GameInfo.usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Defence));
		bool healing = GameInfo.usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Healing));
		bool exp = GameInfo.usedConsumableList.Contains(Utility.GetConsumableId(ConsumableType.Experience));

		RequestQueue.Instance.DungeonPlayLog(GameInfo.userID, 
			GameInfo.isAdvanced ? "high" : "normal",
			dungeonId.ToString(), 
			dungeonClear, dungeonFail, 
			GameInfo.reviveCount <= 0,
			attack, defence, healing, exp, 
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(DungeonPlayLogAck ack) {});
	}

	/// <summary>
	/// Reports an equipment upgrade attempt, including failed enhances; the response is ignored.
	/// </summary>
	public void EquipmentLog(PartsType partsType, UpgradeType upgradeType, int value, bool success)
	{
		RequestQueue.Instance.EquipmentLog(GameInfo.userID, partsType.ToString(), upgradeType.ToString(), 
			value, success,
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(EquipmentLogAck ack) {});
	}

	public void AbilityLog(int abilityID, UpgradeType upgradeType, int value)
	{
		RequestQueue.Instance.AbilityLog(GameInfo.userID, abilityID.ToString(), upgradeType.ToString(), value,
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(AbilityLogAck ack) {});
	}

	public void ShopLog(int productID)
	{
		RequestQueue.Instance.ShopLog(GameInfo.userID, productID.ToString(),
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(ShopLogAck ack) {});
	}

	/// <summary>
	/// isMission chooses the "mission" or "achievement" label for the same report.
	/// </summary>
	public void MissionLog(bool isMission, int missionid)
	{
		RequestQueue.Instance.MissionLog(GameInfo.userID, isMission ? "mission" : "achievement", missionid,
			GameInfo.level, GameInfo.GetCurrencyCount(CurrencyType.Gold), GameInfo.GetCurrencyCount(CurrencyType.Cube), 
			delegate(MissionLogAck ack) {});
	}
}
