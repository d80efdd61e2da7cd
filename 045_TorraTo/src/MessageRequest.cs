/*
 * Holds one message request (its type, command text and an opaque tag) together with the callbacks
 * to run when its response arrives.
 */
using System;
using Inkjet.Core;

namespace TorraTo
{
    public class MessageRequest
    {
        public MessageType Message;
        public string Command;
        public object Tag;

        private MessageRequestCompleteEventHandler m_EventHandler;

        public MessageRequest(MessageType message, MessageRequestCompleteEventHandler eventHandler, string command, object tag)
        {
            Message = message;
            m_EventHandler = eventHandler;
            Command = command;
            Tag = tag;
        }

        /// <summary>
        /// Handlers added here are combined with the one passed to the constructor, so Fire calls
        /// all of them.
        /// </summary>
        public event MessageRequestCompleteEventHandler EventHandler
        {
            add
            {
                m_EventHandler += value;
            }
            remove
            {
                m_EventHandler -= value;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, for example when the constructor received null
        /// and no one subscribed.
        /// </summary>
        public void Fire(MessageResponse messageResponse)
        {
            if (m_EventHandler != null)
            {                
                m_EventHandler(messageResponse);
            }
        }
    }
}
