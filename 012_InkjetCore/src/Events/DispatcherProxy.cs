namespace Inkjet.Core.Events
{
    using System;
    using System.Windows.Forms;

    using Inkjet.Diagnostics.Logging;
    /// <summary>
    /// Process-wide proxy that passes calls to the thread owning the application's main form.
    /// Without a form, every call does nothing and CheckAccess reports true.
    /// </summary>
    public class DispatcherProxy
    {
        /// <summary>
        /// The main form.
        /// </summary>
        private Form m_MainForm;

        /// <summary>
        /// The single dispatcher instance.
        /// </summary>
        private static DispatcherProxy m_Dispatcher;

        /// <summary>
        /// Prevents a default instance of the <see cref="DispatcherProxy"/> class from being created.
        /// </summary>
        private DispatcherProxy()
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="DispatcherProxy"/> class from being created.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        private DispatcherProxy(Form mainForm)
        {
            this.m_MainForm = mainForm;
        }

        #region Static Methods

        /// <summary>
        /// Creates the dispatcher.
        /// </summary>
        /// <returns>Crreated dispatcher.</returns>
        public static DispatcherProxy CreateDispatcher()
        {
            // The form is looked up once, on the first call, from the process main window. If no
            // main window exists yet, the cached proxy holds no form for the rest of the process.
            // A form closed since (the home center's splash under Mono) is looked up again.
            if (m_Dispatcher == null || (m_Dispatcher.m_MainForm != null && m_Dispatcher.m_MainForm.IsDisposed))
            {
                IntPtr mainWindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                Form mainForm = Form.FromHandle(mainWindowHandle) as Form;
                // Mono reports no main window handle; the first open form is the main one there.
                // A form kept out of the taskbar is not one on Windows (the home center's splash,
                // closed while a browse begun by a command-line start still calls through this
                // proxy): a hidden form of its thread, its window made at once, takes the calls.
                if (mainForm == null && Application.OpenForms.Count > 0)
                {
                    mainForm = Application.OpenForms[0];
                    if (!mainForm.ShowInTaskbar && !mainForm.InvokeRequired)
                    {
                        mainForm = new Form();
                        IntPtr hiddenHandle = mainForm.Handle;
                    }
                }

                m_Dispatcher = new DispatcherProxy(mainForm);
            }

            return m_Dispatcher;
        }

        #endregion Static Methods

        #region Member Methods

        /// <summary>
        /// Determines whether this instance can access the user interface.
        /// </summary>
        /// <returns>If could access the user interface, return <c>true</c>, otherwise <c>false</c>.</returns>
        public bool CheckAccess()
        {
            // True when there is no form, or when called on the thread that owns the form.
            return !(this.m_MainForm != null && this.m_MainForm.InvokeRequired);
        }

        /// <summary>
        /// Executes the specified delegate on the thread that owns the form's underlying window handle.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters of the same number and type that are contained in the args parameter.</param>
        /// <param name="args">An array that typically contains the objects to pass as arguments to the method parameters.</param>
        public void BeginInvoke(Delegate method, params object[] args)
        {
            if (this.m_MainForm == null)
            {
                return;
            }

            // Queues the call and returns at once. Exceptions from the delegate are raised on the
            // UI thread, not here.
            this.m_MainForm.BeginInvoke(method, args);
        }

        /// <summary>
        /// Executes the specified delegate on the thread that owns the form's underlying window handle.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters of the same number and type that are contained in the args parameter.</param>
        /// <param name="args">An array that typically contains the objects to pass as arguments to the method parameters.</param>
        public void Invoke(Delegate method, params object[] args)
        {
            if (this.m_MainForm == null)
            {
                return;
            }

            // Blocks until the delegate has run on the UI thread; when called from that thread,
            // the delegate runs directly.
            this.m_MainForm.Invoke(method, args);
        }

        #endregion Member Methods
    }
}
