using UnityEngine;

/// <summary>
/// The player's stored progress (params, nickname, plane), kept in PlayerPrefs.
/// </summary>
public static class PlayerInfo
{
	public enum Param
	{
		Coins,
		Experience,
		Rating,
		WinsCount,
		GamesCount,
		KillsResult,
		DeathsResult,
		CoinsResult,
		PlanesDestroyedOnline,
		PlanesDestroyedOffline,
		KillFromExtra,
		GetExtra
	}

	private const string NICKNAME_KEY = "nickname";
	private const string PLANE_KEY = "plane";
	private const string DEFAULTS_KEY = "defaults_set";
	private const int START_COINS = 500;
	private static readonly string[] m_Names = { "Ace", "Falcon", "Hawk", "Eagle", "Viper", "Raven", "Wolf", "Tiger", "Ghost", "Comet", "Baron", "Storm" };

	/// <summary>
	/// Raised on each change with the param's name and its new value boxed as a float.
	/// </summary>
	public static event System.Action<string, object> OnParamChanged;

	public static float Get(Param param)
	{
		return PlayerPrefs.GetFloat(param.ToString(), 0f);
	}

	public static float Add(Param param, float value = 1f)
	{
		float result = Get(param) + value;
		PlayerPrefs.SetFloat(param.ToString(), result);
		PlayerPrefs.Save();
		if (OnParamChanged != null)
			OnParamChanged(param.ToString(), result);
		return result;
	}

	public static string GetNickname()
	{
		return PlayerPrefs.GetString(NICKNAME_KEY, string.Empty);
	}

	/// <summary>
	/// A blank name keeps the stored one.
	/// </summary>
	public static void SetNickname(string nickname)
	{
		if (string.IsNullOrWhiteSpace(nickname))
			return;
		PlayerPrefs.SetString(NICKNAME_KEY, nickname.Trim());
		PlayerPrefs.Save();
	}

	public static string GenerateNickname()
	{
		return m_Names[Random.Range(0, m_Names.Length)] + Random.Range(10, 100);
	}

	/// <summary>
	/// A fresh builder of the stored parts, so changing it leaves the stored plane as it is.
	/// </summary>
	public static PlaneBuilder GetPlane()
	{
		PlaneBuilder plane = PlaneBuilder.Default();
		plane.SetStringData(PlayerPrefs.GetString(PLANE_KEY, string.Empty));
		return plane;
	}

	/// <summary>
	/// Stores the plane's part ids as the player's plane (ShopItemDescription.Equip calls it).
	/// </summary>
	public static void SetPlane(PlaneBuilder plane)
	{
		PlayerPrefs.SetString(PLANE_KEY, plane.GetStringData());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// On the first start only: starting coins, a generated nickname and the default plane.
	/// </summary>
	public static void SetDefaults()
	{
		if (PlayerPrefs.GetInt(DEFAULTS_KEY, 0) == 1)
			return;
		PlayerPrefs.SetInt(DEFAULTS_KEY, 1);
		SetNickname(GenerateNickname());
		SetPlane(PlaneBuilder.Default());
		Add(Param.Coins, START_COINS);
	}
}
