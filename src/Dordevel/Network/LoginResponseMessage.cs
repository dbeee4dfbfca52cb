/*
 * Protobuf envelope for login-phase replies, holding an auth reply, a pong, or neither.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Dordevel.Network {

	[ProtoContract]
	public class LoginResponseMessage : ResponseMessage {

		public enum Type {
			pong,
			auth
		}
		
		public Type type {
			get {
				if (authMessage != null) return Type.auth;
				if (pongMessage != null) return Type.pong;
				// An envelope with neither field set reports pong.
				return Type.pong;
			}
		}
		
		[ProtoMember(1, IsRequired = false)]
		[DefaultValue(null)]
		public AuthResponseMessage authMessage;
		
		[ProtoMember(2, IsRequired = false)]
		[DefaultValue(null)]
		public PongResponseMessage pongMessage;
		
		public LoginResponseMessage() {
		}
		
		/// <summary>
		/// Checks pong before auth and returns null when both are absent.
		/// </summary>
		public override IMessage GetWrappedMessage () {
			if (pongMessage != null) return pongMessage;
			if (authMessage != null) return authMessage;
			return null;
		}

	}

}
