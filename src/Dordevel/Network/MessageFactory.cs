/*
 * Builds outgoing request envelopes. Each method creates the inner message with a type that makes
 * its constructor allocate the matching sub-message. When fields must be filled, it reaches that
 * sub-message through GetWrappedMessage and casts it. It then wraps the result in a
 * BaseRequestMessage whose outer type selects the field it lands in.
 */
namespace Dordevel.Network {
	public class MessageFactory : IMessageFactory
	{
		public BaseRequestMessage CreatePingMessage ()
		{
			LoginRequestMessage msg = new LoginRequestMessage(LoginRequestMessage.Type.ping);
			return new BaseRequestMessage(BaseRequestMessage.Type.login, msg);
		}

		public BaseRequestMessage CreateAuthMessage (string uuid, string nickname, string packageId, int version)
		{
			LoginRequestMessage msg = new LoginRequestMessage(LoginRequestMessage.Type.auth);
			// With the auth type only authRequest is allocated, so GetWrappedMessage returns it
			// and the cast succeeds; any other type would throw InvalidCastException here.
			AuthRequestMessage authRequest = (AuthRequestMessage)msg.GetWrappedMessage();
			authRequest.uuid = uuid;
			authRequest.nickname = nickname;
			authRequest.packageId = packageId;
			authRequest.version = version;
			return new BaseRequestMessage(BaseRequestMessage.Type.login, msg);
		}

		public BaseRequestMessage CreateGameStatusMessage ()
		{
			GameRequestMessage msg = new GameRequestMessage (GameRequestMessage.Type.gameStatus);
			return new BaseRequestMessage(BaseRequestMessage.Type.game, msg);
		}

		public BaseRequestMessage CreateFindRoomMessage ()
		{
			GameRequestMessage msg = new GameRequestMessage (GameRequestMessage.Type.findRoom);
			return new BaseRequestMessage(BaseRequestMessage.Type.game, msg);
		}

		public BaseRequestMessage CreateTestMessage()
		{
			// The null payload is not used: the test branch of the BaseRequestMessage constructor
			// builds its own TestMessage.
			return new BaseRequestMessage( BaseRequestMessage.Type.test, null);
		}

		public BaseRequestMessage CreateRoomEventMessage( string name, string data )
		{
			RoomRequestMessage msg = new RoomRequestMessage( RoomRequestMessage.Type.events );
			// The cast requires an events-typed room message to wrap a RoomEventsRequestMessage.
			RoomEventsRequestMessage request = (RoomEventsRequestMessage)msg.GetWrappedMessage();
			request.name = name;
			request.data = data;

			return new BaseRequestMessage( BaseRequestMessage.Type.room, msg );
		}

		public BaseRequestMessage CreateRoomGetDataMessage( string name, string data )
		{
			RoomRequestMessage msg = new RoomRequestMessage( RoomRequestMessage.Type.data );
			// Same pattern as the events message, with the data type and its own request class.
			RoomGetDataRequestMessage request = (RoomGetDataRequestMessage)msg.GetWrappedMessage();
			request.name = name;
			request.data = data;
			
			return new BaseRequestMessage( BaseRequestMessage.Type.room, msg );
		}
	}

}
