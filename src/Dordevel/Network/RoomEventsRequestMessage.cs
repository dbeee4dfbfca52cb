/*
 * Outgoing protobuf room request with required name and data strings. RoomRequestMessage creates
 * it as its events sub-message by default.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomEventsRequestMessage : RequestMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string name;
		
		[ProtoMember(2, IsRequired = true)]
		public string data;
		
		public RoomEventsRequestMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
