/*
 * Thread-safe FIFO of MessageRequest objects: any thread may Write, and the DeviceMonitor worker
 * calls Read, which blocks until an item exists.
 */
using System.Threading;
using System.Collections.Generic;

namespace TorraTo
{
    class DeviceQueue
    {
        #region Private Data Members
        private readonly LinkedList<MessageRequest> m_MessageQueue;
        #endregion

        public DeviceQueue()
        {
            m_MessageQueue = new LinkedList<MessageRequest>();
        }

        #region IMessageQueue Members

        public void Write(MessageRequest messageData)
        {
            lock (m_MessageQueue)
            {
                m_MessageQueue.AddLast(messageData);
                Monitor.PulseAll(m_MessageQueue);
            }
        }

        public object Read(int milliseconds)
        {
            lock (m_MessageQueue)
            {
                // Loops rather than waiting once because PulseAll wakes every reader, and a woken
                // reader may find the item already taken.
                while (m_MessageQueue.Count == 0)
                {
                    Monitor.Wait(m_MessageQueue);
                }

                // Returns the oldest item as object; the caller casts it.
                object messageData = m_MessageQueue.First.Value;
                m_MessageQueue.RemoveFirst();
                return messageData;
            }
        }
        #endregion
    }
}
