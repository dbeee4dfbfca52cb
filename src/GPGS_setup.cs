/*
 * Static holder of public string constants, one for each leaderboard or achievement identifier:
 * three leaderboards and five numbered achievements. Because they are const, their values are
 * compiled into each caller, so changing them means rebuilding the callers.
 */
using UnityEngine;
using GooglePlayGames;

public static class GPGS_setup {
	public const string leaderboard_most_experienced = "YOUR_LEADERBOARD_ID_MOST_EXPERIENCED";
	public const string achievement_dummy_1 = "YOUR_ACHIEVEMENT_ID_DUMMY_1";
	public const string achievement_dummy_2 = "YOUR_ACHIEVEMENT_ID_DUMMY_2";
	public const string achievement_dummy_3 = "YOUR_ACHIEVEMENT_ID_DUMMY_3";
	public const string achievement_dummy_4 = "YOUR_ACHIEVEMENT_ID_DUMMY_4";
	public const string achievement_dummy_5 = "YOUR_ACHIEVEMENT_ID_DUMMY_5";
	public const string leaderboard_kill_in_one_fight = "YOUR_LEADERBOARD_ID_KILL_IN_ONE_FIGHT";
	public const string leaderboard_rating_in_network_game = "YOUR_LEADERBOARD_ID_RATING_IN_NETWORK_GAME";
}
