/*
 * Checks how missions complete and pay. Buying a body completes "Buy a new body", and the round's
 * results pay its 300 experience and move the list on to later missions. A kill mission's
 * CheckMission is true from its target value upward. A second results screen pays nothing for a
 * mission that was already paid. The last test reaches the results by calling
 * GameScreenController.instance.OnGameFinished directly instead of waiting out a 125-second round.
 */
using Xunit;

public class MissionsTests : GameTest
{
	[Fact] // Buying a body completes its mission; the round's results pay 300 experience and the list shows the next mission.
	public void ABoughtPartCompletesItsMissionAndTheResultsPayIt()
	{
		Start();
		string screen = Run("wait 3", "tap MenuScreenController.ButtonMissions", "wait 1", "screen");
		Assert.Contains("title: Buy a new body", screen);
		Assert.DoesNotContain("title: Pick up 5 bonuses", screen);
		// The Skip button's value for the first mission is 200.
		Assert.Equal("200", Shown(screen, "MissionItem(Clone)/Skip/value"));

		screen = Run("key Escape", "tap MenuScreenController.ButtonShop", "wait 1", "tap ShopItemController#2.Buy", "screen");
		Assert.Equal("Mission completed: Buy a new body", Shown(screen, "AimMessage/message"));

		string log = Run("key Escape", "wait 1", "tap MenuScreenController.ButtonPlayOffline", "wait 125", "screen");
		Assert.Contains("screen: ResultsScreenController", log);
		Assert.Contains("missions: 300", log);
		screen = Run("tap ResultsScreenController.NextButton", "wait 1", "screen");
		// 0.60 is 300 of the 500 experience that level 1 spans. That same span makes 60 experience
		// read 0.12 in the offline match tests.
		Assert.Equal("exp_bar 0.60", Shown(screen, "MenuScreen/expSlider"));

		screen = Run("tap MenuScreenController.ButtonMissions", "wait 2", "screen");
		Assert.Contains("title: Shoot down 3 planes in one offline battle", screen);
		Assert.Contains("title: Pick up 5 bonuses", screen);
		Assert.DoesNotContain("title: Buy a new body", screen);
	}

	[Fact] // A kill mission completes at its target, not one below it.
	public void CheckMissionIsTrueFromItsTarget()
	{
		// Needs no Start, because the mission is looked up statically by its title key.
		Missions.MissionInfo kills = Missions.GetByTitle("mission_kill_offline");
		Assert.Equal(3f, kills.GetValue());
		// With a target of 3, a count of 2 must still be false and a count of 3 true, so the
		// comparison includes the target.
		Assert.False(kills.CheckMission(2));
		Assert.True(kills.CheckMission(3));
	}

	[Fact] // A second results screen does not pay a mission already paid.
	public void AMissionIsPaidOnce()
	{
		Start();
		Run("wait 3");
		// Marks the body mission completed without buying anything, so the first results screen
		// has exactly one mission to pay.
		Missions.SetCompleted("mission_buy_body");
		for (int round = 0; round < 2; round++)
		{
			Run("tap MenuScreenController.ButtonPlayOffline", "wait 2");
			GameScreenController.instance.OnGameFinished();
			Assert.Contains("screen: ResultsScreenController", Run("wait 1", "screen"));
			// Experience stays at 300 after both rounds, so the second results screen added
			// nothing for the same mission.
			Assert.Equal(300f, PlayerInfo.Get(PlayerInfo.Param.Experience));
			Assert.True(Missions.GetByTitle("mission_buy_body").IsViewed());
			Run("tap ResultsScreenController.NextButton", "wait 1");
		}
	}
}
