/*
 * Blocks system sleep while hooked to a window and reports each blocked attempt. A NativeWindow
 * subclass taps the window's messages: DisableStandingBy attaches it, EnableStandingBy detaches
 * it. While attached, every suspend query or suspend notice is answered with a deny result and
 * StandingByPrevented is raised through BeginInvoke. The filter's handle is the only state and
 * records which window, if any, is hooked.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
    public class SystemPowerManager
    {
        private readonly StandingByMessageFilter m_StandingByMessageFilter;

        /// <summary>
        /// Raised through BeginInvoke, so handlers run on a thread-pool thread rather than the
        /// window's message thread and must not touch UI objects directly.
        /// </summary>
        public event EventHandler StandingByPrevented;

        public SystemPowerManager()
        {
            m_StandingByMessageFilter = new StandingByMessageFilter(this);
        }
        
        public void EnableStandingBy()
        {
            try
            {
                // A zero handle means no window is hooked, so there is nothing to undo.
                if (m_StandingByMessageFilter.Handle == IntPtr.Zero)
                {
                    return;
                }

                // Detaching stops WndProc from seeing the window's messages, so suspend requests
                // are no longer denied.
                m_StandingByMessageFilter.ReleaseHandle();

                Trace.WriteLine("SystemPowerManager: Standing-by enabled.");
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller is not told that the call
                // failed.
                LoggerManager.Write(ex.ToString(), 3, LogCategory.Information, typeof(SystemPowerManager));
            }
        }

        public void DisableStandingBy(IntPtr windowHandle)  
        {
            try
            {
                // A zero argument falls back to the process's main window, which is itself zero
                // when the process has no main window.
                windowHandle = windowHandle != IntPtr.Zero ? windowHandle : Process.GetCurrentProcess().MainWindowHandle;

                if (windowHandle == IntPtr.Zero)
                {
                    Trace.WriteLine("SystemPowerManager: Window handle is IntPtr.Zero.");
                    return;
                }

                // Hooking the same window again changes nothing.
                if (m_StandingByMessageFilter.Handle == windowHandle)
                {
                    Trace.WriteLine("SystemPowerManager: Already attached.");
                    return;
                }

                // The filter holds one window at a time, so a previously hooked window is released
                // before the new one is attached.
                if (m_StandingByMessageFilter.Handle != IntPtr.Zero)
                {
                    m_StandingByMessageFilter.ReleaseHandle();
                }

                m_StandingByMessageFilter.AssignHandle(windowHandle);

                Trace.WriteLine("SystemPowerManager: Standing-by disabled.");
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 3, LogCategory.Information, typeof(SystemPowerManager));
            }
        }
        
        /// <summary>
        /// With isAsync true the handlers start through BeginInvoke and the caller returns at once;
        /// with false they run on the current thread before returning.
        /// </summary>
        private void RaiseStandingByPreventedEvent(bool isAsync)
        {
            EventHandler handler = StandingByPrevented;
            if(handler == null)
            {
                return;
            }
            
            if(isAsync)
            {
                handler.BeginInvoke(this, EventArgs.Empty, null, null);
            }
            else
            {
                handler.Invoke(this, EventArgs.Empty);
            }
        }
       
        private class StandingByMessageFilter : NativeWindow
        {
            /// <summary>
            /// Set as the message result to tell the system the suspend request is refused.
            /// </summary>
            private const int BROADCAST_QUERY_DENY = 1112363332;
            
            private enum PowerBroadcastEvent
            {
                PBT_APMPOWERSTATUSCHANGE = 0xA,
                PBT_APMRESUMEAUTOMATIC = 0x12,
                PBT_APMRESUMESUSPEND = 0x7,
                PBT_APMSUSPEND = 0x4,        
                PBT_POWERSETTINGCHANGE = 0x8013,
                PBT_APMBATTERYLOW = 0x9,
                PBT_APMOEMEVENT = 0xB,
                PBT_APMQUERYSUSPEND = 0x0,
                PBT_APMQUERYSUSPENDFAILED = 0x2,
                PBT_APMRESUMECRITICAL = 0x6,
            }


            private const int WM_POWERBROADCAST = 0x0218;
            private readonly SystemPowerManager m_Parent;

            public StandingByMessageFilter(SystemPowerManager parent)
            {
                m_Parent = parent;
            }
            
            protected override void WndProc(ref Message m)
            {
                if(m.Msg == WM_POWERBROADCAST)
                {
                    // WParam carries the power event code; codes outside the enum still cast and
                    // are only traced.
                    PowerBroadcastEvent eventType = (PowerBroadcastEvent)(int)m.WParam;
                    // Both the suspend query and the suspend notice itself are treated as requests
                    // to deny.
                    bool isRequest = (eventType == PowerBroadcastEvent.PBT_APMQUERYSUSPEND) || (eventType == PowerBroadcastEvent.PBT_APMSUSPEND);
                    Trace.WriteLine("Message WM_POWERBROADCAST " + eventType);
                    if (isRequest)
                    {
                        // The message is not passed to base.WndProc, so the deny result set here
                        // is what the system receives.
                        m.Result = new IntPtr(BROADCAST_QUERY_DENY);
                        Trace.WriteLine("One standing-by request denied by AiO SW.");
                        if (m_Parent != null)
                        {
                            m_Parent.RaiseStandingByPreventedEvent(true);
                        }
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                }
                
                else
                {
                    base.WndProc(ref m);
                }
            }
        }
    }
}
