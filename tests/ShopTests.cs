/*
 * These tests check the shop and plane parts. Each game test starts the game, sends commands such
 * as taps, waits, key presses and screen dumps through Run, and reads a displayed value with Shown
 * by object path. The first two tests play through menus: a successful purchase, then a locked
 * part and an unaffordable one, which must both leave coins and the equipped plane unchanged. The
 * last two tests build planes directly from part id strings, so they check catalog lookups and
 * encodings without going through any screen.
 */
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>Buying a part takes its price, equips it, completes its mission, and the next match flies it.</summary>
	[Fact]
	public void BuyingAPartEquipsItForTheNextMatch()
	{
		Start();
		string shop = Run("tap MenuScreenController.ButtonShop", "screen");
		// The second item's price is 400; the player starts with 500 coins, as the next test
		// shows.
		Assert.Equal("400", Shown(shop, "ShopItem(Clone)/Buy/price"));

		string bought = Run("tap ShopItemController#2.Buy", "wait 2", "screen");
		// 500 coins minus the 400 price leaves 100.
		Assert.Equal("100", Shown(bought, "ShopScreen/coins"));
		Assert.Equal("body_02", Shown(bought, "preview/body"));
		Assert.Equal("12", Shown(bought, "info/hp"));
		Assert.Equal("Mission completed: Buy a new body", Shown(bought, "AimMessage/message"));
		Assert.True(Missions.GetByTitle("mission_buy_body").IsCompleted());
		Assert.True(ShopItemsController.instance.GetItemById("body_02").IsBuyed());
		Assert.Equal("body_02", PlayerInfo.GetPlane().bodyId);
		// Previewing body_01 shows its hp of 10 but does not unequip body_02, which the match
		// below still flies.
		Assert.Equal("10", Shown(Run("tap ShopItemController#1.ShowPreview", "screen"), "info/hp"));

		// Escape returns from the shop to the menu. The match log carries the short plane string:
		// body 02, all other parts 01.
		string match = Run("key Escape", "tap MenuScreenController.ButtonPlayOffline", "wait 1");
		Assert.Contains("Get Plane: 02~01~01~01~01", match);
		Assert.Equal("body_02", GameController.instance.PlayerControl.planeBuilder.bodyId);
		Assert.Equal(12f, GameController.instance.PlayerControl.planeBuilder.health);
	}

	/// <summary>A locked part only tells when it opens; a part too dear opens the no-money window, which leads to the coin shop.</summary>
	[Fact]
	public void LockedOrTooDearPartsAreNotBought()
	{
		Start();
		Run("tap MenuScreenController.ButtonShop");
		// Item four needs level 10, so Buy opens a popup with the unlock level instead of the
		// no-money window.
		string locked = Run("tap ShopItemController#4.ShowPreview", "tap ShopItemController#4.Buy", "wait 1", "screen");
		Assert.Equal("Opens at level 10\\nHP: 15", Shown(locked, "Popup(Clone)/panel/text"));
		Assert.Null(Shown(locked, "NoMoneyWindow(Clone)/HeadText"));
		Assert.Equal("500", Shown(locked, "ShopScreen/coins"));
		Run("tap Popup.ButtonClick 1");
		Assert.False(Dordevel.UI.Popup.IsVisible());

		// Item three costs more than the 500 coins held, so the no-money window opens and nothing
		// is charged.
		string poor = Run("tap ShopItemController#3.Buy", "wait 1", "screen");
		Assert.Equal("NOT ENOUGH COINS", Shown(poor, "NoMoneyWindow(Clone)/HeadText"));
		Assert.Equal("500", Shown(poor, "ShopScreen/coins"));
		Assert.Equal(500f, PlayerInfo.Get(PlayerInfo.Param.Coins));
		Assert.False(ShopItemsController.instance.GetItemById("body_03").IsBuyed());
		Assert.False(ShopItemsController.instance.GetItemById("body_04").IsBuyed());
		Assert.Equal("body_01", PlayerInfo.GetPlane().bodyId);

		string coinShop = Run("tap NoMoneyWindow.MoneyShop", "screen");
		Assert.Contains("screen: ShopMoneyScreenController", coinShop);
		Assert.Null(Shown(coinShop, "NoMoneyWindow(Clone)/HeadText"));
	}

	/// <summary>Each stat comes from the catalog entry of the part that drives it; unknown parts change nothing.</summary>
	[Fact]
	public void PlaneStatsComeFromTheCatalog()
	{
		ShopItemsController shop = ShopItemsController.instance;
		// Part ids are separated by '~' in the order body, tail, engine, engine cover, wings.
		PlaneBuilder plane = PlaneBuilder.CreateFromStringData("body_05~tail_04~engine_06~engineCover_03~wings_07");
		Assert.Equal(shop.GetItemById("body_05").health, plane.health);
		Assert.Equal(shop.GetItemById("body_05").cabinId, plane.cabinId);
		Assert.Equal(shop.GetItemById("tail_04").angSpeedCoeffitient, plane.angSpeedCoeff);
		Assert.Equal(shop.GetItemById("engine_06").speedCoeffitient, plane.speedCoeff);
		Assert.Equal(shop.GetItemById("engineCover_03").shootSpeedCoeffitient, plane.shootSpeed);
		Assert.Equal(shop.GetItemById("wings_07").ammoCoeffitient, plane.ammoCoeff);
		// Without this guard, a default engine would pass the speed check without proving any
		// catalog lookup.
		Assert.NotEqual(PlaneBuilder.Default().speedCoeff, plane.speedCoeff);

		float speed = plane.speedCoeff;
		Assert.Null(shop.GetItemById("engine_99"));
		// An unknown engine id finds no catalog entry, so the speed coefficient stays as it was.
		Assert.Equal(speed, plane.SetEngine("engine_99").speedCoeff);
	}

	/// <summary>The short string and int plane data give back the same parts.</summary>
	[Fact]
	public void PlaneDataRoundTrips()
	{
		PlaneBuilder plane = PlaneBuilder.CreateFromStringData("body_08~tail_07~engine_03~engineCover_05~wings_02");
		Assert.Equal("08~07~03~05~02", plane.GetShortStringData());
		// The short string drops the part prefixes, and the int joins the two-digit numbers:
		// 08,07,03,05,02 gives 807030502, losing only the leading zero.
		Assert.Equal(807030502, plane.GetIntData());

		PlaneBuilder fromShort = PlaneBuilder.Default();
		fromShort.SetShortStringData(plane.GetShortStringData());
		PlaneBuilder fromInt = PlaneBuilder.Default();
		fromInt.SetIntData(plane.GetIntData());
		Assert.Equal(plane.GetStringData(), fromShort.GetStringData());
		Assert.Equal(plane.GetStringData(), fromInt.GetStringData());
		// Cabin and health come from the body entry, so matching them shows the int path restored
		// the body.
		Assert.Equal(plane.cabinId, fromInt.cabinId);
		Assert.Equal(plane.health, fromInt.health);
	}
}
