/*
 * Protobuf envelope for game responses. gameStatus is its only case, so type reports it whether or
 * not gameStatusMessage is set.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Dordevel.Network {

	[ProtoContract]
	public class GameResponseMessage : ResponseMessage {

		public enum Type {
			gameStatus
		}
		
		public Type type {
			get {
				if (gameStatusMessage != null) return Type.gameStatus;
				return Type.gameStatus;
			}
		}
		
		[ProtoMember(1, IsRequired = false)]
		[DefaultValue(null)]
		public GameStatusResponseMessage gameStatusMessage;
		
		public GameResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			// Returns null when the status field was absent from the decoded message.
			if (gameStatusMessage != null) return gameStatusMessage;
			return null;
		}
		
	}

}
