using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OfflineMatchTests : GameTest
{
	static OfflineServerEmulator Emulator => Object.FindObjectOfType<OfflineServerEmulator>();

	/// <summary>Sets the emulated round's remaining time.</summary>
	static void SetTimeLeft(float seconds)
	{
		typeof(OfflineServerEmulator).GetField("_time", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Emulator, seconds);
	}

	string Play()
	{
		Start();
		return Run("wait 3", "tap MenuScreenController.ButtonPlayOffline", "wait 1", "screen");
	}

	/// <summary>The player's bullet hits a living bot clear of others; the screen 0.6 s later.</summary>
	string Kill()
	{
		PlaneData[] planes = null;
		var game = Emulator.OnUpdate;
		Emulator.OnUpdate = (p, b, t) => { planes = p; game(p, b, t); };
		Run("wait 0.02");
		Emulator.OnUpdate = game;
		Emulator.ShootBullet("player", planes.Where(p => p.IsBot && !p.Dead).OrderBy(p => planes.Count(q => (q.Position - p.Position).sqrMagnitude < 1)).First().Position, Vector2.zero, 100, 15);
		return Run("wait 0.6", "screen");
	}

	/// <summary>A new user's round played to its end: the results, then the menu's last battle.</summary>
	[Fact]
	public void RoundPlayedToItsEndShowsResultsThenMenu()
	{
		string game = Play();
		Assert.Equal("01:59", Shown(game, "GameScreen/timer"));
		Assert.InRange(game.Split('\n').Count(l => l.Contains("MatchStat/list/item(Clone)/name: ")), 3, 5);
		Assert.StartsWith("health_bar", Shown(game, "GameScreen/healthSlider"));
		Kill();
		string results = Run("wait 125", "screen");
		Assert.Equal("1", Shown(results, "destroyed/planes"));
		Assert.Equal("exp_bar 0.12", Shown(results, "ResultsScreen/progress"));
		Assert.Equal("1", Shown(results, "ResultsScreen/level"));
		string menu = Run("tap ResultsScreenController.NextButton", "wait 1", "screen");
		Assert.Contains("screen: MenuScreenController", menu);
		Assert.Equal("1", Shown(menu, "roundResults/killsResult"));
		Assert.Equal("150", Shown(menu, "roundResults/coinsResult"));
		Assert.Equal("650", Shown(menu, "MenuScreen/coins"));
	}

	/// <summary>A round the player leads shows the win title when its time runs out, and leaves no plane behind.</summary>
	[Fact]
	public void RoundWonByThePlayerShowsTheWinTitle()
	{
		Play();
		Kill();
		SetTimeLeft(0.1f);
		string results = Run("wait 1", "screen");
		Assert.Equal("YOU WON!", Shown(results, "ResultsScreen/TitleWon"));
		Assert.Null(Shown(results, "ResultsScreen/TitleLose"));
		Assert.Empty(Object.FindObjectsOfType<PlaneController>());
	}

	/// <summary>A start whose time is already up goes back to the menu and builds no planes.</summary>
	[Fact]
	public void StartWithNoTimeLeftStopsAtOnce()
	{
		Start();
		Run("wait 3");
		Object.FindObjectOfType<MenuScreenController>().ButtonPlayOffline();
		SetTimeLeft(0f);
		Run("wait 0.02");
		Assert.False(GameController.instance.GameOn);
		Assert.Empty(Object.FindObjectsOfType<PlaneController>());
		Assert.Contains("screen: MenuScreenController", Run("wait 1", "screen"));
	}

	/// <summary>A restarted round shows the spawn effect again on every plane.</summary>
	[Fact]
	public void RestartShowsTheSpawnEffectAgain()
	{
		Play();
		Run("wait 3", "tap GameScreenController.Pause", "tap PauseScreenController.Restart", "wait 0.5");
		Assert.Equal(Object.FindObjectsOfType<PlaneController>().Length, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("SpawnEffect")));
	}

	/// <summary>Pause stops the timer and the planes, Continue lets them go on; the sound button switches.</summary>
	[Fact]
	public void PauseFreezesTheRoundUntilContinue()
	{
		string before = Shown(Play(), "GameScreen/timer");
		PlaneController plane = Object.FindObjectOfType<PlaneController>();
		Vector2 position = plane.Position;
		string paused = Run("tap GameScreenController.Pause", "wait 5", "tap PauseScreenController.SoundClick false", "screen");
		Assert.Contains("screen: PauseScreenController", paused);
		Assert.Equal("sound_off", Shown(paused, "PauseScreen/soundButton_off"));
		Assert.Equal(position, plane.Position);
		Assert.Equal(before, Shown(Run("tap PauseScreenController.Continue", "screen"), "GameScreen/timer"));
		Assert.NotEqual(before, Shown(Run("wait 2", "screen"), "GameScreen/timer"));
		Assert.NotEqual(position, plane.Position);
	}

	/// <summary>A hit takes health (also beside a plane flying diagonally), a killing hit counts once, a bullet spares its own team, and the dead come back after 3 s.</summary>
	[Fact]
	public void EmulatorHitsKillsAndRespawnsAfterThreeSeconds()
	{
		Start();
		OfflineServerEmulator emulator = Emulator;
		PlaneData[] planes = null;
		emulator.OnUpdate = (p, b, t) => planes = p;
		emulator.CreateGame(2, "me", "me");
		Run("wait 0.02");
		PlaneData me = planes.First(p => !p.IsBot), bot = planes.First(p => p.IsBot);
		me.Position = new Vector2(-9, -1);
		bot.Position = new Vector2(5, 3);
		float health = bot.Health;
		emulator.ShootBullet("0", bot.Position, Vector2.zero, 1, 15);
		emulator.ShootBullet("me", bot.Position, Vector2.zero, 1, 15);
		Run("wait 0.02");
		Assert.Equal(health - 1, bot.Health);
		bot.Velocity = new Vector2(0.6f, 0.8f);
		emulator.ShootBullet("me", bot.Position + new Vector2(-0.4f, 0.3f), Vector2.zero, 1, 15);
		Run("wait 0.02");
		Assert.Equal(health - 2, bot.Health);
		emulator.ShootBullet("me", bot.Position, Vector2.zero, 100, 15);
		Run("wait 0.02");
		emulator.ShootBullet("me", bot.Position, Vector2.zero, 100, 15);
		Run("wait 0.02");
		Assert.True(bot.Dead);
		Assert.Equal(0, bot.Health);
		Statistic[] stats = emulator.GetStatistics();
		Assert.Equal(new[] { (1, 0, 4), (0, 1, 0) }, new[] { "me", "0" }.Select(id => stats.Where(s => s.ID == id).Select(s => (s.Kill, s.Death, s.Hit)).Single()));
		Run("wait 2.9");
		Assert.True(bot.Dead);
		Run("wait 0.2");
		Assert.False(bot.Dead);
		Assert.Equal(health, bot.Health);
	}

	/// <summary>Kills within 3 s make double and triple kills, each pays 60 experience and 150 coins; the board ranks by kills, then name.</summary>
	[Fact]
	public void KillsShowMultiKillsPayAndRankTheBoard()
	{
		string game = Play();
		for (int i = 0; i < 20 && game.Split('\n').Count(l => l.Contains("list/item(Clone)/name")) < 4; i++)
			game = Run("tap GameScreenController.Pause", "tap PauseScreenController.Restart", "wait 1", "screen");
		foreach (string last in new[] { "lastKill1", "lastKill2" })
			typeof(MatchStat).GetField(last, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, float.MinValue);
		Assert.Contains("Enemy destroyed!", Kill());
		Assert.Contains("Double kill!", Kill());
		string third = Kill();
		Assert.Contains("Triple kill!", third);
		Assert.Equal("1. " + PlayerInfo.GetNickname(), Shown(third, "list/item(Clone)/name"));
		Assert.Equal("3", Shown(third, "list/item(Clone)/kills"));
		string[] rows = third.Split('\n').Where(l => l.Contains("list/item(Clone)/")).Select(l => l.Split(": ")[1]).ToArray();
		var board = rows.Where((r, i) => i % 2 == 0).Select((r, i) => (-int.Parse(rows[2 * i + 1]), r.Substring(r.IndexOf(' ') + 1))).ToArray();
		Assert.Equal(board.OrderBy(r => r), board);
		Run("wait 3");
		string single = Kill();
		Assert.Contains("Enemy destroyed!", single);
		Assert.DoesNotContain("kill!", single);
		Assert.Equal(240, PlayerInfo.Get(PlayerInfo.Param.Experience));
		Assert.Equal(1100, PlayerInfo.Get(PlayerInfo.Param.Coins));
	}

	/// <summary>The round's experience fills the level bar; a level gained shows the level-up and adds its reward.</summary>
	[Fact]
	public void ResultsCountExperienceAndLevelUpPaysItsReward()
	{
		Play();
		PlayerInfo.Add(PlayerInfo.Param.Experience, 480);
		Kill();
		string results = Run("wait 125", "screen");
		Assert.Equal("exp_bar 0.06", Shown(results, "ResultsScreen/progress"));
		Assert.Equal("2", Shown(results, "ResultsScreen/level"));
		string levelUp = Run("tap ResultsScreenController.NextButton", "wait 1", "screen");
		Assert.Equal("2", Shown(levelUp, "levelUp/Level"));
		Assert.Equal("+200", Shown(levelUp, "content/reward(Clone)"));
		Assert.Equal("850", Shown(Run("tap ResultsScreenController.NextButton", "wait 2", "screen"), "MenuScreen/coins"));
	}

	/// <summary>The bot turns toward its target the short way, by at most maxRadians, and reaches a target within that.</summary>
	[Fact]
	public void BotTurnIsLimitedAndTakesTheShortWay()
	{
		AssertNear(new Vector2(Mathf.Cos(0.1f), Mathf.Sin(0.1f)), BotController.Turn(new Vector2(1, 0), Vector2.up, 0.1f));
		AssertNear(new Vector2(Mathf.Cos(0.1f), -Mathf.Sin(0.1f)), BotController.Turn(new Vector2(1, 0) * 3.5f, new Vector2(-1, -0.1f), 0.1f));
		AssertNear(new Vector2(10, 0.5f).normalized, BotController.Turn(new Vector2(1, 0), new Vector2(10, 0.5f), 0.1f));
	}

	static void AssertNear(Vector2 expected, Vector2 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, actual.ToString());
	}
}
