/*
 * A message that can hand out the message it wraps.
 */
namespace Dordevel.Network {
	public interface IMessage {
		IMessage GetWrappedMessage();
	}
}
