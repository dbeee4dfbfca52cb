/*
 * Plays one offline match in which a player's bullet downs a bot, then checks that the menu's
 * leaderboard shows the 60 experience that the match end reported. Before the match, the
 * leaderboard is checked to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LeaderboardTests : GameTest
{
	/// <summary>The experience that an offline match's end reports is on the leaderboard that the menu opens.</summary>
	[Fact]
	public void MatchEndReportsExperienceThatTheLeaderboardShows()
	{
		Start();
		Assert.Contains("leaderboards are empty", Run("wait 6", "tap MenuScreenController.ShowLeaderboard"));
		Run("tap MenuScreenController.ButtonPlayOffline", "wait 1");
		OfflineServerEmulator emulator = Object.FindObjectOfType<OfflineServerEmulator>();
		PlaneData[] planes = null;
		var game = emulator.OnUpdate;
		// Wraps the game's update callback so that the next frame hands over the plane array,
		// while the game still gets every update.
		emulator.OnUpdate = (p, b, t) => { planes = p; game(p, b, t); };
		Run("wait 0.02");
		// Aims at the living bot with the fewest planes within distance 1. A count of 1 is the bot
		// alone, so no other plane takes the 100-damage bullet.
		emulator.ShootBullet("player", planes.Where(p => p.IsBot && !p.Dead).OrderBy(p => planes.Count(q => (q.Position - p.Position).sqrMagnitude < 1)).First().Position, Vector2.zero, 100, 15);
		Run("wait 125", "tap ResultsScreenController.NextButton", "wait 1");
		Assert.Contains("Leaderboard LEADERBOARD_EXPERIENCE_ID: Player 60", Run("tap MenuScreenController.ShowLeaderboard"));
	}
}
