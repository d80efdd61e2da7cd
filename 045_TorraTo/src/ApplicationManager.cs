/*
 * Keeps one process-wide service provider in a static field, read and replaced through
 * ServiceProvider.
 */
using System;

namespace TorraTo
{
    public class ApplicationManager
    {
        private static IServiceProvider m_ServiceProvider;
        public static IServiceProvider ServiceProvider
        {
            get { return m_ServiceProvider; }
            set { m_ServiceProvider = value; }
        }
    }
}
