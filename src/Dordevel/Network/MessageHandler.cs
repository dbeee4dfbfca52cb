/*
 * Dispatches queued server responses to per-category processors inside Unity's frame loop. Launch
 * takes a queue and starts a coroutine that drains it. Each message's wrapped payload goes to the
 * login, game or room processor according to its type, and Stop ends the loop. Processors can be
 * set before or after Launch, because each one is checked when a message is dispatched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel.Network
{
    public class MessageHandler : MonoBehaviour, IMessageHandler
    {
        Queue<BaseResponseMessage> mMessages;
        IMessageProcessor loginMessagesProcessor;
        IMessageProcessor gameMessagesProcessor;
        IMessageProcessor roomMessagesProcessor;
        /// <summary>
        /// Cleared by Stop. The coroutine reads it only at the top of each pass, so it exits after
        /// its current wait or dispatch.
        /// </summary>
        bool mIsWorking;

        public void Launch(Queue<BaseResponseMessage> messages)
        {
            mMessages = messages;
            StartCoroutine(Worker());
        }

        public void SetLoginProcessor(IMessageProcessor processor)
        {
            loginMessagesProcessor = processor;
        }

        public void SetGameProcessor(IMessageProcessor processor)
        {
            gameMessagesProcessor = processor;
        }

        public void SetRoomProcessor(IMessageProcessor processor)
        {
            roomMessagesProcessor = processor;
        }

        IEnumerator Worker()
        {
            mIsWorking = true;

            // One cached 10 ms wait object is reused for every idle poll, so no new one is
            // allocated on each pass.
            WaitForSeconds _delay10 = new WaitForSeconds(0.01f);
            BaseResponseMessage message = null;

            while (mIsWorking)
            {
                message = null;

                if (mMessages.Count > 0)
                {
                    message = mMessages.Dequeue();
                }

                // Only an empty queue yields. After a dispatch the loop goes round again without
                // yielding, so a backlog is drained within a single frame.
                if (message == null)
                {
                    yield return _delay10;
                    continue;
                }

                // By this point the message has already left the queue. If its processor is unset,
                // or its type matches none of these cases, it is dropped.
                switch (message.type)
                {
                    case BaseResponseMessage.Type.login:
                        if (loginMessagesProcessor != null)
                        {
                            loginMessagesProcessor.ProcessMessage(message.GetWrappedMessage());
                        }
                        break;
                    case BaseResponseMessage.Type.game:
                        if (gameMessagesProcessor != null)
                        {
                            gameMessagesProcessor.ProcessMessage(message.GetWrappedMessage());
                        }
                        break;
                    case BaseResponseMessage.Type.room:
                        if (roomMessagesProcessor != null)
                        {
                            roomMessagesProcessor.ProcessMessage(message.GetWrappedMessage());
                        }
                        break;
                }
            }
        }

        public void Stop()
        {
            mIsWorking = false;
        }
    }
}
