/*
 * Launched with a response-message queue, given login, game and room processors, halted by Stop.
 */
using System.Collections.Generic;

namespace Dordevel.Network {
	public interface IMessageHandler {
		void Launch(Queue<BaseResponseMessage> messages);
		void SetLoginProcessor(IMessageProcessor processor);
		void SetGameProcessor(IMessageProcessor processor);
		void SetRoomProcessor(IMessageProcessor processor);
		void Stop();
	}
}
