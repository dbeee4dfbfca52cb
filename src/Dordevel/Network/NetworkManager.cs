/*
 * Unity component that owns a client connection. Connect builds a connector, a sender fed from
 * mMessagesToSend, a receiver filling mMessagesToHandle, and a MessageHandler component that
 * drains responses through the login, game and room processors. Connection callbacks are queued as
 * actions and run from Update, so handler calls happen on Unity's main thread. FindRoom,
 * UpdateGameStatus and the callbacks use objects that Connect creates, so Connect must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dordevel;
using Dordevel.Network;

namespace Dordevel.Network {
	public class NetworkManager : MonoBehaviour, IGameController, IMessageSender, IConnectionHandler {

		private INetworkUser mUser;
		private IGameConfig mGameConfig;

		/// <summary>
		/// The sender, receiver and message handler share these queues. mMessagesToSend is also the
		/// lock that guards mActionsToHandle.
		/// </summary>
		private Queue<BaseRequestMessage> mMessagesToSend = new Queue<BaseRequestMessage>();
		private Queue<BaseResponseMessage> mMessagesToHandle = new Queue<BaseResponseMessage>();
		private Queue<Action> mActionsToHandle = new Queue<Action>();

		private IGameMessageHandler mGameMessageHandler;

		private IConnector mConnector;
		private IMessageFactory mMessageFactory;

		private IReceiver mReceiver;
		private IMessageHandler mMessageHandler;
		private ISender mSender;

		public NetworkManager() {
		}

		public IConnector GetConnector() {
			return mConnector;
		}

		public void Connect(INetworkConfig networkConfig, INetworkUser user, IGameConfig gameConfig, IGameMessageHandler gameMessageHandler) {

			mMessageFactory = new MessageFactory();
			mUser = user;
			mGameConfig = gameConfig;
			mGameMessageHandler = gameMessageHandler;

			// Reconnecting closes the previous connector before a new one is made. The old sender
			// and receiver are stopped below and replaced.
			if (mConnector != null) {
				mConnector.Close();
			}

			mConnector = new Connector();
			mConnector.Connect(networkConfig, this, this);
			
			// Both queues are emptied under their locks, so pending requests and responses from an
			// earlier session are dropped.
			lock (mMessagesToSend) {
				mMessagesToSend.Clear();
			}
			lock (mMessagesToHandle) {
				mMessagesToHandle.Clear();
			}

			if (mSender != null) {
				mSender.Stop();
			}

			mSender = new Sender();
			mSender.Launch(mMessagesToSend, mConnector);

			if (mReceiver != null) {
				mReceiver.Stop();
			}

			mReceiver = new Receiver();
			mReceiver.Launch(mMessagesToHandle, mConnector);

			// The connector also serves as the ping receiver. If it does not implement
			// IPingReceiver, the as-cast yields null.
			IMessageProcessor loginMessageProcessor = new LoginMessageProcessor(mConnector as IPingReceiver, this, gameMessageHandler);
			IMessageProcessor gameMessageProcessor = new GameMessageProcessor(gameMessageHandler);
			IMessageProcessor roomMessageProcessor = new RoomMessageProcessor(gameMessageHandler);
			
			// A single MessageHandler component is added to this GameObject on the first connect.
			// Later connects stop it and reuse it.
			if (mMessageHandler != null) {
				mMessageHandler.Stop();
			}
			else {
				mMessageHandler = gameObject.AddComponent<MessageHandler>();
			}

			mMessageHandler.SetLoginProcessor(loginMessageProcessor);
			mMessageHandler.SetGameProcessor(gameMessageProcessor);
			mMessageHandler.SetRoomProcessor(roomMessageProcessor);

			mMessageHandler.Launch(mMessagesToHandle);
		}

		/// <summary>
		/// Requires a prior Connect, which creates mMessageFactory.
		/// </summary>
		public void FindRoom() {
			SendMessage(mMessageFactory.CreateFindRoomMessage());
		}

		public void UpdateGameStatus() {
			SendMessage(mMessageFactory.CreateGameStatusMessage());
		}

		/// <summary>
		/// Each part is stopped only if it exists, so a call before Connect does nothing. The
		/// queues are left as they are.
		/// </summary>
		public void Close() {
			if (mConnector != null) {
				mConnector.Close();
			}
			if (mSender != null) {
				mSender.Stop();
			}
			if (mReceiver != null) {
				mReceiver.Stop();
			}
			if (mMessageHandler != null) {
				mMessageHandler.Stop();
			}
		}

		/// <summary>
		/// Queues the action for InvokeActions on the next Update. Any exception is swallowed and
		/// the enqueue is retried until it succeeds.
		/// </summary>
		private void RunOnUIThread(Action action) {
			bool isDone = false;

			while (isDone == false) {
				try {
					lock(mMessagesToSend) {
						mActionsToHandle.Enqueue(action);
						isDone = true;
					}
				}
				catch (Exception e) {}
			}
		}

		private void Update() {
			InvokeActions();
		}

		/// <summary>
		/// Drains the queue one action per recursion; Dequeue throws on empty, and the catch ends
		/// the drain. An action that throws is logged and the drain goes on.
		/// </summary>
		private void InvokeActions() {
			try {
				lock(mMessagesToSend) {
					Action action = mActionsToHandle.Dequeue();
					if (action != null) {
						try {
							action();
						}
						catch (Exception e) {
							Logger.WriteError(e.ToString());
						}

						InvokeActions();
					}
				}
			}
			catch (Exception e) {}
		}

		public IMessageFactory GetMessageFactory() {
			return mMessageFactory;
		}

		/// <summary>
		/// Loops until the request is in mMessagesToSend, the queue that Connect handed to the
		/// sender.
		/// </summary>
		public void SendMessage(BaseRequestMessage message) {
			bool isDone = false;

			while (isDone == false) {
				try {
					lock (mMessagesToSend) {
						mMessagesToSend.Enqueue(message);		
						isDone = true;
					}
				}
				catch (Exception e) {}
			}
		}

		/// <summary>
		/// When run, logs the event, sends the auth request built from the user id, nickname, game
		/// id and version, then tells the game handler.
		/// </summary>
		public void OnConnected() {
			RunOnUIThread(()=>{
				Logger.Write("OnConnected");
				SendMessage(mMessageFactory.CreateAuthMessage(mUser.GetId(), mUser.GetNickname(), mGameConfig.GetGameId(), mGameConfig.GetVersion()));
				if (mGameMessageHandler != null) {
					mGameMessageHandler.OnConnected();
				}
			});
		}

		public void OnDisconnected() {
			RunOnUIThread(()=>{
				Logger.Write("OnDisconnected");
				if (mGameMessageHandler != null) {
					mGameMessageHandler.OnDisconnected();
				}
			});
		}

		public void OnBecomeOffline() {
			RunOnUIThread(()=>{
				Logger.Write("OnBecomeOffline");
				if (mGameMessageHandler != null) {
					mGameMessageHandler.OnBecomeOffline();
				}
			});
		}
	}
}
