namespace AiOPrinterTools
{
    using Inkjet.Core;
    using System;

    /// <summary>
    /// Application engine for run an Application.
    /// </summary>
    public interface IApplicationEngine : IDisposable
    {
        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        IAiOContainer Container { get; }

        /// <summary>
        /// Gets or sets the args.
        /// </summary>
        /// <value>The args.</value>
        string[] Args { get; set; }

        /// <summary>
        /// Run the application GUI shell.
        /// </summary>
        void Load();

        /// <summary>
        /// Creates the shell object.
        /// </summary>
        /// <returns>
        /// The new shell object.
        /// </returns>
        object CreateShell();

        /// <summary>
        /// Called when [shell created].
        /// </summary>
        /// <param name="shell">The shell object.</param>
        void OnShellCreated(object shell);

        /// <summary>
        /// Runs the shell.
        /// </summary>
        /// <param name="shell">The shell object.</param>
        void RunWithShell(object shell);

        /// <summary>
        /// Creates the container.
        /// </summary>
        void CreateContainer();

        /// <summary>
        /// Initializes the container.
        /// </summary>
        void InitializeContainer();
    }
}
