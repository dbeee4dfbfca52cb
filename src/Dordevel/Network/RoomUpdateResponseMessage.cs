/*
 * Protobuf room update carrying one required data string, which the room processor passes to
 * OnRoomUpdate.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomUpdateResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string data;

		public RoomUpdateResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
