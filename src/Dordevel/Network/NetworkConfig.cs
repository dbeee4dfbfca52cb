/*
 * Immutable holder for the server host and port, read through the INetworkConfig getters.
 */
using System;
using Dordevel;

namespace Dordevel.Network {

	public class NetworkConfig : INetworkConfig {

		private String mHost;
		private int mPort;

		public NetworkConfig(String host, int port) {
			mHost = host;
			mPort = port;
		}

		public String GetHost() {
			return mHost;
		}

		public int GetPort() {
			return mPort;
		}

	}

}
