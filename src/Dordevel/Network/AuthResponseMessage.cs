/*
 * Protobuf contract for the server's authentication reply, carrying one required status string
 * that the login processor compares with "ok".
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class AuthResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public string status;
		
		public AuthResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}
}
