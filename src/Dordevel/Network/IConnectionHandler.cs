/*
 * Callbacks for connection changes, which IConnector.Connect receives.
 */
namespace Dordevel.Network {
	public interface IConnectionHandler {
		void OnConnected();
		void OnDisconnected();
		void OnBecomeOffline();
	}
}
