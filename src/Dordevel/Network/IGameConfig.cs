/*
 * The game's id and integer version, passed to IGameController.Connect.
 */
namespace Dordevel.Network {
	public interface IGameConfig {
		string GetGameId();
		int GetVersion();
	}
}
