/// <summary>
/// The experience levels and their rewards; a level's title is a translation key.
/// </summary>
public static class PlayerLevels
{
	public class LevelInfo
	{
		public int level;
		public long exp;
		public int money;
		public string item;
		public string title;

		public LevelInfo(int level, long exp, int money, string item = null)
		{
			this.level = level;
			this.exp = exp;
			this.money = money;
			this.item = item;
			this.title = "level_" + level;
		}

		/// <summary>
		/// Gives the coins, or else the shop item.
		/// </summary>
		public void AddReward()
		{
			if (money > 0)
				PlayerInfo.Add(PlayerInfo.Param.Coins, money);
			else if (!string.IsNullOrEmpty(item))
				ShopItemsController.instance.GetItemById(item).Buy();
		}
	}

	private static readonly LevelInfo[] m_Levels = {
		new LevelInfo(1, 0, 0),
		new LevelInfo(2, 500, 200),
		new LevelInfo(3, 1200, 300),
		new LevelInfo(4, 2200, 0, "wings_02"),
		new LevelInfo(5, 3500, 500),
		new LevelInfo(6, 5000, 600),
		new LevelInfo(7, 7000, 0, "engine_03"),
		new LevelInfo(8, 9500, 800),
		new LevelInfo(9, 12500, 1000),
		new LevelInfo(10, 16000, 0, "body_04"),
		new LevelInfo(11, 20000, 1500),
		new LevelInfo(12, 25000, 2000),
		new LevelInfo(13, 31000, 2500),
		new LevelInfo(14, 38000, 3000),
		new LevelInfo(15, 46000, 5000)
	};

	private static int IndexOf(float exp)
	{
		int i = 0;
		while (i + 1 < m_Levels.Length && m_Levels[i + 1].exp <= exp)
			i++;
		return i;
	}

	public static LevelInfo GetLevel(float exp)
	{
		return m_Levels[IndexOf(exp)];
	}

	/// <summary>
	/// Null at the top level.
	/// </summary>
	public static LevelInfo GetNextLevel(float exp)
	{
		int i = IndexOf(exp) + 1;
		return i < m_Levels.Length ? m_Levels[i] : null;
	}

	/// <summary>
	/// Null at the first level.
	/// </summary>
	public static LevelInfo GetPrevLevel(float exp)
	{
		int i = IndexOf(exp) - 1;
		return i >= 0 ? m_Levels[i] : null;
	}

	/// <summary>
	/// Zero-based: id 0 is level 1.
	/// </summary>
	public static LevelInfo GetLevelById(int id)
	{
		return m_Levels[id];
	}
}
