/*
 * The game-level link: Connect with network config, user, game config and handler; FindRoom;
 * Close.
 */
namespace Dordevel.Network {
	public interface IGameController {
		void Connect(INetworkConfig networkConfig, INetworkUser user, IGameConfig gameConfig, IGameMessageHandler gameMessageHandler);
		void FindRoom();
		void Close();
	}
}
