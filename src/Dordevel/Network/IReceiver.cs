/*
 * Launched with a response-message queue and an optional connector, halted by Stop.
 */
using System.Collections.Generic;

namespace Dordevel.Network {
	public interface IReceiver {
		void Launch(Queue<BaseResponseMessage> messages, IConnector connector = null);
		void Stop();
	}
}
