using System;
using System.Threading;
using System.Windows.Forms;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Summary description for BackgroundWorker.
    /// This class allows you to run an operation on a separate, dedicated thread.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class BackgroundWorker : System.ComponentModel.Component, IProgressReporter
    {
        /// <summary>
        /// Occurs when the <see cref="RunWorkerAsync"/> is called.
        /// </summary>
        public event System.ComponentModel.DoWorkEventHandler DoWork;
        /// <summary>
        /// Occurs when the <see cref="ReportProgress"/> is called.
        /// </summary>
        public event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Occurs when the <see cref="RunWorkerAsync"/> has been completed, by either successfully, being cancelled, or by throwing an exception.
        /// </summary>
        public event System.ComponentModel.RunWorkerCompletedEventHandler RunWorkerCompleted;

        /// <summary>
        /// Cancels the thread executing <see cref="IProgressReporter"/> nicely.
        /// </summary>
        public void Cancel()
        {
            if (supportsCancellation == true)
            {
                // This only sets the flag. The DoWork handler must poll workEventArgs.Cancel, and
                // calling this before Run throws because the args are still null.
                workEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Cancels the thread executing <see cref="IProgressReporter"/> forcefully.
        /// </summary>
        public void Abort()
        {
            if (supportsCancellation == true)
            {
                // This aborts the thread outright, so the finally block in Thread still raises
                // RunWorkerCompleted with the abort exception as the error.
                workerThread.Abort();
            }
        }

        /// <summary>
        /// Reports the progress to the caller of this <see cref="IProgressReporter"/>.
        /// </summary>
        /// <param name="percentProgress">The current progress percent</param>
        public void ReportProgress(int percentProgress)
        {
            ReportProgress(percentProgress, null);
        }

        /// <summary>
        /// Reports the progress to the caller of this <see cref="IProgressReporter"/>.
        /// </summary>
        /// <param name="percentProgress">The current progress percent</param>
        /// <param name="userState">The custom parameter</param>
        public void ReportProgress(int percentProgress, object userState)
        {
            // Handlers that belong to a Control are marshalled to its UI thread. Other handlers
            // run on the worker thread.
            if (reportsProgress == true)
            {
                if (ProgressChanged != null)
                {
                    Delegate[] invocationList = ProgressChanged.GetInvocationList();
                    foreach (System.ComponentModel.ProgressChangedEventHandler handler in invocationList)
                    {
                        if (handler.Target is Control)
                        {
                            Control target = (Control)handler.Target;
                            if (target.InvokeRequired == true)
                            {
                                // Invoke blocks the worker until the UI thread has handled the
                                // event, so a UI thread that waits on the worker would deadlock.
                                target.Invoke(handler,
                                    new object[] { this, new System.ComponentModel.ProgressChangedEventArgs(percentProgress, userState) });
                            }
                            else
                            {  // no need for Invoke, make a direct call
                                handler(this, new System.ComponentModel.ProgressChangedEventArgs(percentProgress, userState));
                            }
                        }
                        else // not a Control, make a direct call
                        {
                            handler(this, new System.ComponentModel.ProgressChangedEventArgs(percentProgress, userState));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Start a new thread to process the action. 
        /// </summary>
        /// <remarks>This method returns immediately.</remarks>
        public void Run()
        {
            Run(null);
        }

        /// <summary>
        /// Start a new thread to process the action. 
        /// </summary>
        /// <param name="argument">The custom parameter</param>
        /// <remarks>This method returns immediately.</remarks>
        public void Run(object argument)
        {
            // Each run replaces the args and the thread. Calling Run while IsBusy is true makes
            // Cancel and Abort act on the new run only.
            workEventArgs = new System.ComponentModel.DoWorkEventArgs(argument);
            workEventArgs.Cancel = false;
            workerThread = new Thread(new ThreadStart(Thread));
            workerThread.Start();
        }

        // this is the method executed
        // in the new thread
        /// <summary>
        /// Thread method.
        /// </summary>
        [STAThread]
        private void Thread()
        {
            Exception workerException = null;
            try
            {
                if (DoWork != null)
                {
                    DoWork(this, workEventArgs);
                }
            }
            catch (Exception ex)
            {
                // A DoWork exception is captured and reported through RunWorkerCompleted instead
                // of ending the process.
                workerException = ex;
            }
            finally
            {
                // call the RunWorkerCompleted event
                if (RunWorkerCompleted != null)
                {
                    Delegate[] invocationList = RunWorkerCompleted.GetInvocationList();
                    foreach (System.ComponentModel.RunWorkerCompletedEventHandler handler in invocationList)
                    {
                        // A fresh args object is built for each handler, but all of them carry the
                        // same result, error and cancel flag.
                        System.ComponentModel.RunWorkerCompletedEventArgs runWorkerCompletedEventArgs =
                            new System.ComponentModel.RunWorkerCompletedEventArgs(
                            workEventArgs.Result, workerException, workEventArgs.Cancel);

                        if (handler.Target is Control)
                        {
                            Control target = (Control)handler.Target;
                            if (target.InvokeRequired == true)
                            {
                                target.Invoke(handler,
                                    new object[] { this, runWorkerCompletedEventArgs });
                            }
                            else
                            {
                                // no need for Invoke, make a direct call
                                handler(this, runWorkerCompletedEventArgs);
                            }
                        }
                        else
                        {
                            // not a Control, make a direct call
                            handler(this, runWorkerCompletedEventArgs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BackgroundWorker"/>
        /// can report progress updates.
        /// </summary>
        public bool SupportsProgress
        {
            get { return reportsProgress; }
            set { reportsProgress = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating that the <see cref="BackgroundWorker"/>
        /// supports asynchronously cancellation.
        /// </summary>
        public bool SupportsCancellation
        {
            get { return supportsCancellation; }
            set { supportsCancellation = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="BackgroundWorker"/> is still
        /// running asynchronous job.
        /// </summary>
        public bool IsBusy
        {
            get { return workerThread != null && workerThread.IsAlive; }
        }

        private System.Threading.Thread workerThread;
        
        private bool reportsProgress = true;
        private bool supportsCancellation = true;

        private System.ComponentModel.DoWorkEventArgs workEventArgs;
    }
}
