/*
 * Protobuf room reply with a required player count, which the room processor passes to
 * OnConnectedToRoom.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomConnectedResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public int players;
		
		public RoomConnectedResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}

}
