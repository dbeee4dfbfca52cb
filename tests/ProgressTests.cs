using System.Collections.Generic;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact] // Coins, level and the experience bar come from the stored progress, also after a restart.
	public void ProgressOnTheMenuStaysAfterARestart()
	{
		Start();
		Run("wait 3");
		PlayerInfo.Add(PlayerInfo.Param.Coins, 250);
		PlayerInfo.Add(PlayerInfo.Param.Experience, 850);
		Assert.Equal("750", Shown(Run("wait 1", "screen"), "MenuScreen/coins"));

		string screen = Start() + Run("wait 3", "screen");
		Assert.Equal("750", Shown(screen, "MenuScreen/coins"));
		Assert.Equal("2", Shown(screen, "MenuScreen/level"));
		Assert.Equal("exp_bar 0.50", Shown(screen, "MenuScreen/expSlider"));
	}

	[Fact] // Sound and music switch their icons off, stay off after a restart; More games opens the store.
	public void SettingsSwitchSoundAndMusicAndKeepThem()
	{
		Start();
		string screen = Run("wait 3", "tap MenuScreenController.Settings", "wait 1", "screen");
		Assert.Equal("sound_on", Shown(screen, "SettingsWindow(Clone)/SoundClick"));
		Assert.Equal("music_on", Shown(screen, "SettingsWindow(Clone)/MusicClick"));

		screen = Run("tap SettingsWindow.SoundClick", "tap SettingsWindow.MusicClick", "screen");
		Assert.Equal("sound_off", Shown(screen, "SettingsWindow(Clone)/SoundClick"));
		Assert.Equal("music_off", Shown(screen, "SettingsWindow(Clone)/MusicClick"));
		Assert.Contains("OpenURL: market://search?q=pub:", Run("tap SettingsWindow.MoreGames"));
		Assert.DoesNotContain("SettingsWindow(Clone)", Run("tap SettingsWindow.Hide", "screen"));

		screen = Start() + Run("wait 3", "tap MenuScreenController.Settings", "wait 1", "screen");
		Assert.Equal("sound_off", Shown(screen, "SettingsWindow(Clone)/SoundClick"));
		Assert.Equal("music_off", Shown(screen, "SettingsWindow(Clone)/MusicClick"));
		Assert.Equal("sound_on", Shown(Run("tap SettingsWindow.SoundClick", "screen"), "SettingsWindow(Clone)/SoundClick"));
	}

	[Fact] // The input shows the stored name and ends the tutorial; a new name stays, a blank one keeps it.
	public void NicknameIsChangedKeptAndABlankOneIgnored()
	{
		Start();
		string screen = Run("wait 3", "screen");
		string stored = Shown(screen, "MenuScreen/nickname");
		Assert.Equal("Tap here to name your plane", Shown(screen, "PlaneNameTutorial/nameYourPlane"));

		screen = Run("tap MenuScreenController.ChangeNickname", "wait 1", "screen");
		Assert.Equal(stored, Shown(screen, "inputPanel/input"));
		Assert.Null(Shown(screen, "PlaneNameTutorial/nameYourPlane"));

		Assert.Equal("Ace", Shown(Run("type Ace", "tap InputNickname.SetNickName", "screen"), "MenuScreen/nickname"));
		screen = Start() + Run("wait 3", "screen");
		Assert.Equal("Ace", Shown(screen, "MenuScreen/nickname"));
		Assert.Null(Shown(screen, "PlaneNameTutorial/nameYourPlane"));

		Assert.Equal("", Shown(Run("tap MenuScreenController.ChangeNickname", "type", "screen"), "inputPanel/input"));
		Assert.Equal("Ace", Shown(Run("tap InputNickname.SetNickName", "screen"), "MenuScreen/nickname"));
	}

	[Fact] // A threshold belongs to its level; past the top there is no next level; ids are zero-based.
	public void LevelLookupAtTheEdges()
	{
		Assert.Equal(1, PlayerLevels.GetLevel(0).level);
		Assert.Null(PlayerLevels.GetPrevLevel(0));
		Assert.Equal(1, PlayerLevels.GetLevel(499).level);
		Assert.Equal(2, PlayerLevels.GetNextLevel(499).level);
		Assert.Equal(2, PlayerLevels.GetLevel(500).level);
		Assert.Equal(3, PlayerLevels.GetNextLevel(500).level);
		PlayerLevels.LevelInfo top = PlayerLevels.GetLevel(1000000);
		Assert.Same(top, PlayerLevels.GetLevel(top.exp));
		Assert.Null(PlayerLevels.GetNextLevel(top.exp));
		Assert.Equal(top.level - 1, PlayerLevels.GetPrevLevel(1000000).level);
		Assert.Equal(1, PlayerLevels.GetLevelById(0).level);
		Assert.Same(top, PlayerLevels.GetLevelById(top.level - 1));
	}

	[Fact] // Add returns the new stored value and raises the event with it boxed as a float.
	public void AddReturnsTheNewValueAndRaisesItAsAFloat()
	{
		Start();
		var raised = new List<(string, object)>();
		System.Action<string, object> listener = (name, value) => raised.Add((name, value));
		PlayerInfo.OnParamChanged += listener;
		try
		{
			Assert.Equal(501f, PlayerInfo.Add(PlayerInfo.Param.Coins));
			Assert.Equal(250f, PlayerInfo.Add(PlayerInfo.Param.Experience, 250));
		}
		finally
		{
			PlayerInfo.OnParamChanged -= listener;
		}
		Assert.Equal(new (string, object)[] { ("Coins", 501f), ("Experience", 250f) }, raised);
		Assert.All(raised, r => Assert.IsType<float>(r.Item2));
		Assert.Equal(501f, PlayerInfo.Get(PlayerInfo.Param.Coins));
	}
}
