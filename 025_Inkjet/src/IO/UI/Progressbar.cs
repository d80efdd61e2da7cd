/*
 * Shows a progress window for a save, updated by a 500 ms timer whose ticks move to the UI thread,
 * compute a percentage and close the form once the elapsed time reaches the timeout. The
 * percentage comes from FinishImageCount over ImageCount, or, for OCR into one combined PDF, from
 * a helper process reached over IPC remoting. The ClientAdapter's MyCompleted event can end the
 * bar early, and m_Finished marks a normal end so that closing skips the confirmation. Any other
 * close opens CancelForm, which sets a ManualResetEvent as it closes; a confirmed cancel raises
 * Canceled. Counter fields record each event subscription so that RemoveEvent can detach them.
 */
using CommonControls.Forms;
using Inkjet.IO.Destination;
using Inkjet.Destination.IO;
using Inkjet.IO.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Inkjet.Diagnostics.Logging;
using System.Windows.Forms;
using Inkjet.Utilities;
using System.Timers;
using Inkjet.HelperProcess;
using Inkjet.Core.OCR;

namespace Inkjet.IO.UI
{
    [DesignerCategory("Form")]
    public partial class ProgressBar : BlackFadeForm
    {
        public delegate void DoSth();

        /// <summary>
        /// _time is measured in the same units as peroid, which grows by 500 on each tick; _c
        /// supplies the completion event.
        /// </summary>
        public ProgressBar(int _time, ClientAdapter _c)
        {
            InitializeComponent();
            Icon = Properties.Resources.AiO;
            m_time = _time;
            FinishImageCount = 0;
            IsOCR = false;

            m_MyCompletedNum = 0;
            m_TimerElapseNum = 0;
            m_HelperTimeoutNum = 0;
            timer = new System.Timers.Timer();
            timer.Interval = 500;
            timer.Enabled = true;            
            
            // Both counters are zero at this point, so each handler is attached exactly once, and
            // the counts tell RemoveEvent how many to detach.
            if (m_TimerElapseNum == 0) 
            {
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                m_TimerElapseNum++;
            }
            c = _c;
            if (m_MyCompletedNum == 0) 
            {
                c.MyCompleted += new EventHandler(c_MyCompleted);
                m_MyCompletedNum++;
            
            }
        }

        /// <summary>
        /// is wheter thread ProgressbarCore is complete
        /// </summary>
        public bool ProgressbarFinished
        {
            get { return m_Finished; }
        }
        /// <summary>
        /// total page number
        /// </summary>
        public int ImageCount { get; set; }
        /// <summary>
        /// saved page number
        /// </summary>
        public int FinishImageCount { get; set; }
        /// <summary>
        /// is OCR process or not
        /// </summary>
        public bool IsOCR { get; set; }
        /// <summary>
        /// is sending combined PDF or not
        /// </summary>
        public bool IsCombinedPDF { get; set; } 

        private int m_time;  // timeout time
        
        // report finished signal from ProgressbarCore thread
        private Inkjet.IO.Destination.ClientAdapter c; 
        /// <summary>
        /// m_Finished is set before ShutBar so that the closing handler lets the form close without
        /// asking the user.
        /// </summary>
        void c_MyCompleted(object sender, EventArgs e) 
        {
            FinishBar();
            m_Finished = true;
            ShutBar();
        }

        // a timer, to record time elapse
        private System.Timers.Timer timer; 
        /// <summary>
        /// Milliseconds counted in 500 ms timer ticks and compared with m_time in UpdateBar.
        /// </summary>
        private int peroid;
        private bool m_Finished;

        // prevent add multiple events
        private int m_MyCompletedNum; 
        private int m_TimerElapseNum;
        private int m_HelperTimeoutNum;
        private int m_HelperMemoryoutNum;
        /// <summary>
        /// Static, so every ProgressBar shares it; the helper's memory event sets it and only
        /// ResetOutOfMemorySignal clears it.
        /// </summary>
        public static bool OutOfMemorySignal;

