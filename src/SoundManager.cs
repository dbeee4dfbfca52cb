using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips from Resources/Sounds on AudioSources of a kept object, one per clip name; clips named
/// "*_music" play at the music level, the others at the sound level. Levels are kept in PlayerPrefs.
/// </summary>
public static class SoundManager
{
	private const string SOUND_KEY = "sound_level";
	private const string MUSIC_KEY = "music_level";

	private static GameObject m_Root;
	private static Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();

	/// <summary>
	/// A looping clip that already plays goes on; any other starts again.
	/// </summary>
	public static void Play(string name, bool loop = false)
	{
		Play(name, loop, !loop);
	}

	/// <summary>
	/// With restart false a clip that already plays goes on (music, engine); with true it starts again.
	/// </summary>
	public static void Play(string name, bool loop, bool restart)
	{
		AudioSource source = GetSource(name);
		if (source.isPlaying && !restart)
			return;
		source.loop = loop;
		source.volume = IsMusic(name) ? GetMusicLevel() : GetSoundLevel();
		source.Play();
	}

	public static void Stop(string name)
	{
		AudioSource source;
		if (m_Root != null && m_Sources.TryGetValue(name, out source))
			source.Stop();
	}

	public static float GetSoundLevel()
	{
		return PlayerPrefs.GetFloat(SOUND_KEY, 1f);
	}

	public static void SetSoundLevel(float level)
	{
		SetLevel(SOUND_KEY, level, false);
	}

	public static float GetMusicLevel()
	{
		return PlayerPrefs.GetFloat(MUSIC_KEY, 1f);
	}

	public static void SetMusicLevel(float level)
	{
		SetLevel(MUSIC_KEY, level, true);
	}

	private static void SetLevel(string key, float level, bool music)
	{
		PlayerPrefs.SetFloat(key, level);
		PlayerPrefs.Save();
		if (m_Root == null)
			return;
		foreach (var pair in m_Sources)
		{
			if (IsMusic(pair.Key) == music)
				pair.Value.volume = level;
		}
	}

	private static bool IsMusic(string name)
	{
		return name.EndsWith("_music");
	}

	private static AudioSource GetSource(string name)
	{
		if (m_Root == null)
		{
			m_Root = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(m_Root);
			m_Sources.Clear();
		}
		AudioSource source;
		if (!m_Sources.TryGetValue(name, out source))
		{
			source = m_Root.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>("Sounds/" + name);
			m_Sources.Add(name, source);
		}
		return source;
	}
}
