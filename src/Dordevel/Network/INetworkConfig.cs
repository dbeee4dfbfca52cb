/*
 * Host and port, as handed to IConnector.Connect and IGameController.Connect.
 */
namespace Dordevel.Network {
	public interface INetworkConfig {
		string GetHost();
		int GetPort();
	}
}
