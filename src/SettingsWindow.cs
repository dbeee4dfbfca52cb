/*
 * Settings dialog reached through a static instance that is found or created on first Show. Show
 * syncs the sound and music icons to SoundManager levels before activating the window. The click
 * handlers toggle each level between 0 and 1, refresh the icon and log the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsWindow : MonoBehaviour {
	static SettingsWindow instance;

	public Image MusicIcon;
	public Image SoundIcon;
	public Sprite MusicOn;
	public Sprite MusicOff;
	public Sprite SoundOn;
	public Sprite SoundOff;

	public static void Show()
	{
		if (instance == null)
		{
			GenerateWindow();
		}

		instance.SoundIcon.sprite = SoundManager.GetSoundLevel () > 0 ? instance.SoundOn : instance.SoundOff;
		instance.MusicIcon.sprite = SoundManager.GetMusicLevel () > 0 ? instance.MusicOn : instance.MusicOff;

		instance.gameObject.SetActive(true);
	}

	private static void GenerateWindow()
	{
		// FindObjectOfType skips inactive objects, so a hidden window not registered through Init
		// is not found and a fresh prefab copy is made.
		instance = GameObject.FindObjectOfType<SettingsWindow>();
		if (instance == null)
		{
			var go = Instantiate(Resources.Load("UI/SettingsWindow") as GameObject);
			instance = go.GetComponent<SettingsWindow>();
		}
	}
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Lets a scene-placed window register itself as the instance and start hidden.
	/// </summary>
	public void Init()
	{
		instance = this;
		Hide();
	}

	public void SoundClick()
	{
		// Any positive level is treated as on and becomes 0; zero becomes 1.
		int vol = SoundManager.GetSoundLevel() > 0 ? 0 : 1;
		SoundManager.SetSoundLevel(vol);
		SoundIcon.sprite = SoundManager.GetSoundLevel () > 0 ? SoundOn : SoundOff;

		// The logged value is whether sound is now on.
		Analytics.LogEvent ("button_sound", new Dictionary<string, object> { {"enabled", SoundManager.GetSoundLevel () > 0} });
	}

	public void MusicClick()
	{
		// Music toggles the same way, 0 and 1 only.
		int vol = SoundManager.GetMusicLevel() > 0 ? 0 : 1;
		SoundManager.SetMusicLevel(vol);
		MusicIcon.sprite = SoundManager.GetMusicLevel () > 0 ? MusicOn : MusicOff;

		// The logged value is whether music is now on.
		Analytics.LogEvent ("button_music", new Dictionary<string, object> { {"enabled", SoundManager.GetMusicLevel () > 0} });
	}

	public void MoreGames()
	{
		Application.OpenURL("market://search?q=pub:CyteTix");
	}
}
