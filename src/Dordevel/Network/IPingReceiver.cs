/*
 * Gets a single callback, OnPingReceived, when a ping comes in.
 */
namespace Dordevel.Network {
	public interface IPingReceiver {
		void OnPingReceived();
	}
}
