/*
 * Holds a game id and version, fixed at construction and exposed through getters.
 */
namespace Dordevel.Network {
	
	public class GameConfig : IGameConfig
	{
		private string		mGameId;
		private int			mVersion;

		public GameConfig( string gameId, int version )
		{
			mGameId = gameId;
			mVersion = version;
		}

		public string GetGameId()
		{
			return mGameId;
		}

		public int GetVersion()
		{
			return mVersion;
		}
	}
}
