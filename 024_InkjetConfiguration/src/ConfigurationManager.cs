/*
 * Redirects section lookups to another executable's configuration file once ExePath is set, and
 * otherwise falls back to the running application's own configuration.
 */
namespace Inkjet.Configuration
{
    using System;
    using System.Diagnostics;
    using System.Configuration;

    public static class ConfigurationManager
    {
        public static string ExePath
        {
            get
            {
                return m_ExePath;
            }
            // A non-empty path is stored before opening, so if OpenExeConfiguration throws,
            // ExePath reports the new path while any previously opened configuration stays in use.
            // A null or empty path clears the opened configuration but leaves ExePath unchanged.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        m_ExePath = value;
                        m_Configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ExePath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                else
                {
                    m_Configuration = null;
                }
            }
        }

        /// <summary>
        /// Reads from the opened file when one is set; otherwise it reads the current application's
        /// configuration.
        /// </summary>
        public static Object GetSection(string sectionName)
        {
            if (m_Configuration == null)
            {
                return System.Configuration.ConfigurationManager.GetSection(sectionName);
            }
            else
            {
                return m_Configuration.GetSection(sectionName);
            }
        }

        private static string m_ExePath;
        private static System.Configuration.Configuration m_Configuration = null;
    }
}
