/*
 * Protobuf room reply carrying a required name and data string pair. The room processor passes
 * both unchanged to OnDataReceived.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class RoomDataResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string name;
		[ProtoMember(2, IsRequired = true)]
		public string data;
		
		public RoomDataResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
