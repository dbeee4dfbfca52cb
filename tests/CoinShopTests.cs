/*
 * Drives the coin shop through host tap commands and checks both the screen dump and the saved
 * coin count. The first test covers two offers: a pack the default store refuses, which leaves the
 * starting 500 coins, and a video offer that adds 200. The second test turns on the static
 * StandardPurchasingModule.PayForTests before Start so that the pack's purchase goes through. It
 * turns the flag off again in finally, because the flag outlives the test and later tests expect
 * the default store.
 */
using UnityEngine.Purchasing;
using Xunit;

public class CoinShopTests : GameTest
{
	/// <summary>The store refuses a pack (no coins), the video offer pays its coins, Back leads to the menu.</summary>
	[Fact]
	public void RefusedPurchaseAndRewardedVideo()
	{
		Start();
		string shop = Run("tap MenuScreenController.ButtonShop", "tap ShopScreenController.GoMoneyShop", "screen");
		Assert.Equal("Handful of coins", Shown(shop, "ShopMoneyItem(Clone)/title"));
		Assert.Equal("$0.99", Shown(shop, "ShopMoneyItem(Clone)/Buy/price"));
		Assert.Equal("WATCH", Shown(shop, "ShopMoneyItem(Clone)/Video/label"));

		// Item #1 is the coins_pack_1 offer. The refusal must leave both the label and PlayerInfo
		// at the starting 500.
		string refused = Run("tap ShopMoneyItemController#1.Buy", "wait 1", "screen");
		Assert.Contains("Purchase failed: coins_pack_1", refused);
		Assert.Equal("500", Shown(refused, "ShopMoneyScreen/coins"));
		Assert.Equal(500f, PlayerInfo.Get(PlayerInfo.Param.Coins));

		// Item #4 is the coins_video offer. With 500 already held, its +200 makes the 700 checked
		// below.
		string video = Run("tap ShopMoneyItemController#4.Buy", "wait 2", "screen");
		Assert.Contains("Purchase success: coins_video, +200 coins", video);
		Assert.Equal("700", Shown(video, "ShopMoneyScreen/coins"));

		Assert.Contains("screen: MenuScreenController", Run("tap ShopMoneyScreenController.Back", "screen"));
	}

	/// <summary>With a store that pays, the pack's receipt is validated and its coins come.</summary>
	[Fact]
	public void PaidPurchaseIsValidatedAndGivesCoins()
	{
		try
		{
			StandardPurchasingModule.PayForTests = true;
			Start();
			string paid = Run("tap MenuScreenController.ButtonShop", "tap ShopScreenController.GoMoneyShop",
				"tap ShopMoneyItemController#2.Buy", "wait 2", "screen");
			Assert.Contains("Receipt is valid", paid);
			Assert.Contains("ProcessPurchase: PASS. Product: coins_pack_2", paid);
			// 6500 is the starting 500 plus the 6000 that coins_pack_2 pays.
			Assert.Equal("6500", Shown(paid, "ShopMoneyScreen/coins"));
			Assert.Equal(6500f, PlayerInfo.Get(PlayerInfo.Param.Coins));
		}
		finally
		{
			StandardPurchasingModule.PayForTests = false;
		}
	}
}
