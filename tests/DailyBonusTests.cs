using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
	const string Panel = "DailyBonusWindow/panel/";

	static bool Owned(string part)
	{
		return ShopItemsController.instance.GetItemById(part).IsBuyed();
	}

	/// <summary>Both saved claim times, as if the last claim was that many hours earlier.</summary>
	static void MoveClaimsBack(int hours)
	{
		foreach (string key in new[] { DailyBonusController.PREFS_KEY, DailyBonusController.PREFS_KEY_FIRST })
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) - hours * 3600);
		PlayerPrefs.Save();
	}

	void ClaimFirstDay()
	{
		Start();
		Run("wait 3", "tap DailyBonusController.PickUp", "wait 1");
		Assert.True(Owned("engineCover_08"));
	}

	[Fact] // First start: day 1's window with the cowling; taking it gives the part and hides the window.
	public void FirstStartOffersTheCowlingAndPickUpGivesIt()
	{
		string screen = Start() + Run("wait 3", "screen");
		Assert.Equal("Today's prize: Golden cowling", Shown(screen, Panel + "title"));
		Assert.Equal("engineCover_08_icon", Shown(screen, Panel + "icon"));
		Assert.Equal("today", Shown(screen, "day1/today"));
		Assert.Equal("Ready!", Shown(screen, "ButtonDailyBonus/timer"));
		Assert.False(Owned("engineCover_08"));

		string after = Run("tap DailyBonusController.PickUp", "wait 1", "screen");
		Assert.True(Owned("engineCover_08"));
		Assert.Null(Shown(after, Panel + "title"));
		Assert.Contains("Notification 0 scheduled", screen + after);
		Assert.Matches("^2[34]H [0-5][0-9]M$", Shown(after, "ButtonDailyBonus/timer"));
	}

	[Fact] // Within a day of the claim: no window at start; the menu's button shows the countdown and tomorrow's prize.
	public void BeforeADayPassesTheButtonShowsTheCountdown()
	{
		ClaimFirstDay();
		string screen = Start() + Run("wait 2", "screen");
		Assert.Null(Shown(screen, Panel + "title"));
		Assert.DoesNotContain("Bonus for day", screen);

		screen = Run("tap MenuScreenController.ButtonDailyBonus", "wait 1", "screen");
		Assert.Equal("Tomorrow's prize: Golden tail", Shown(screen, Panel + "title"));
		Assert.Matches("^23:59:[0-5][0-9]$", Shown(screen, Panel + "timer"));
		Assert.Null(Shown(screen, Panel + "PickUp/label"));
		Assert.False(Owned("tail_08"));
	}

	[Fact] // 25 h after the claim day 2 is due: the message panel shows, its prize is given, day 3's is next.
	public void ADayAfterTheClaimTheSecondDayIsDue()
	{
		ClaimFirstDay();
		MoveClaimsBack(25);
		string screen = Start() + Run("wait 1.5", "screen");
		Assert.Contains("Bonus for day 1", screen);
		Assert.Equal("Your daily bonus is ready!", Shown(screen, "DailyBonusMessage/panel/text"));

		screen = Run("tap DailyBonusMessageController.ShowDailyuBonusWindow", "wait 3", "screen");
		Assert.Equal("Today's prize: Golden tail", Shown(screen, Panel + "title"));
		Assert.Equal("check", Shown(screen, "day1/taken"));
		Assert.Equal("today", Shown(screen, "day2/today"));
		Assert.Equal("+500", Shown(screen, "day1/label"));

		screen = Run("tap DailyBonusController.PickUp", "wait 1.5", "tap MenuScreenController.ButtonDailyBonus", "screen");
		Assert.True(Owned("tail_08"));
		Assert.Null(Shown(screen, "DailyBonusMessage/panel/text"));
		Assert.Equal("Tomorrow's prize: Golden wings", Shown(screen, Panel + "title"));
	}

	[Fact] // Two days without a claim start over at day 1, whose cowling is owned: its coins are given.
	public void AfterTwoDaysTheStreakStartsOverAndAnOwnedPrizeGivesCoins()
	{
		ClaimFirstDay();
		MoveClaimsBack(49);
		string screen = Start() + Run("wait 3", "screen");
		Assert.Equal("Today's prize: +500", Shown(screen, Panel + "title"));
		Assert.Equal("coins", Shown(screen, Panel + "icon"));
		Assert.Equal("today", Shown(screen, "day1/today"));
		Assert.Null(Shown(screen, "day1/taken"));
		Assert.Equal("500", Shown(screen, "MenuScreen/coins"));

		screen = Run("tap DailyBonusController.PickUp", "wait 3", "screen");
		Assert.Equal("1000", Shown(screen, "MenuScreen/coins"));
		Assert.False(Owned("tail_08"));
	}
}
