/*
 * Sends request messages and supplies the factory that builds them.
 */
namespace Dordevel.Network {
	public interface IMessageSender {
		void SendMessage(BaseRequestMessage message);
		IMessageFactory GetMessageFactory();
	}
}
