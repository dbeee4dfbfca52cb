/*
 * Top-level protobuf response envelope holding a login, game or room sub-message. Both type and
 * GetWrappedMessage pick the first non-null field in that order.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Dordevel.Network {

	[ProtoContract]
	public class BaseResponseMessage : ResponseMessage {

		public enum Type {
			login,
			game,
			room
		}
		
		public Type type {
			get {
				if (loginMessage != null) return Type.login;
				if (gameMessage != null) return Type.game;
				if (roomMessage != null) return Type.room;
				// With no field set, type reports login while GetWrappedMessage returns null.
				return Type.login;
			}
		}
		
		/// <summary>
		/// Tag numbers 1 to 3 fix the wire layout and must match the sender's schema.
		/// </summary>
		[ProtoMember(1, IsRequired = false)]
		[DefaultValue(null)]
		public LoginResponseMessage loginMessage;

		[ProtoMember(2, IsRequired = false)]
		[DefaultValue(null)]
		public GameResponseMessage gameMessage;

		[ProtoMember(3, IsRequired = false)]
		[DefaultValue(null)]
		public RoomResponseMessage roomMessage;

		public BaseResponseMessage() {
		}

		public override IMessage GetWrappedMessage () {
			if (loginMessage != null) return loginMessage;
			if (gameMessage != null) return gameMessage;
			if (roomMessage != null) return roomMessage;
			return null;
		}

	}

}
