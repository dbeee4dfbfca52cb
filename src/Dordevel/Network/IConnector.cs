/*
 * The transport: Connect gets the config, sender and handler, and GetStream exposes the stream.
 */
using System.IO;

namespace Dordevel.Network {
	public interface IConnector {
		void Connect(INetworkConfig networkConfig, IMessageSender messageSender, IConnectionHandler connectionHandler);
		bool IsConnected();
		bool WillTryToConnect();
		void Close();
		Stream GetStream();
	}
}
