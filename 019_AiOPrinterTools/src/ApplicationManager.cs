namespace AiOPrinterTools
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Application entrance for Home Center.
    /// </summary>
    public class ApplicationManager
    {
        /// <summary>
        /// This is static and shared by all instances. It must be set before any code that resolves
        /// services through it.
        /// </summary>
        private static IServiceProvider m_ServiceProvider;
        private IApplicationEngine m_ApplicationEngine;

        /// <summary>
        /// Gets or sets the Service Provider which is used to find our services.
        /// </summary>
        /// <value>The service provider.</value>
        public static IServiceProvider ServiceProvider
        {
            get { return m_ServiceProvider; }
            set { m_ServiceProvider = value; }
        }

        /// <summary>
        /// Gets or sets the application engine.
        /// </summary>
        /// <value>The application engine.</value>
        public IApplicationEngine ApplicationEngine
        {
            get { return m_ApplicationEngine; }
            set { m_ApplicationEngine = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationManager"/> class.
        /// </summary>
        /// <param name="appEngine">The app engine.</param>
        public ApplicationManager(IApplicationEngine appEngine)
        {
            m_ApplicationEngine = appEngine;
        }

        /// <summary>
        /// Runs the app.
        /// </summary>
        /// <param name="args">The application args.</param>
        public void RunApplication(string[] args)
        {
            // The engine steps must run in this order: args, container create, container init,
            // load, then shell create, notify and run. Each step depends on the previous one.
            m_ApplicationEngine.Args = args;
            m_ApplicationEngine.CreateContainer();
            m_ApplicationEngine.InitializeContainer();
            m_ApplicationEngine.Load();
            object shell = m_ApplicationEngine.CreateShell();
            m_ApplicationEngine.OnShellCreated(shell);
            // Usually blocks until the shell exits. Any exception from an earlier step ends
            // startup.
            m_ApplicationEngine.RunWithShell(shell);
        }
    }
}
