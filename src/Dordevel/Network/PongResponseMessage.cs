/*
 * Empty protobuf reply. Its presence alone in the login envelope marks a pong.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class PongResponseMessage : ResponseMessage {
		
		
		public PongResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}

}
