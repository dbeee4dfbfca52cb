/*
 * Protobuf envelope for room-phase replies with five optional sub-messages. type and
 * GetWrappedMessage check them in the same order and report the first non-null one.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Dordevel.Network {

	[ProtoContract]
	public class RoomResponseMessage : ResponseMessage {
		
		public enum Type {
			connected,
			waiting,
			isClosing,
			update,
			data
		}
		
		public Type type {
			get {
				if (roomConnectedResponseMessage != null) return Type.connected;
				if (playerWaitingResponseMessage != null) return Type.waiting;
				if (roomIsClosingResponseMessage != null) return Type.isClosing;
				if (roomUpdateResponseMessage != null) return Type.update;
				if(roomDataResponse!=null) return Type.data;
				// With no field set, type falls back to update while GetWrappedMessage returns
				// null. For example, an envelope decoded from empty input reports update.
				return Type.update;
			} 
		}
		
		/// <summary>
		/// Tags 1 to 5 fix the wire layout and must stay in step with the peer's schema. A new case
		/// needs a tag, a Type value and a check in both type and GetWrappedMessage.
		/// </summary>
		[ProtoMember(1, IsRequired = false)]
		[DefaultValue(null)]
		public RoomConnectedResponseMessage roomConnectedResponseMessage;
		
		[ProtoMember(2, IsRequired = false)]
		[DefaultValue(null)]
		public PlayerWaitingResponseMessage playerWaitingResponseMessage;
		
		[ProtoMember(3, IsRequired = false)]
		[DefaultValue(null)]
		public RoomIsClosingResponseMessage roomIsClosingResponseMessage;

		[ProtoMember(4, IsRequired = false)]
		[DefaultValue(null)]
		public RoomUpdateResponseMessage roomUpdateResponseMessage;

		[ProtoMember(5, IsRequired = false)]
		[DefaultValue(null)]
		public RoomDataResponseMessage roomDataResponse;


		public RoomResponseMessage() {
		}

		public override IMessage GetWrappedMessage () {
			if (roomConnectedResponseMessage != null) return roomConnectedResponseMessage;
			if (playerWaitingResponseMessage != null) return playerWaitingResponseMessage;
			if (roomIsClosingResponseMessage != null) return roomIsClosingResponseMessage;
			if (roomUpdateResponseMessage != null) return roomUpdateResponseMessage;
			if (roomDataResponse != null) return roomDataResponse;
			return null;
		}

	}
	
}
