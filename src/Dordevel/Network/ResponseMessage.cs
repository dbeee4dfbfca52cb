/*
 * Base for responses. GetWrappedMessage returns the inner sub-message, or the message itself for
 * leaf messages.
 */
using ProtoBuf;

namespace Dordevel.Network {
	public abstract class ResponseMessage : IMessage {
		public abstract IMessage GetWrappedMessage();
	}
}
