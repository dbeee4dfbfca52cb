/*
 * Drives the pause screen. Showing it during an offline game raises the static pause flag and
 * freezes game time, and leaving it clears the flag and restores time. The static isPaused setter
 * notifies any OnPaused subscriber on every assignment, even when the value is unchanged. The
 * buttons return to the game, restart an offline match or go back to the menu. The sound and music
 * toggles write levels to SoundManager and then resync the paired on/off button objects.
 */
using UnityEngine;

public class PauseScreenController : IScreenController
{
	public delegate void OnPausedDelegate(bool paused);
	public static OnPausedDelegate OnPaused;

	public static bool isPaused
	{
		get
		{
			return m_IsPaused;
		}

		// Subscribers are invoked after the field is written, so reading isPaused inside a handler
		// already gives the new value.
		set
		{
			m_IsPaused = value;
			if (OnPaused != null)
				OnPaused(m_IsPaused);
		}
	}

	/// <summary>
	/// Public backing field: assigning it directly skips the OnPaused notification.
	/// </summary>
	public static bool m_IsPaused;

	public override void OnAppears()
	{
	}

	public MissionListController missionList;

	public override void Show()
	{
		base.Show ();

		// Online matches keep running while this screen is open, so neither the flag nor timeScale
		// changes for them.
		if (!GameController.instance.isOnline)
		{
			isPaused = true;
		}

		UpdateSoundButtons();

		if (!GameController.instance.isOnline)
		{
			Time.timeScale = 0.0f;
		}
	}

	public override void OnDissappears()
	{
		// The flag is cleared even online, where Show never set it, while timeScale is restored
		// only offline, mirroring Show.
		isPaused = false;
		if (!GameController.instance.isOnline)
		{
			Time.timeScale = 1.0f;
		}
	}

	public void Continue()
	{
		MenuController.instance.GoToScreen (typeof(GameScreenController));
	}

	public void Restart()
	{
		if (GameController.instance.isOnline)
			return;

		MenuController.instance.GoToScreen (typeof(GameScreenController));
		GameController.instance.GameStop ();
		GameController.instance.PlayOffline ();
	}

	public void GoMenu()
	{
		GameScreenController.instance.SetStats ();
		GameController.instance.GameStop ();
		MenuController.instance.GoToScreen (typeof(MenuScreenController));
	}

	public GameObject soundButton_on;
	public GameObject musicButton_on;
	public GameObject soundButton_off;
	public GameObject musicButton_off;

	private void UpdateSoundButtons()
	{
		// Any level above zero counts as on; the toggles below only ever write 0 or 1.
		bool musicOn = SoundManager.GetMusicLevel () > 0;
		musicButton_on.SetActive (musicOn);
		musicButton_off.SetActive (!musicOn);

		bool soundOn = SoundManager.GetSoundLevel () > 0;
		soundButton_on.SetActive (soundOn);
		soundButton_off.SetActive (!soundOn);
	}

	public void SoundClick(bool enabled)
	{
		// The level is written before the buttons are refreshed so UpdateSoundButtons reads the
		// new value.
		SoundManager.SetSoundLevel(enabled ? 1 : 0);
		UpdateSoundButtons();

		Analytics.LogEvent ("button_sound", new System.Collections.Generic.Dictionary<string, object>() {
			{"enabled", enabled}
		});
	}

	public void MusicClick(bool enabled)
	{
		SoundManager.SetMusicLevel(enabled ? 1 : 0);
		UpdateSoundButtons();

		Analytics.LogEvent ("button_music", new System.Collections.Generic.Dictionary<string, object>() {
			{"enabled", enabled}
		});
	}
}
