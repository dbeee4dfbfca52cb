using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The missions, taken from the table in order, a few current at a time. A completed mission leaves
/// its slot to the next one; the results screen pays it once and then marks it viewed. The state is
/// kept in PlayerPrefs.
/// </summary>
public static class Missions
{
	private const int CURRENT_COUNT = 3;
	private const string CURRENT_KEY = "missions_current";

	public class MissionInfo
	{
		public string title;
		public MissionInfo replaceWith;
		private float m_Value;

		public MissionInfo(string title, float value)
		{
			this.title = title;
			m_Value = value;
		}

		/// <summary>
		/// The target, put into the title's {0}.
		/// </summary>
		public float GetValue()
		{
			return m_Value;
		}

		public Sprite GetSprite()
		{
			return Resources.Load<Sprite>("Missions/" + title);
		}

		public bool CheckMission(float value)
		{
			return value >= m_Value;
		}

		public bool IsCompleted()
		{
			return PlayerPrefs.GetInt(title + "_completed", 0) == 1;
		}

		public bool IsViewed()
		{
			return PlayerPrefs.GetInt(title + "_viewed", 0) == 1;
		}

		public void SetViewed()
		{
			PlayerPrefs.SetInt(title + "_viewed", 1);
			PlayerPrefs.Save();
		}
	}

	private static readonly MissionInfo[] m_Missions = {
		new MissionInfo("mission_kill_offline", 3),
		new MissionInfo("mission_buy_body", 1),
		new MissionInfo("mission_offline_earn", 600),
		new MissionInfo("mission_get_extra", 5),
		new MissionInfo("mission_buy_wings", 1),
		new MissionInfo("mission_kill_extra", 3),
		new MissionInfo("mission_buy_tail", 1),
		new MissionInfo("mission_online_earn", 1000),
		new MissionInfo("mission_buy_engine", 1),
		new MissionInfo("mission_kill_online", 3),
		new MissionInfo("mission_buy_engineCover", 1),
		new MissionInfo("mission_win_online", 1)
	};

	public static MissionInfo GetByTitle(string title)
	{
		return m_Missions.FirstOrDefault(m => m.title == title);
	}

	/// <summary>
	/// The current missions' titles by slot; an empty title is a free slot.
	/// </summary>
	private static List<string> CurrentTitles()
	{
		return PlayerPrefs.GetString(CURRENT_KEY, string.Empty).Split(',').ToList();
	}

	private static void SaveCurrent(List<string> titles)
	{
		PlayerPrefs.SetString(CURRENT_KEY, string.Join(",", titles));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Fills the free slots from the table first. Each call hands out its own copies, so the
	/// replaceWith marks that one caller sets do not reach another's.
	/// </summary>
	public static MissionInfo[] GetCurrent()
	{
		while (CurrentTitles().Count(t => t != string.Empty) < CURRENT_COUNT && CreateNewCurrent() != null)
		{
		}
		return CurrentTitles().Where(t => t != string.Empty).Select(t => new MissionInfo(t, GetByTitle(t).GetValue())).ToArray();
	}

	public static MissionInfo[] GetCurrentAndCompleted()
	{
		MissionInfo[] current = GetCurrent();
		return m_Missions.Where(m => m.IsCompleted() || current.Any(c => c.title == m.title)).ToArray();
	}

	/// <summary>
	/// Completes a current mission and frees its slot; a mission not in play is left as it is. Only
	/// a mission done (not skipped) is announced.
	/// </summary>
	public static void SetCompleted(string title, bool skipped = false)
	{
		List<string> titles = CurrentTitles();
		int slot = titles.IndexOf(title);
		if (slot < 0)
			return;
		titles[slot] = string.Empty;
		PlayerPrefs.SetInt(title + "_completed", 1);
		SaveCurrent(titles);
		if (!skipped)
			MessageBus.Send(MessageBus.Params.missionComplete, title);
	}

	/// <summary>
	/// Puts the next mission of the table in play, in the first free slot; null when none is left.
	/// </summary>
	public static MissionInfo CreateNewCurrent()
	{
		List<string> titles = CurrentTitles();
		MissionInfo next = m_Missions.FirstOrDefault(m => !m.IsCompleted() && !titles.Contains(m.title));
		if (next == null)
			return null;
		int slot = titles.IndexOf(string.Empty);
		if (slot < 0)
			titles.Add(next.title);
		else
			titles[slot] = next.title;
		SaveCurrent(titles);
		return next;
	}
}
