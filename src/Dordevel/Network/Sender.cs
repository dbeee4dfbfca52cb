/*
 * Streams queued request messages to a connector on a background thread. Launch stores the
 * caller's queue and starts the worker. On each pass while connected, the worker moves queued
 * messages under a lock into a private queue, writes each to the connector's stream as a Base128
 * length-prefixed protobuf message, and then sleeps 10 ms. While disconnected, it clears the
 * shared queue and keeps looping only if the connector will retry; otherwise it stops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ProtoBuf;

namespace Dordevel.Network
{
	public class Sender : ISender
	{
		private Queue<BaseRequestMessage> mMessages;
		private Queue<BaseRequestMessage> mLocalMessages;
		
		private IConnector mConnector;
		private Thread mWorkerThread;
		
		private bool mIsWorking = false;
		
		
		public Sender () {}

		public void Launch(Queue<BaseRequestMessage> messages, IConnector connector = null)
		{
			mConnector = connector;
			
			mMessages = messages;
			mLocalMessages = new Queue<BaseRequestMessage>();
			
			// Without a connector, no thread starts, so nothing in the queue is ever sent.
			if (mConnector != null) {
				mWorkerThread = new Thread (Worker);
				mWorkerThread.Start();
			} else {
				Logger.Write("IConnector not specified");
			}
		}
		
		private void Worker()
		{
			mIsWorking = true;
			
			BaseRequestMessage message = null;
			
			while (mIsWorking)
			{
				if (mConnector.IsConnected()) {
				
					try {
						// Producers must lock this same queue object for the lock to guard the
						// shared queue.
						lock(mMessages)
						{
							if (mMessages.Count > 0) {
								message = mMessages.Dequeue();
								
								while (message != null) {
									mLocalMessages.Enqueue(message);
									
									if (mMessages.Count > 0) {
										message = mMessages.Dequeue();
									} else {
										break;
									}
								}
							}
						}
					}
					catch (System.Exception) {
					}

					try {
						if (mLocalMessages.Count > 0) {
							message = mLocalMessages.Dequeue();
							
							while (message != null) {
								Serializer.SerializeWithLengthPrefix(mConnector.GetStream(), 
									message, 
									PrefixStyle.Base128);
								
								if (mLocalMessages.Count > 0) {
									message = mLocalMessages.Dequeue();
								} else {
									break;
								}
							}
						}
					}
					catch (System.Exception e) {
						// A broken connection is left to the connector's ping timeout.
						Logger.Write("Send failed: " + e.Message);
					}
					
					Thread.Sleep(10);
				} else {
					lock(mMessages) {
						mMessages.Clear();
					}
					if (mConnector.WillTryToConnect()) {
						Thread.Sleep(10);
					} else {
						Stop();
					}
				}
			}
		}
		
		public void Stop()
		{
			mIsWorking = false;
		}
	}
}
