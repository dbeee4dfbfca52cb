/*
 * Start-up tests, each in a fresh data folder: the first checks what a new player's menu shows and
 * that Escape leaves the shop and then quits from the menu; the second runs with a Russian locale
 * and checks translated texts and the fallback for an unknown key.
 */
using System;
using Xunit;

public class StartTests : GameTest
{
	[Fact] // First start: the menu with a generated name, the starting coins, level 1 and the daily bonus; Escape goes back, then quits.
	public void TheMenuComesUpAndEscapeGoesBackThenQuits()
	{
		string screen = Start() + Run("wait 3", "screen");
		Assert.Contains("screen: MenuScreenController", screen);
		// A capitalised word followed by exactly two digits, such as "Falcon42".
		Assert.Matches("^[A-Z][a-z]+[0-9]{2}$", Shown(screen, "MenuScreen/nickname"));
		Assert.Equal("500", Shown(screen, "MenuScreen/coins"));
		Assert.Equal("1", Shown(screen, "MenuScreen/level"));
		Assert.Equal("Today's prize: Golden cowling", Shown(screen, "DailyBonusWindow/panel/title"));
		Assert.DoesNotContain("MISSING TRANSLATION", screen);

		Assert.Contains("screen: ShopScreenController", Run("tap MenuScreenController.ButtonShop", "wait 1", "screen"));
		Assert.Contains("screen: MenuScreenController", Run("key Escape", "wait 1", "screen"));
		Assert.False(host.Quit);
		// Only this second Escape, pressed on the menu itself, sets Quit.
		Run("key Escape", "wait 1");
		Assert.True(host.Quit);
	}

	[Fact] // A Russian system shows the Russian column; a key missing from the file shows as itself.
	public void RussianTextsAndAMissingKeyShowsAsItself()
	{
		// Both variables are saved so the finally block restores them for later tests sharing this
		// process.
		string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
		try
		{
			Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
			// Cleared so a set LC_ALL, which takes precedence over LANG, cannot override the
			// Russian locale.
			Environment.SetEnvironmentVariable("LC_ALL", null);
			string screen = Start() + Run("wait 3", "screen");
			Assert.Equal("ГЛАВНОЕ МЕНЮ", Shown(screen, "MenuScreen/title"));
			Assert.Equal("ЗАДАНИЯ", Shown(screen, "ButtonMissions/label"));
			Assert.Equal("logo_ru", Shown(screen, "MenuScreen/logo"));
			Assert.Equal("Сегодняшний приз: Золотой капот", Shown(screen, "DailyBonusWindow/panel/title"));
			Assert.Equal("ФЮЗЕЛЯЖИ", Shown(Run("tap MenuScreenController.ButtonShop", "wait 1", "screen"), "ShopScreen/Title"));
			Assert.Equal("no_such_key", Localizator.s("no_such_key"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
			Environment.SetEnvironmentVariable("LC_ALL", all);
		}
	}
}
