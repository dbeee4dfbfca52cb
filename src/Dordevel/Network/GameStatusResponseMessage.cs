/*
 * Protobuf game-status reply whose required field 1 carries the player count that the game
 * processor forwards.
 */
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class GameStatusResponseMessage : ResponseMessage {
		
		[ProtoMember(1, IsRequired = true)]
		public int players;
		
		public GameStatusResponseMessage() {
		}
		
		public override IMessage GetWrappedMessage () {
			return this;
		}
		
	}

}
