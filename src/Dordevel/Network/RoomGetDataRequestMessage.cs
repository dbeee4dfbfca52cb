/*
 * Outgoing protobuf room request with required name and data strings. RoomRequestMessage creates
 * it when built with Type.data.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomGetDataRequestMessage : RequestMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string name;
		
		[ProtoMember(2, IsRequired = true)]
		public string data;

		
		public RoomGetDataRequestMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