        /// <summary>
        /// Raised in response to the user canceling the operation.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Called when the user cancels the operation.
        /// Raises the <see cref="Canceled"/> event.
        /// </summary>
        public void OnCanceled()
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            EventHandler handler = Canceled;
            RemoveEvent();
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void ShutBar()
        {
            // Invoke blocks the calling thread until the UI thread has run ShutBar.
            if (InvokeRequired)
            {       
                Invoke(new MethodInvoker(ShutBar));            
                return;
            }
            RemoveEvent();            
            this.Close();
        }
        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so UpdateBar moves itself onto the UI
            // thread.
            peroid += 500;            
            UpdateBar();
        }
        private void FinishBar()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(FinishBar));
                return;
            }
            RemoveEvent();
            
            // Repaints, then pauses the UI thread for half a second so the last bar state stays
            // visible before ShutBar closes the form.
            pb_bar.Update();
            Thread.Sleep(500);
        }
        private void UpdateBar()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateBar));
                return;
            }
            // A worker exception ends the bar as finished, so the close skips the cancel prompt.
            if (SaveToFileAction.ThreadException != null)
            {
                RemoveEvent();
                m_Finished = true;
                ShutBar();
            }
            
            // compute progress
            int progress = 0;
            if (IsOCR)
            {
                if (IsCombinedPDF) // It's OCR and combined PDF, progress from global static variable
                {
                    if (SaveToFileAction.ChannelName != null && SaveToFileAction.RemoteObjectName != null)
                    {
                        try
                        {
                            // Builds a remoting proxy to the helper object from the channel and
                            // object names published by SaveToFileAction.
                            AiOHelper ipc = (AiOHelper)Activator.GetObject(typeof(IAiOHelper), "ipc://" + SaveToFileAction.ChannelName + "/" + SaveToFileAction.RemoteObjectName);

                            if (ipc != null)
                            {
			                    // The helper's value is scaled against ImageCount: 2 with an
			                    // ImageCount of 8 gives 2*100/8 = 25.
			                    progress = ipc.GetOCRProgress() * 100 / ImageCount;

                                //hook helper timeout event
                                if (m_HelperTimeoutNum == 0)
                                {
                                    ipc.HelperTimeoutEvent += new EventHandler(aioHelper_HelperTimeoutEvent);
                                    m_HelperTimeoutNum++;
                                }
                            }


                            try
                            {
                                // The memory event comes from a separate service endpoint and is
                                // subscribed once; a failure here is logged, and the progress
                                // already read is kept.
                                if (m_HelperMemoryoutNum == 0)
                                {
                                    Type adapterType = typeof(IPCAdapter);
                                    string url = string.Format("ipc://{0}/{1}", "VelnetoService" + "_BB0F5758B5E6", adapterType.Name);
                                    IPCAdapter adapter = Activator.GetObject(adapterType, url) as IPCAdapter;
                                    adapter.HelperMemoryoutEvent += new EventHandler(aioHelper_HelperMemoryoutEvent);
                                    m_HelperMemoryoutNum++;
                                }
                            }
                            catch (Exception exceeption)
                            {
                                LoggerManager.Write(exceeption, LogCategory.BB, typeof(ProgressBar));
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write("SaveToFile UpdateBar Exception=" + ex.ToString(), LogCategory.BB, LogCategory.Error, typeof(ProgressBar));
                        }
                    }
                }
                else // it's OCR, but separated file
                {
                    // Integer division: 3 of 4 pages gives 300/4 = 75, and an ImageCount of 0
                    // leaves progress at 0.
                    if (ImageCount != 0)
                        progress = FinishImageCount * 100 / ImageCount;
                }
            }
            else // it's non-OCR file
            {
                if (ImageCount != 0)
                    progress = FinishImageCount * 100 / ImageCount;                
            }

            // A zero result is never written, so the bar keeps its last value until a nonzero one
            // arrives.
            if (peroid < m_time && progress != 0)
            {
                pb_bar.Value = progress;                
                pb_bar.Update();
            }
           
            // is saving time is time
            if (peroid >= m_time)
            {
                RemoveEvent();
                m_Finished = true;                
                Close();
            }
        }

        public void aioHelper_HelperMemoryoutEvent(object sender, EventArgs e)
        {
            OutOfMemorySignal = true;
        }

        public static void ResetOutOfMemorySignal()
        {
            OutOfMemorySignal = false;
        }

        public void aioHelper_HelperTimeoutEvent(object sender, EventArgs e)
        {
            LoggerManager.Write("HelperTimeoutEvent", LogCategory.BB, LogCategory.Warning, typeof(ProgressBar));
            // Records the timeout on SaveToFileAction before closing; BeginInvoke queues the close
            // without blocking the thread that raised the event.
            SaveToFileAction.RemoteTimeout = true;
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Close));
            else
                Close();            
        }

        private void bt_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        public void RemoveEvent()
        {
            // Each pass removes one recorded subscription; a new delegate instance removes the old
            // one because delegates compare equal by target and method.
            while (m_MyCompletedNum > 0)
            {
                c.MyCompleted -= new EventHandler(c_MyCompleted);
                m_MyCompletedNum--;
            }
            while (m_TimerElapseNum > 0)
            {
                timer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
                m_TimerElapseNum--;
            }
        }

        private void ProgressBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A finished save closes straight away; otherwise CancelForm asks the user, and this
            // handler waits on ev until CancelForm's closing handler sets it.
            if (m_Finished == false)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                CancelForm c = new CancelForm(ev);
                Window.ShowDialog(c);
                ev.WaitOne();
                ev.Close();

                // OK in CancelForm means cancel: the handlers are detached, Canceled is raised and
                // this close goes ahead.
                if (c.IsCancel == true)
                {
                    RemoveEvent();
                    OnCanceled();
                }
                else 
                {
                    // Checked again because the save may have finished while the prompt was open;
                    // if it has not, the close is refused and the bar stays open.
                    if (m_Finished == false)
                        e.Cancel = true;
                }
            }
        }
    }

    [DesignerCategory("Form")]
    public partial class CancelForm : BlackFadeForm
    {
        /// <summary>
        /// Supplied by the caller and set whenever this form closes, by any route, which releases
        /// the waiting ProgressBar.
        /// </summary>
        private ManualResetEvent m_ManualEvent;
        public bool IsCancel { get; set; }

        public CancelForm(ManualResetEvent _manualEvent)
        {
            InitializeComponent();
            Icon = Properties.Resources.AiO;
            m_ManualEvent = _manualEvent;
        }

        /// <summary>
        /// The OK button confirms that the save is cancelled; the Cancel button below sets IsCancel
        /// to false, so the save goes on.
        /// </summary>
        private void bt_ok_Click(object sender, EventArgs e)
        {
            IsCancel = true;
            Close();
        }

        private void bt_cancel_Click(object sender, EventArgs e)
        {
            IsCancel = false;
            Close();
        }

        private void CancelForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_ManualEvent.Set();
        }
    }
}
