/*
 * Reads length-prefixed protobuf response messages from a connector's stream on a background
 * thread and moves them into a shared queue under a lock. Launch starts the thread only when a
 * connector is given; otherwise it just logs. While disconnected, the worker empties the shared
 * queue and then either waits for a reconnect or ends. Stop clears the flag the loop checks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dordevel.Network
{
    public class Receiver : IReceiver
    {
        Queue<BaseResponseMessage> mMessages;
        Queue<BaseResponseMessage> mLocalMessages;

        IConnector mConnector;

        Thread mWorkerThread;
        bool mIsWorking;

        public void Launch(Queue<BaseResponseMessage> messages, IConnector connector = null)
        {
            mMessages = messages;
            mLocalMessages = new Queue<BaseResponseMessage>();

            mConnector = connector;

            if (mConnector != null)
            {
                mWorkerThread = new Thread(Worker);
                mWorkerThread.Start();
            }
            else
            {
                Logger.Write("IConnector not specified");
            }
        }

        void Worker()
        {
            mIsWorking = true;

            BaseResponseMessage message = null;
            BaseResponseMessage localMessage = null;

            while (mIsWorking)
            {
                // On disconnect, queued messages are discarded. The worker polls every 10 ms while
                // the connector says it will reconnect, and otherwise stops itself so the thread
                // returns.
                if (!mConnector.IsConnected())
                {
                    lock (mMessages)
                    {
                        mMessages.Clear();
                    }

                    if (mConnector.WillTryToConnect())
                    {
                        Thread.Sleep(10);
                        continue;
                    }

                    Stop();
                    return;
                }

                // A failed read is swallowed, and the loop goes round again, rechecking the
                // connection first.
                try
                {
                    // The Base128 prefix is a varint byte count before each message; for example,
                    // a 300-byte body is preceded by 0xAC 0x02. If the stream read blocks, Stop
                    // takes effect only after it returns.
                    message = ProtoBuf.Serializer.DeserializeWithLengthPrefix<BaseResponseMessage>(
                        mConnector.GetStream(),
                        ProtoBuf.PrefixStyle.Base128);
                    mLocalMessages.Enqueue(message);
                }
                catch (Exception)
                {
                }

                try
                {
                    if (mLocalMessages.Count > 0)
                    {
                        localMessage = mLocalMessages.Dequeue();
                        lock (mMessages)
                        {
                            while (localMessage != null)
                            {
                                mMessages.Enqueue(message);
                                localMessage = mLocalMessages.Dequeue();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void Stop()
        {
            mIsWorking = false;
        }
    }
}
