using System.Collections.Generic;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Application lifetime operations used at startup and shutdown.
    /// </summary>
    public interface IApplication
    {
        #region Public methods

        /// <summary>
        /// Determines whether the application is the first instance.
        /// </summary>
        /// <returns>Application is the first instance or not.</returns>
        bool IsFirstInstance();

        /// <summary>
        /// Sets up the service invoker.
        /// </summary>
        void StartAutomation();

        /// <summary>
        /// Shuts down.
        /// </summary>
        void ShutDown();

        #endregion

        #region Public properties

        /// <summary>
        /// Gets application shutdown tasks.
        /// </summary>
        List<ITask> ApplicationShutdownTasks
        {
            // Tasks run when the application shuts down.
            get;
            set;
        }

        #endregion
    }
}
