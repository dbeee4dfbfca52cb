/*
 * Passes game responses to the game message handler. The incoming message is cast to
 * GameResponseMessage, its inner status message is unwrapped, and the player count is handed to
 * OnGameStatusUpdated.
 */
using System;

namespace Dordevel.Network {

	public class GameMessageProcessor : IMessageProcessor {

		private IGameMessageHandler mGameMessageHandler;

		public GameMessageProcessor(IGameMessageHandler gameMessageHandler) {
			mGameMessageHandler = gameMessageHandler;
		}

		public void ProcessMessage(IMessage message) {
			// The cast throws InvalidCastException if another response type is routed here.
			GameResponseMessage gameMessage = (GameResponseMessage) message;
			switch (gameMessage.type) {
				case GameResponseMessage.Type.gameStatus:
					GameStatusResponseMessage gameStatusMessage = (GameStatusResponseMessage) gameMessage.GetWrappedMessage();
					mGameMessageHandler.OnGameStatusUpdated(gameStatusMessage.players);
					break;
			}
		}

	}

}
