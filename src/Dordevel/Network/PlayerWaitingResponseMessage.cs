/*
 * Protobuf room reply naming a waiting player by uuid and nickname. The room processor passes both
 * required fields to the game handler.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class PlayerWaitingResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string uuid;

		[ProtoMember(2, IsRequired = true)]
		public string nickname;
		
		public PlayerWaitingResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
	
}
