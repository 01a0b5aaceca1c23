/*
 * Tests of the in-game store: gold purchases with confirmation, cash purchases through a test
 * billing module and receipt manager, rewarded ads, and stamina above its cap. Every test starts
 * from NewPlayerInStore, then clicks store rows by index and checks currencies, Rechargeable's
 * counts, on-screen text and log output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The store, real-money purchases, ads and stamina, on a new guest with a character who opens the store
// from the currency bar (which takes the tutorial to the lobby's Shop tab).
public class StoreTests
{
	static void NewPlayerInStore(string shortcut)
	{
		// Opens the store from the currency bar shortcut and waits 0.2 seconds for the rows to be
		// laid out before any are clicked.
		Play.NewCharacter();
		Play.Send("Panel InGame/Asset", shortcut);
		Assert.True(Play.Until(() => Play.Shows("Panel ItemStore")), Play.Screen());
		Play.Wait(0.2f);
	}

	// The buy button of the store's row (0 = first) on the tab shown.
	static void Buy(int row)
	{
		Play.ClickRow("Panel ItemStore/Scroll View/Grid", row, "Button Buy");
	}

	[Fact]
	public void GameMoneyBuysAfterConfirmingAndShortOfCubesOffersTheCubeTab()
	{
		NewPlayerInStore("OpenStoreStamina");
		Assert.Contains("product_reward_2", Play.Screen());
		Assert.Contains("product_reward_3", Play.Screen());

		// Row 1 of the stamina tab costs gold: 10000 becomes 9000, and it adds 5 stamina above the
		// cap.
		Buy(1);
		Assert.True(Play.Shows("Panel MessageBox"), Play.Screen());
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.Equal(9000, Play.Count(CurrencyType.Gold));
		Assert.Equal(5, Rechargeable.Instance.expandCount);
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");

		// Row 0 needs cubes, which a new guest lacks; answering Yes switches to the cube tab, and
		// neither gold nor stamina changes.
		Buy(0);
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.Contains("not_enough_cube_title", Play.Screen());
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		Play.Wait(0.2f);
		Assert.Contains("product_reward_4", Play.Screen());
		Assert.Equal(9000, Play.Count(CurrencyType.Gold));
		Assert.Equal(5, Rechargeable.Instance.expandCount);
	}

	[Fact]
	public void CashPurchaseGrantsOnlyWhenPaidAndAPendingReceiptIsGrantedAtTheCheckpoint()
	{
		NewPlayerInStore("OpenStoreCube");
		IAPReceiptManager receipts = Util.MonoSingleton<IAPReceiptManager>.Instance;

		// Without approval the test billing declines, so nothing is granted and no receipt is
		// kept.
		Buy(0);
		Assert.Contains("[Billing] purchase declined: ", Play.Output());
		Assert.False(Play.Shows("Panel Connecting"), Play.Screen());
		Assert.Equal(0, Play.Count(CurrencyType.Cube));
		Assert.Equal(0, receipts.GetCountOfReceiptData());

		// After approval row 0 grants 30 cubes, raises the billing count to 1, and the receipt is
		// consumed.
		StandardPurchasingModule.TestApproveNextPurchase();
		Buy(0);
		Assert.True(Play.Until(() => Play.Count(CurrencyType.Cube) == 30, 5f), Play.Screen());
		Assert.Equal(1, GameInfo.billingCount);
		Assert.Equal(0, receipts.GetCountOfReceiptData());
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");

		// Paid, but the game stopped before granting it: the receipt stays until the next checkpoint.
		StandardPurchasingModule.TestApproveNextPurchase();
		// With no success handler the paid purchase is not granted, so its receipt stays and cubes
		// remain at 30.
		IAPProcessor.Instance.onSuccess = null;
		IAPProcessor.Instance.PurchaseByIAPType((int)AcquireCashType.product_91002_5500);
		Assert.Equal(1, receipts.GetCountOfReceiptData());
		Assert.Equal(30, Play.Count(CurrencyType.Cube));

		// Game Start acts as the checkpoint, and the pending receipt grants 55 more, taking cubes
		// from 30 to 85.
		Play.Send("Panel Main/Menu List/Tab GameStart", "OnClick");
		Assert.True(Play.Until(() => Play.Count(CurrencyType.Cube) == 85), Play.Screen());
		Assert.Equal(0, receipts.GetCountOfReceiptData());
	}

	[Fact]
	public void AnAdProductPlaysTheVideoGrantsAndCoolsDownAndTheStoreShowsTheBannerAndOfferWall()
	{
		NewPlayerInStore("OpenStoreCube");
		Assert.Contains("[Ads] banner shown\n", Play.Output());

		// Row 2 is an ad product: no cube is granted on the click, only after the video ends
		// within 3 seconds.
		Buy(2);
		Assert.Equal(0, Play.Count(CurrencyType.Cube));
		Assert.True(Play.Until(() => Play.Count(CurrencyType.Cube) == 1, 3f), Play.Screen());
		Assert.True(Play.Shows("Panel Reward Popup"), Play.Screen());
		Play.Send("Panel Reward Popup/Button OK", "OnClick");
		Assert.DoesNotContain("ad_reward", Play.Screen());
		// During the cooldown a second click grants nothing within 2 seconds.
		Buy(2);
		Play.Wait(2f);
		Assert.Equal(1, Play.Count(CurrencyType.Cube));

		Play.Send("Panel ItemStore/Tab FreeGem", "OnClick");
		Assert.Contains("[Tapjoy] offer wall opened: Offerwall\n", Play.Output());
	}

	[Fact]
	public void StaminaOverTheCapShowsAsExtraIsSpentFirstAndRechargesAPointEveryTenMinutes()
	{
		NewPlayerInStore("OpenStoreStamina");
		Rechargeable stamina = Rechargeable.Instance;
		Assert.Equal(60, stamina.defaultCount);

		Buy(1);
		Play.Send("Panel MessageBox/Button Yes", "OnClick");
		// Stamina above the cap of 60 shows as a "+5" suffix.
		Assert.Contains("60/60 +5", Play.Screen());

		// Entering a dungeon takes its point from the extra stamina (5 to 4) and leaves the capped
		// count at 60.
		ActionManager.instance.PVEGameEnter(GameInfo.GetLastDungeonId(), false, new List<int>());
		Assert.Equal(4, stamina.expandCount);
		Assert.Equal(60, stamina.defaultCount);

		// Extra stamina is spent first: of 7 points, 4 come from extra and 3 from the capped
		// count, leaving 57.
		GameInfo.DecreaseCurrency(CurrencyType.Stamina, 7);
		Assert.Equal(57, stamina.defaultCount);

		// 25 minutes pass on the unbiased clock.
		stamina.nextChargeTime = stamina.nextChargeTime.AddMinutes(-25);
		stamina.maxChargeTime = stamina.maxChargeTime.AddMinutes(-25);
		// The 1.1-second wait lets the recharge tick run; 25 minutes at one point per ten minutes
		// adds 2, so 57 becomes 59.
		Play.Wait(1.1f);
		Assert.Equal(59, stamina.defaultCount);
		Assert.Contains("59/60", Play.Screen());

		// Ten more minutes add the last point, reaching the cap of 60.
		stamina.maxChargeTime = stamina.maxChargeTime.AddMinutes(-10);
		Play.Wait(1.1f);
		Assert.Equal(60, stamina.defaultCount);
	}
}
