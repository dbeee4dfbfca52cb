/*
 * Outgoing protobuf room envelope that carries either an events request or a get-data request,
 * chosen by the constructor argument.
 */
using ProtoBuf;
using System.ComponentModel;

namespace Dordevel.Network {

	/// <summary>
	/// SkipConstructor stops decoding from running the constructor. No sub-message is pre-created,
	/// and type keeps its default value, events.
	/// </summary>
	[ProtoContract(SkipConstructor = true)]
	public class RoomRequestMessage : RequestMessage {
		
		public enum Type {
			events,
			data
		}
		
		/// <summary>
		/// type is not a proto member, so it is never serialized. Only the populated field tells
		/// the peer which request this is.
		/// </summary>
		public Type type;
		
		[ProtoMember(1, IsRequired = false)]
		[DefaultValue(null)]
		public RoomEventsRequestMessage eventsMessage;
		
		[ProtoMember(2, IsRequired = false)]
		[DefaultValue(null)]
		public RoomGetDataRequestMessage dataMessage;
		
		/// <summary>
		/// new RoomRequestMessage() fills eventsMessage, while passing Type.data fills dataMessage
		/// instead.
		/// </summary>
		public RoomRequestMessage(Type ofType=Type.events) {
			switch (ofType) {
				case Type.events: eventsMessage = new RoomEventsRequestMessage(); break;
				case Type.data: dataMessage = new RoomGetDataRequestMessage(); break;
			}
			this.type = ofType;
		}
		
		public override IMessage GetWrappedMessage () {
			if (eventsMessage != null) return eventsMessage;
			if (dataMessage != null) return dataMessage;
			return null;
		}

	}
	
}
