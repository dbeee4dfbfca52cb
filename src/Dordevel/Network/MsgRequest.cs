/*
 * Protobuf-net contracts for client requests, nested as envelope, category message and concrete
 * request. The typed constructors allocate exactly one child, and GetWrappedMessage returns the
 * first non-null child in field order. Leaf messages return themselves. The ProtoMember numbers
 * are the wire tags, so the peer must use the same numbers. The enum type fields carry no
 * ProtoMember, so they are not serialized. RequestMessage.WriteTo writes any of them as one
 * length-prefixed record.
 */
using System.IO;
using ProtoBuf;

namespace Dordevel.Network {
	[ProtoContract]
	public class BaseRequestMessage : RequestMessage
	{
		public enum Type {
			login,
			game,
			room,
			test
		};

		/// <summary>
		/// Not serialized; after deserialization it keeps the enum default, so the populated field
		/// is the reliable indicator.
		/// </summary>
		public Type			type;
		[ProtoMember( 1, IsRequired = false )]
		public LoginRequestMessage	loginMessage;
		[ProtoMember( 2, IsRequired = false )]
		public GameRequestMessage	gameMessage;
		[ProtoMember( 3, IsRequired = false )]
		public RoomRequestMessage roomMessage;
		[ProtoMember( 4, IsRequired = false )]
		public TestMessage			testMessage;

		/// <summary>
		/// Parameterless constructor leaves every field null, for deserialization.
		/// </summary>
		public BaseRequestMessage()
		{
			
		}

		/// <summary>
		/// The message is cast to the class matching ofType, so a mismatched pair throws
		/// InvalidCastException.
		/// </summary>
		public BaseRequestMessage( Type ofType, IMessage message )
		{
			switch( ofType )
			{
				case Type.login:
					loginMessage = (LoginRequestMessage)message;
					break;
				case Type.game:
					gameMessage = (GameRequestMessage)message;
					break;
				case Type.room:
					roomMessage = (RoomRequestMessage)message;
					break;
				case Type.test:
					// The test envelope always carries these fixed values and ignores the message
					// argument.
					testMessage = new TestMessage(){ num = 33, val = "sdsds" };
					break;
			}
			type = ofType;
		}

		public override IMessage GetWrappedMessage()
		{
			// Checked in tag order; if several fields were set, the earliest one wins.
			if( loginMessage != null )
			{
				return loginMessage;
			}
			else if( gameMessage != null )
			{
				return gameMessage;
			}
			else if( roomMessage != null )
			{
				return roomMessage;
			}
			else if( testMessage != null )
			{
				return testMessage;
			}
			return null;
		}
	}

	[ProtoContract]
	public class TestMessage : RequestMessage
		
	{
		[ProtoMember( 1, IsRequired = true )]
		public int 	num;
		[ProtoMember( 2, IsRequired = true )]
		public string val;

		public TestMessage()
		{
			
		}

		public override IMessage GetWrappedMessage()
		{
			return this;
		}
	}

	/// <summary>
	/// SkipConstructor stops deserialization from running the constructor, which would otherwise
	/// allocate a gameStatus child next to the child read from the stream.
	/// </summary>
	[ProtoContract(SkipConstructor = true)]
	public class GameRequestMessage : RequestMessage {
		public enum Type {
			gameStatus,
			findRoom
		};
		public Type type;
		[ProtoMember( 1, IsRequired = false )]
		[System.ComponentModel.DefaultValue(null)]
		public GameStatusRequestMessage	gameStatusMessage;
		[ProtoMember( 2, IsRequired = false )]
		[System.ComponentModel.DefaultValue(null)]
		public FindRoomRequestMessage findRoomMessage;

		/// <summary>
		/// Defaults to gameStatus, so new GameRequestMessage() already holds a status request.
		/// </summary>
		public GameRequestMessage( Type ofType = Type.gameStatus )
		{
			switch( ofType )
			{
				case Type.gameStatus:
					gameStatusMessage = new GameStatusRequestMessage();
					break;
				case Type.findRoom:
					findRoomMessage = new FindRoomRequestMessage();
					break;
			}
			type = ofType;
		}

		public override IMessage GetWrappedMessage()
		{
			if( gameStatusMessage != null )
			{
				return gameStatusMessage;
			}
			else if( findRoomMessage != null )
			{
				return findRoomMessage;
			}

			return null;
		}
	}
	[ProtoContract]
	public class GameStatusRequestMessage : RequestMessage {

		public GameStatusRequestMessage()
		{
			
		}
		
		
		public override IMessage GetWrappedMessage()
		{
			return this;
		}
	}
	[ProtoContract]
	public class FindRoomRequestMessage : RequestMessage {
		public FindRoomRequestMessage()
		{
			
		}
		
		public override IMessage GetWrappedMessage()
		{
			return this;
		}
	}

	/// <summary>
	/// SkipConstructor here keeps the default ping child from being created during deserialization.
	/// Otherwise GetWrappedMessage would return that ping ahead of a received auth request.
	/// </summary>
	[ProtoContract(SkipConstructor = true)]
	public class LoginRequestMessage : RequestMessage {
		public enum Type {
			ping,
			auth
		};
		public Type type;
		/// <summary>
		/// Private, but protobuf-net still serializes it because of the ProtoMember attribute.
		/// </summary>
		[ProtoMember( 1, IsRequired = false )]
		[System.ComponentModel.DefaultValue(null)]
		private AuthRequestMessage	authRequest;
		[ProtoMember( 2, IsRequired = false )]
		[System.ComponentModel.DefaultValue(null)]
		private PingRequestMessage	pingRequest;
		
		public LoginRequestMessage( Type ofType = Type.ping )
		{
			switch( ofType )
			{
				case Type.ping:
					pingRequest = new PingRequestMessage();
					break;
				case Type.auth:
					authRequest = new AuthRequestMessage();
					break;
			}
			type = ofType;
		}
		
		public override IMessage GetWrappedMessage()
		{
			if( pingRequest != null )
			{
				return pingRequest;
			}
			else if( authRequest != null )
			{
				return authRequest;
			}
			return null;
		}
	}

	[ProtoContract]
	public class AuthRequestMessage : RequestMessage {
		/// <summary>
		/// All four fields are required, so each is always written.
		/// </summary>
		[ProtoMember( 1, IsRequired = true )]
		public string uuid;
		[ProtoMember( 2, IsRequired = true )]
		public string nickname;
		[ProtoMember( 3, IsRequired = true )]
		public string packageId;
		[ProtoMember( 4, IsRequired = true )]
		public int version;
		
		public AuthRequestMessage()
		{
			
		}
		
		public override IMessage GetWrappedMessage()
		{
			return this;
		}
	}

	[ProtoContract]
	public class PingRequestMessage : RequestMessage {
		public PingRequestMessage()
		{

		}
		
		public override IMessage GetWrappedMessage()
		{
			return this;
		}
	}

	public abstract class RequestMessage : IMessage {
		public void WriteTo( Stream stream )
		{
			// Serialized as the runtime type, so the subclass's own fields are written.
			ProtoBuf.Serializer.NonGeneric.SerializeWithLengthPrefix( stream, this, PrefixStyle.Base128, 0 );
		}
		
		public abstract IMessage GetWrappedMessage();
	}
}
