/*
 * Lets processes coordinate through two machine-wide named events. The single instance opens each
 * event if another process already created it, and otherwise creates it signaled, so every process
 * using the same names shares them. NeedToPrompt polls one event for up to 200 ms, and WaitOne
 * blocks until the other event is signaled. Both events are manual-reset, so waiting never clears
 * them. A handle that could not be opened or created stays null, and each member then acts as if
 * that event were absent.
 */
using System;
using System.Threading;
using Inkjet.Diagnostics.Logging;

namespace TorraTo
{
    /// <summary>
    /// Implement event to support prohibit check future.
    /// </summary>
    class AutomaticUpdate:IAutomaticUpdate ,IDisposable
    {
        #region Nested Types and Constants

        /// <summary>
        /// The Global\ prefix puts both events in the machine-wide kernel namespace, so processes
        /// in different sessions that use these names reach the same objects.
        /// </summary>
        private const string HoldPromptionEventName = @"Global\Velneto_Hold_D93DC0B508F4";
        private const string NeedToPromptEventName = @"Global\Velneto_Need_AB2F7CF0E661";
        /// <summary>
        /// Milliseconds that NeedToPrompt waits before answering false.
        /// </summary>
        private const int WaitOneTimeOut = 200;

        private static readonly object ClassLock = new object();

        /// <summary>
        /// The m_ instance
        /// </summary>
        private static AutomaticUpdate m_Instance;

        private readonly EventWaitHandle m_HoldPromptionEvent;
        private readonly EventWaitHandle m_NeedToPromptEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance. 
        /// </summary>
        /// <value>
        ///  The instance.
        /// </value>
        public static AutomaticUpdate Instance
        {
            get
            {
                // Serializes first access so two threads cannot both see null and each build an
                // instance with its own handles.
                lock (ClassLock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new AutomaticUpdate();
                    }
                    return m_Instance;
                }
            }
        }

        #endregion
        #region Methods
        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// Prevents a default instance of the <see cref="AutomaticUpdate"/> class from being created. 
        /// </summary>
        private AutomaticUpdate()
        {
            try
            {
                // Opening first joins an event that another process made; any failure, such as the
                // event not existing yet, falls through to creating it.
                m_HoldPromptionEvent = EventWaitHandle.OpenExisting(HoldPromptionEventName);
            }
            catch
            {
                try
                {
                    // Created signaled (true), so WaitOne returns at once until something resets
                    // this event.
                    m_HoldPromptionEvent = new EventWaitHandle(true, EventResetMode.ManualReset, HoldPromptionEventName);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, (int)LogPriority.Critical, this);
                }
            }

            // NeedToPromptEvent, if this event presents, it means we need to prompt this message
            try
            {
                m_NeedToPromptEvent = EventWaitHandle.OpenExisting(NeedToPromptEventName);
            }
            catch
            {
                try
                {
                    // Also created signaled, so NeedToPrompt reports true until the event is
                    // reset.
                    m_NeedToPromptEvent = new EventWaitHandle(true, EventResetMode.ManualReset, NeedToPromptEventName);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, (int)LogPriority.Critical, this);
                }
            }
        }

        public bool NeedToPrompt
        {
            get
            {
                lock (m_ObjectLock)
                {
                    try
                    {
                        if (m_NeedToPromptEvent != null)
                        {
                            // A manual-reset event stays signaled after the wait, so repeated
                            // reads keep returning true; an unsignaled event costs the caller
                            // about 200 ms before false.
                            return m_NeedToPromptEvent.WaitOne(WaitOneTimeOut, false);
                        }
                        return false;
                    }
                    catch
                    {
                        // Failures such as waiting on a handle closed by Dispose are reported as
                        // false.
                        return false;
                    }
                }
            }
        }

        public void WaitOne()
        {
            EventWaitHandle holdEvent;
            lock (m_ObjectLock)
            {
                holdEvent = m_HoldPromptionEvent;
            }
            try
            {
                if (holdEvent != null)
                {
                    // Blocks without a timeout while the hold event is reset; m_ObjectLock is
                    // not held meanwhile, so NeedToPrompt on this instance is not kept waiting.
                    holdEvent.WaitOne();
                }
            }
            catch { }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Dispose(true) does not suppress finalization, so this also runs after an explicit
        /// Dispose; the catches absorb whatever closing again raises.
        /// </summary>
        ~AutomaticUpdate()
        {
            Dispose(false);
        }
        protected void Dispose(bool disposing)
        {
            try
            {
                // A field left null by the constructor makes Close throw; the empty catch absorbs
                // that so the second handle still gets closed.
                m_HoldPromptionEvent.Close();
            }
            catch{ }

            try
            {
                m_NeedToPromptEvent.Close();
            }
            catch { }
        }        
        #endregion
    }
}
