/*
 * Empty protobuf reply. When it is present in the room envelope, the room processor calls
 * OnRoomClosing.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomIsClosingResponseMessage : ResponseMessage {
		
		public RoomIsClosingResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
