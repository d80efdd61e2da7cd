/*
 * Runs a caller-supplied DoWork handler on a newly created STA background thread. When DoWork
 * finishes it raises RunWorkerCompleted from that same thread, using Control.Invoke for any
 * handler whose target is a Control. The calling thread and the worker share the argument, the
 * cancellation flag, the live DoWorkEventArgs and the thread object. WorkerSupportsCancellation
 * and WorkerReportsProgress gate cancellation and progress, so they should be set before
 * RunWorkerAsync. ProgressChanged is raised on whichever thread calls ReportProgress, with no
 * marshalling.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
    /// <summary>
    /// BackgroundWorker that runs its work on an STA background thread.
    /// </summary>
    [ToolboxItem(true)]
    public class BackgroundWorker : Component
    {
        /// <summary>
        /// DoWork event
        /// </summary>
        public event DoWorkEventHandler DoWork;

        /// <summary>
        /// ProgressChanged event
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;


        /// <summary>
        /// RunWorkerCompleted event.
        /// </summary>
        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        /// <summary>
        /// m_WorkerThread specifies the Thread
        /// </summary>
        private Thread m_WorkerThread;

        /// <summary>
        /// user state
        /// </summary>
        private object m_Argument;

        /// <summary>
        /// WorkerSupportsCancellation
        /// </summary>
        private bool m_WorkerSupportsCancellation;


        /// <summary>
        /// WorkerReportsProgress
        /// </summary>
        private bool m_WorkerReportsProgress;


        /// <summary>
        /// Cancelled
        /// </summary>
        private bool m_Cancelled;


        /// <summary>
        /// DoWorkEventArgs
        /// </summary>
        private DoWorkEventArgs m_DoWorkEventArgs;


        /// <summary>
        /// Cancel
        /// </summary>
        public void CancelAsync()
        {
            // When cancellation is not enabled the request is dropped entirely, so
            // CancellationPending stays false and DoWork is never told to stop.
            if (!m_WorkerSupportsCancellation)
            {
                return;
            }
            m_Cancelled = true;
            // The args object exists only while the worker runs: it is created at the start of
            // Thread and cleared after the completed handlers return. Before a run, only the flag
            // is set, and RunWorkerAsync resets that flag, so an early cancel is lost.
            if (m_DoWorkEventArgs != null)
            {
                m_DoWorkEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// CancelSync
        /// </summary>
        public void CancelSync()
        {
            if (!m_WorkerSupportsCancellation)
            {
                return;
            }
            m_Cancelled = true;
            if (m_DoWorkEventArgs != null)
            {
                m_DoWorkEventArgs.Cancel = true;
            }
            if (m_WorkerThread != null)
            {
                // Waits up to about five seconds for the worker to exit. DoEvents keeps the
                // calling thread pumping messages; without it, a UI caller would block a worker
                // that is waiting inside Control.Invoke to deliver RunWorkerCompleted.
                HiPerfTimer timer = new HiPerfTimer();
                timer.Start();
                while (m_WorkerThread.IsAlive)
                {
                    Application.DoEvents();
                    // Peek returns the seconds elapsed since Start, as a fraction, so the limit is
                    // five seconds of wall time.
                    if (timer.Peek() > 5.0)
                    {
                        timer.Stop();

                        //If the thread is still alive, kill the thread.
                        try
                        {
                            if (m_WorkerThread.IsAlive)
                            {
                                // Abort runs only after the time limit. Any exception it throws is
                                // logged, and the loop ends either way.
                                m_WorkerThread.Abort();
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex, 2, this);
                        }
                        // The method returns without confirming the thread has ended, so IsBusy
                        // may still be true right after this call.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts asynchronous running of the BackgroundWorker. 
        /// </summary>
        public void RunWorkerAsync()
        {
            RunWorkerAsync(null);
        }


        /// <summary>
        /// Runss the asynchronous.
        /// </summary>
        /// <param name="argument">The argument.</param>
        public void RunWorkerAsync(object argument)
        {
            // Rejects a second start while the previous thread is alive, because both runs would
            // share the same fields.
            if (IsBusy)
            {
                throw new InvalidOperationException("The worker is busy.");
            }
            m_Argument = argument;
            // Clears any cancellation left over from the previous run, so CancellationPending
            // starts false.
            m_Cancelled = false;
            m_WorkerThread = new Thread(new ThreadStart(Thread));

            // A background thread does not keep the process alive if the application exits during
            // the work.
            m_WorkerThread.IsBackground = true;
            // The apartment state must be set before Start; Thread.SetApartmentState throws once
            // the thread is running.
            m_WorkerThread.SetApartmentState(ApartmentState.STA);

            m_WorkerThread.Start();
        }

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="percentProgress">The percent progress.</param>
        public void ReportProgress(int percentProgress)
        {
            ReportProgress(percentProgress, null);
        }


        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="percentProgress">The percent progress.</param>
        /// <param name="userState">State of the user.</param>
        public void ReportProgress(int percentProgress, object userState)
        {
            // Progress reports are dropped silently when reporting is disabled or nobody has
            // subscribed.
            if (!m_WorkerReportsProgress)
            {
                return;
            }
            if (ProgressChanged == null)
            {
                return;
            }
            m_Argument = userState;
            // The handlers run synchronously on the reporting thread (normally the worker), unlike
            // RunWorkerCompleted, which is marshalled to Control targets.
            ProgressChanged(this, new ProgressChangedEventArgs(percentProgress, userState));
        }

        /// <summary>
        /// This method will be executed when you call RunWorkerAsync.
        /// </summary>
        [STAThread]
        private void Thread()
        {
            Exception error = null;

            // The argument is read here, on the worker thread. The args are kept in a field so
            // CancelAsync can set their Cancel property from another thread.
            m_DoWorkEventArgs = new DoWorkEventArgs(m_Argument);

            try
            {
                if (DoWork != null)
                {
                    // An exception thrown by DoWork is not rethrown. It is logged and handed to
                    // RunWorkerCompleted as Error.
                    DoWork(this, m_DoWorkEventArgs);
                }
            }
            catch (Exception e)
            {
                error = e;
                LoggerManager.Default.WriteException(e, -1, null);
            }
            finally
            {
                try
                {
                    if (RunWorkerCompleted != null)
                    {
                        // Cancelled comes from the m_Cancelled flag, not from the args' Cancel
                        // property. When Error is set, reading Result on these args throws in the
                        // receiver.
                        RunWorkerCompletedEventArgs e =
                            new RunWorkerCompletedEventArgs(
                                m_DoWorkEventArgs.Result,
                                error,
                                m_Cancelled);

                        //Notify the event receiver.
                        foreach (Delegate d in RunWorkerCompleted.GetInvocationList())
                        {
                            RunWorkerCompletedEventHandler del = (RunWorkerCompletedEventHandler)d;
                            // Each handler is checked on its own. A Control target that needs
                            // marshalling gets a blocking Invoke, while every other handler runs
                            // directly on the worker thread.
                            if (del.Target is Control)
                            {
                                Control c = (Control)del.Target;
                                if (c.InvokeRequired)
                                {
                                    c.Invoke(del, new object[] { this, e });
                                }
                                else
                                {
                                    del(this, e);
                                }
                            }
                            else
                            {
                                del(this, e);
                            }
                        }
                    }
                    // This line is reached only if every handler returns normally. If a handler
                    // throws, the field keeps the finished args until the next run replaces it.
                    m_DoWorkEventArgs = null;
                }
                catch (Exception ex)
                {
                    // It must be here to prevent this background thread crashed AcquisitionService process.
                    LoggerManager.Default.WriteException(ex, -1, null);
                }
            }
        }

        /// <summary>
        /// WorkerSupportsCancellation
        /// </summary>
        public bool WorkerSupportsCancellation
        {
            get
            {
                return m_WorkerSupportsCancellation;
            }
            set
            {
                m_WorkerSupportsCancellation = value;
            }
        }


        /// <summary>
        /// WorkerCanceled
        /// </summary>
        public bool CancellationPending
        {
            get
            {
                // DoWork handlers poll this flag to notice CancelAsync or CancelSync. It is
                // cleared only by the next RunWorkerAsync.
                return m_Cancelled;
            }
        }

        /// <summary>
        /// IsBusy
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // The completed handlers run on the worker thread, so this still reads true inside
                // them, and calling RunWorkerAsync from a handler throws.
                return (m_WorkerThread != null && m_WorkerThread.IsAlive);
            }
        }

        /// <summary>
        /// WorkerReportsProgress
        /// </summary>
        public bool WorkerReportsProgress
        {
            get
            {
                return m_WorkerReportsProgress;
            }
            set
            {
                m_WorkerReportsProgress = value;
            }
        }

    }
}
