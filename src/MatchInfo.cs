/// <summary>
/// The kind of the match being played and the player's results in it.
/// </summary>
public class MatchInfo
{
	public enum ConnectionType
	{
		Online,
		Offline
	}

	public ConnectionType connectionType { get; private set; }
	public int statKills { get; private set; }
	public int statDeaths { get; private set; }
	public int statCoinsCollected { get; private set; }

	public MatchInfo Default()
	{
		SetStats(0, 0, 0, 0, 0);
		return SetConnectionType(ConnectionType.Offline);
	}

	public MatchInfo SetConnectionType(ConnectionType type)
	{
		connectionType = type;
		return this;
	}

	public void SetStats(int kills, int deaths, int coins, int planes, int parts)
	{
		statKills = kills;
		statDeaths = deaths;
		statCoinsCollected = coins;
	}
}
