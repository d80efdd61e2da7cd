/*
 * Holds one process-wide IServiceProvider in a static field that any code may read or replace. It
 * is null until a caller assigns it.
 */
using System;


namespace Inkjet.NavigatorBar.Winform
{
    public class ApplicationManager
    {
        #region public static properties

        /// <summary>
        /// Gets or sets an implementation of IServiceProvider
        /// </summary>
        public static IServiceProvider ServiceProvider
        {
            get
            {
                return m_ServiceProvider;
            }
            set
            {
                m_ServiceProvider = value;
            }
        }

        #endregion

        #region private static fields

        private static IServiceProvider m_ServiceProvider;
        #endregion
    }
}
