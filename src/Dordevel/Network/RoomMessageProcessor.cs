/*
 * Routes room responses to the game handler by envelope type. Each case unwraps the matching
 * sub-message and passes its fields to one callback.
 */
using System;

namespace Dordevel.Network {

	public class RoomMessageProcessor : IMessageProcessor {

		private IGameMessageHandler mGameMessageHandler;

		public RoomMessageProcessor(IGameMessageHandler gameMessageHandler) {
			mGameMessageHandler = gameMessageHandler;
		}

		public void ProcessMessage(IMessage message) {

			// The cast throws if a non-room response is routed here.
			RoomResponseMessage roomMessage = (RoomResponseMessage) message;
			switch (roomMessage.type) {
				
				case RoomResponseMessage.Type.connected:
					// GetWrappedMessage checks fields in the same order as type, so each cast
					// below matches the unwrapped sub-message.
					RoomConnectedResponseMessage roomConnectedMessage = (RoomConnectedResponseMessage) message.GetWrappedMessage();
					mGameMessageHandler.OnConnectedToRoom(roomConnectedMessage.players);
					break;

				case RoomResponseMessage.Type.isClosing:
					// The closing reply carries no payload, so nothing is unwrapped.
					mGameMessageHandler.OnRoomClosing();
					break;

				case RoomResponseMessage.Type.update:
					RoomUpdateResponseMessage roomUpdateMessage = (RoomUpdateResponseMessage) message.GetWrappedMessage();
					mGameMessageHandler.OnRoomUpdate(roomUpdateMessage.data);
					break;

				case RoomResponseMessage.Type.waiting:
					PlayerWaitingResponseMessage playerWaitingMessage = (PlayerWaitingResponseMessage) message.GetWrappedMessage();
					mGameMessageHandler.OnPlayerWaiting(playerWaitingMessage.uuid, playerWaitingMessage.nickname);
					break;
				case RoomResponseMessage.Type.data:
					RoomDataResponseMessage res = (RoomDataResponseMessage)message.GetWrappedMessage();
					// The name and data strings are passed through as received.
					mGameMessageHandler.OnDataReceived(res.name, res.data);
					break;

			}

		}

	}

}
