/*
 * Handles one incoming IMessage; IMessageHandler holds one for each of login, game and room.
 */
namespace Dordevel.Network {
	public interface IMessageProcessor {
		void ProcessMessage(IMessage message);
	}
}
