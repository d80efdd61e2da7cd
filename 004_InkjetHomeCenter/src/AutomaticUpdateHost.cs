/*
 * Shares two yes/no flags with other processes by mirroring each into a machine-wide named
 * manual-reset event, read through a lazily created singleton. The constructor opens each named
 * event, or creates it signaled if opening fails, and logs and leaves the handle null if creating
 * fails too. Setters update the cached field and its event together under m_ObjectLock.
 * NeedToPrompt maps true to a signaled event, while HoldPromption maps true to a reset one.
 * Dispose leaves the hold event set and the need-to-prompt event reset before closing both.
 */
using System;

using System.Threading;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Provide a class to host information for AutomaticUpdate
    /// </summary>
    class AutomaticUpdateHost : IAutomaticUpdateHost, IDisposable
    {
        /// <summary>
        /// AutomaticUpdateHost signle tone implementation
        /// </summary>
        static AutomaticUpdateHost m_Instance ;
        /// <summary>
        /// Creates the single instance on first access. Holding ClassLock across both the null
        /// check and the assignment stops two threads from each building an instance and opening
        /// the named events twice.
        /// </summary>
        public static AutomaticUpdateHost Instance
        {
            get
            {
                lock (ClassLock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new AutomaticUpdateHost();
                    }
                    return m_Instance;
                }
            }
        }

        /// <summary>
        /// Provide a IPC mechanism for MSP to tell HomeCenter whether HomeCenter should prompt update firstly
        /// </summary>
        bool m_NeedToPrompt = true;
        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// The Global\\ prefix puts these named events in the machine-wide kernel namespace, so
        /// processes in other sessions can open the same handles by name.
        /// </summary>
        const string HoldPromptionEventName = "Global\\Velneto_Hold_D93DC0B508F4";
        const string NeedToPromptEventName = "Global\\Velneto_Need_AB2F7CF0E661";
        readonly EventWaitHandle m_HoldPromptionEvent;
        readonly EventWaitHandle m_NeedToPromptEvent;
        private static readonly object ClassLock = new object();
        private AutomaticUpdateHost()
        {
            try
            {
                // Opening first lets this process join events that another process already
                // created; a new event is created only when opening throws.
                m_HoldPromptionEvent = EventWaitHandle.OpenExisting(HoldPromptionEventName);
            }
            catch
            {//if not exits
                try
                {
                    // The event is created signaled and manual-reset. Signaled matches the initial
                    // m_HoldPromption of false, and the event stays signaled until it is reset
                    // explicitly rather than clearing after one waiter.
                    m_HoldPromptionEvent = new EventWaitHandle(true, EventResetMode.ManualReset, HoldPromptionEventName);
                }
                catch (Exception ex)
                {
                    // If creating also fails, the handle stays null and the matching setter later
                    // returns without changing anything.
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }

            try
            {
                m_NeedToPromptEvent = EventWaitHandle.OpenExisting(NeedToPromptEventName);
            }
            catch
            {//if not exits
                try
                {
                    m_NeedToPromptEvent = new EventWaitHandle(true, EventResetMode.ManualReset,NeedToPromptEventName);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
            }
        }
        public bool NeedToPrompt
        {
            set
            {
                try
                {
                    lock (m_ObjectLock)
                    {
                        // Only a real change touches the event; assigning the current value again
                        // does nothing.
                        if (m_NeedToPrompt != value)
                        {
                            // With no event, the cached flag is left as it was, so the getter
                            // keeps returning the old value.
                            if (m_NeedToPromptEvent == null)
                            {
                                return;
                            }
                            m_NeedToPrompt = value;
                            // True signals this event and false resets it, the opposite mapping to
                            // HoldPromption.
                            if (m_NeedToPrompt)
                            {
                                m_NeedToPromptEvent.Set();
                            }
                            else
                            {
                                m_NeedToPromptEvent.Reset();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // We must catch the expcetion and write it to log ourselves in case we crash the whole HomeCenter. 
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.Exception, this);
                }
            }

            // Returns the cached field, not the event's state, so a change another process makes
            // to the shared event is not seen here.
            get
            {
                lock (m_ObjectLock)
                {
                    return m_NeedToPrompt;
                }
            }
        }

        /// <summary>
        /// Provide a IPC mechanism for Producion-Installer to tell HomeCenter whether HomeCenter should held feature
        /// </summary>
        bool m_HoldPromption = false;

        public bool HoldPromption
        {
            set
            {
                try
                {
                    lock (m_ObjectLock)
                    {
                        if (m_HoldPromption != value)
                        {
                            if (m_HoldPromptionEvent == null)
                            {
                                return;
                            }
                            m_HoldPromption = value;
                            // The mapping is inverted: holding resets the event and releasing sets
                            // it, so a waiter on this event blocks while prompting is held.
                            if (m_HoldPromption)
                            {
                                m_HoldPromptionEvent.Reset();
                            }
                            else
                            {
                                m_HoldPromptionEvent.Set();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // We must catch the expcetion and write it to log ourselves in case we crash the whole HomeCenter. 
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.Exception, this);
                }
            }

            get
            {
                lock (m_ObjectLock)
                {
                    return m_HoldPromption;
                }
            }
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        ~AutomaticUpdateHost()
        {
            Dispose(false);
        }

        protected void Dispose(bool disposing)
        {
            // Before closing, the hold event is set (not held) and the need-to-prompt event is
            // reset. Each handle has its own empty catch, so a failure on one does not stop the
            // other from being released.
            if (m_HoldPromptionEvent != null)
            {
                try
                {
                    m_HoldPromptionEvent.Set();
                    m_HoldPromptionEvent.Close();
                }
                catch
                {
                }
            }

            if (m_NeedToPromptEvent != null)
            {
                try
                {
                    m_NeedToPromptEvent.Reset();
                    m_NeedToPromptEvent.Close();
                }
                catch
                {
                }
            }
        }
        #endregion
    }

}
