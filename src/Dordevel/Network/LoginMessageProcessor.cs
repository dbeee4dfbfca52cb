/*
 * Handles login responses. A pong notifies the ping receiver. An auth reply reports success to the
 * game handler and closes the controller when authentication failed.
 */
using System;

namespace Dordevel.Network {

	public class LoginMessageProcessor : IMessageProcessor {

		private IPingReceiver mPingReceiver;
		private IGameController mController;
		private IGameMessageHandler mGameMessageHandler;

		public LoginMessageProcessor(IPingReceiver pingReceiver, IGameController controller, IGameMessageHandler gameMessageHandler) {
			mPingReceiver = pingReceiver;
			mController = controller;
			mGameMessageHandler = gameMessageHandler;
		}

		public void ProcessMessage(IMessage message) {
			LoginResponseMessage loginMessage = (LoginResponseMessage) message;
			switch (loginMessage.type) {
				case LoginResponseMessage.Type.pong:
					mPingReceiver.OnPingReceived();
					break;
				case LoginResponseMessage.Type.auth:
					// On the login envelope, GetWrappedMessage yields its auth sub-message.
					AuthResponseMessage authMessage = (AuthResponseMessage) message.GetWrappedMessage();
					// Success needs an exact match: status "ok" gives true, while "OK" or "error"
					// gives false, so the status is logged and the controller is closed.
					bool isAuthComplete = authMessage.status.Equals("ok");
					// In both cases the handler hears the result before any close.
					mGameMessageHandler.OnAuthComplete(isAuthComplete);
					if (isAuthComplete == false) {
						Logger.Write("Auth error! " + authMessage.status);
						mController.Close();
					}
					break;
			}
		}

	}

}
