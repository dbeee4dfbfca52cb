/*
 * Launched with a request-message queue and an optional connector, halted by Stop.
 */
using System.Collections.Generic;

namespace Dordevel.Network {
	public interface ISender {
		void Launch(Queue<BaseRequestMessage> messages, IConnector connector = null);
		void Stop();
	}
}
