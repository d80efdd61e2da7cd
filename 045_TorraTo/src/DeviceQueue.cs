using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;

namespace TorraTo
{
    /// <summary>
    /// This is a thread safe class to Read/Write data to queue.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class DeviceQueue
    {
        // It holds queue private properties.
        private ArrayList m_Queue;

        //Thread synchronization to indicate queue has some data...
        private ManualResetEvent m_QueueEvent = new ManualResetEvent(false);

        /// <summary>
        /// Constructor to initialize queue needed objects.
        /// </summary>
        public DeviceQueue()
        {
            //Create new Array Object and return synchronized ArrayList wrapper.
            m_Queue = ArrayList.Synchronized(new ArrayList());
        }

        /// <summary>
        /// This method is used to write data to queue.
        /// </summary>
        /// <param name="obj"></param>
        public void Write(Object obj)
        {
            // It will acquire Lock on the queue object.
            lock (m_Queue.SyncRoot)
            {
                // Add the data.
                m_Queue.Add(obj);

                // It will signal that the queue has some data in that,
                m_QueueEvent.Set();
            }
        }

        /// <summary>
        /// This method is used to write the priority data into queue.
        /// </summary>
        /// <param name="obj"></param>
        public void WritePriority(Object obj)
        {
            // It will acquire Lock on the queue object.
            lock (m_Queue.SyncRoot)
            {
                // It will insert the firt position.
                m_Queue.Insert(0, obj);

                // It will signal that the queue has some data in that,
                m_QueueEvent.Set();
            }
        }

        /// <summary>
        /// This method will read the oldest data from queue; 
        /// It will block until the timeout is happend or data is available in the queue.
        /// </summary>
        /// <param name="wait">It is amount of time to wait for data.</param>        
        /// <returns></returns>
        public Object Read(int wait)
        {
            // Stays null when the wait times out, so callers cannot tell a timeout from a stored
            // null item.
            Object obj = null;

            // The event is set exactly while the queue holds items. Writers set it and readers
            // reset it once the last item leaves. The wait exits the synchronization context
            // first, which is the effect of the true argument.
            if (m_QueueEvent.WaitOne(wait, true))
            {
                // It will acquire Lock on the queue object.
                lock (m_Queue.SyncRoot)
                {
                    if (m_Queue.Count == 0) return null;

                    // read the data from first position.
                    obj = m_Queue[0];

                    // Remove the data.
                    m_Queue.RemoveAt(0);

                    //if queue doesn't have the data then it will unset the queue event.
                    if (m_Queue.Count == 0)
                    {
                        // This reset is done inside the lock, so a writer cannot set the event
                        // between the emptiness check and the reset. A lost signal would leave an
                        // item that readers never wake for.
                        m_QueueEvent.Reset();
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// This method will read latest data from queue.
        /// It will block until the timeout is happend or data is available in the queue.
        /// </summary>
        /// <param name="wait">It is amount of time to wait for data.</param>        
        /// <returns></returns>
        public Object ReadLatest(int wait)
        {
            // Reads from the tail. With A and B written in that order, ReadLatest returns B and
            // Read returns A.
            Object obj = null;

            if (m_QueueEvent.WaitOne(wait, true))
            {
                // It will acquire Lock on the queue object.
                lock (m_Queue.SyncRoot)
                {
                    // read the data from last position.
                    if (m_Queue.Count == 0) return null;
                    obj = m_Queue[m_Queue.Count - 1];

                    // Remove the data.
                    m_Queue.RemoveAt(m_Queue.Count - 1);

                    //if queue doesn't have the data then it will unset the queue event.
                    if (m_Queue.Count == 0)
                    {
                        // Same rule as in Read: with the queue empty, the event must be unset, or
                        // later waits return at once.
                        m_QueueEvent.Reset();
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// This method will check the oldest data available in the queue but doesn't remove from it.
        /// It will block until the timeout is happend or data is available in the queue.
        /// </summary>
        /// <param name="wait">It is amount of time to wait for data.</param>
        /// <returns></returns>
        public Object Peak(int wait)
        {
            // Does not remove the item. The count is never zero here, so the event stays set and
            // the item is still there for the next Read.
            Object obj = null;

            if (m_QueueEvent.WaitOne(wait, true))
            {
                // It will acquire Lock on the queue object.
                lock (m_Queue.SyncRoot)
                {
                    // read the data from first position.
                    if (m_Queue.Count > 0) obj = m_Queue[0];

                    //if queue doesn't have the data then it will unset the queue event.
                    if (m_Queue.Count == 0)
                    {
                        // Runs only if the queue was emptied between the wait and the lock.
                        m_QueueEvent.Reset();
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// This method will remove all the data available in the queue.
        /// </summary>
        public void Clear()
        {
            // It will acquire Lock on the queue object.
            lock (m_Queue.SyncRoot)
            {
                // The list and the event are cleared under one lock, so readers never see a set
                // event over an empty list.
                m_Queue.Clear();
                m_QueueEvent.Reset();
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the Queue.
        /// </summary>
        public int Count
        {
            // Gives a snapshot only. The count can change before the caller acts on it.
            get { return this.m_Queue.Count; }
        }

        /// <summary>
        /// Gets the queue.
        /// </summary>
        /// <returns></returns>
        public ArrayList Queue
        {
            // Exposes the synchronized list itself, so changes made through it bypass the event.
            // Anyone who adds items this way will not wake waiting readers.
            get { return (this.m_Queue); }
        }
    }
}
