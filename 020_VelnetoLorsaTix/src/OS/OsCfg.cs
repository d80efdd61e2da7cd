/*
 * Reads startup settings from an XML-like string and from environment variables by plain substring
 * search on tag pairs, then works out where logs and shared files live and starts logging.
 * OsServicesStart must run first: it fills the static fields that IsDebug, IsWindows and the
 * directory getters only read back, and until then those return their initial values. Applications
 * and drivers build their log folder from a fixed root plus the unique name. Utilities, app
 * utilities and DLLs take log path, log model and logging level from an environment variable
 * instead, and derive the root by walking up from the log path.
 */
using System;
using System.Security.Permissions;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS
{
    public class OsCfg
    {
        /// <summary>
        /// The steps must keep this order: OS detection feeds the root choice, the entity type
        /// picks the branch, and the log file name is set before Log.Setup.
        /// </summary>
        public static void OsServicesStart(string a_szXml)
        {
            string e;

            if (Environment.OSVersion.ToString().Contains("Microsoft Windows"))
            {
                ms_blIsWindows = true;
            }
            else
            {
                ms_blIsWindows = false;
            }

            // unique name
            try
            {
                // Tags are found by IndexOf, not parsed: for "<uniquename>abc</uniquename>" the
                // first Remove drops everything through the opening tag and the second drops the
                // closing tag onward, leaving "abc". When the closing tag is absent, IndexOf gives
                // -1, Remove throws and the name becomes "unknown".
                ms_szUniqueName = a_szXml.Remove(0, a_szXml.IndexOf("<uniquename>") + "<uniquename>".Length);
                ms_szUniqueName = ms_szUniqueName.Remove(ms_szUniqueName.IndexOf("</uniquename>"));
            }
            catch
            {
                ms_szUniqueName = "unknown";
            }

            // entity type
            try
            {
                e = a_szXml.Remove(0, a_szXml.IndexOf("<entity>") + "<entity>".Length);
                e = e.Remove(e.IndexOf("</entity>"));

                // A value not listed here leaves the entity as it was, which is Undefined on a
                // first call. An Undefined entity matches no case in the branch below, so the log
                // path and root stay empty strings.
                switch (e)
                {
                    case "application":
                        ms_oscfgentity = OsCfgEntity.Application;
                        break;

                    case "driver":
                        ms_oscfgentity = OsCfgEntity.Driver;
                        break;

                    case "utility":
                        ms_oscfgentity = OsCfgEntity.Utility;
                        break;

                    case "apputility":
                        ms_oscfgentity = OsCfgEntity.AppUtility;
                        break;
                        
                    case "dll":
                        ms_oscfgentity = OsCfgEntity.Dll;
                        break;
                        
                    default:
                        break;
                }
            }
            catch
            {
                ms_oscfgentity = OsCfgEntity.Undefined;
            }         


            // if logging is enabled at level 2 or 3, turn on debug
            try
            {
                e = a_szXml.Remove(0, a_szXml.IndexOf("<logEnabled>") + "<logEnabled>".Length);
                e = e.Remove(e.IndexOf("</logEnabled>"));

                // Debug is on only when logEnabled is exactly "1" and loglevel is "2" or "3". Any
                // other text, including surrounding spaces, turns it off.
                if (e == "1")
                {
                    e = a_szXml.Remove(0, a_szXml.IndexOf("<loglevel>") + "<logLevel>".Length);
                    e = e.Remove(e.IndexOf("</loglevel>"));
                    if ((e == "2") || (e == "3"))
                    {
                        ms_blIsDebug = true;
                    }
                    else
                    {
                        ms_blIsDebug = false;
                    }
                    
                }
                else
                {      
                    ms_blIsDebug = false;
                }
            }
            catch
            {
                ms_blIsDebug = false;
            }

            // The Unicode variable wins; the plain one is read only when the first is unset.
            string szOsServicesArgumentsUnicode = Environment.GetEnvironmentVariable("KDS_OSSERVICESARGUMENTSUNICODE");
            if (szOsServicesArgumentsUnicode == null)
            {
                szOsServicesArgumentsUnicode = Environment.GetEnvironmentVariable("KDS_OSSERVICESARGUMENTS");
            }
            
            // Applications and drivers may run without these arguments, while the three other
            // entity kinds fail here with ArgumentException. An Undefined entity passes through
            // with neither outcome.
            if ((szOsServicesArgumentsUnicode == null) &&
                ((ms_oscfgentity == OsCfgEntity.Application) || (ms_oscfgentity == OsCfgEntity.Driver)))
            {
                // we are fine...
            }
            else
            {
                if ((szOsServicesArgumentsUnicode == null) &&
                ((ms_oscfgentity == OsCfgEntity.Utility) || (ms_oscfgentity == OsCfgEntity.AppUtility) || (ms_oscfgentity == OsCfgEntity.Dll)))
                {
                    throw new System.ArgumentException("Programmer needs to be yelled at, we're missing our KDS_OSSERVICESARGUMENTS data...");
                }
            }

            switch (ms_oscfgentity)
            {
                case OsCfgEntity.Application:
                case OsCfgEntity.Driver:
                    // Depends on ms_blIsWindows having been set at the top of this method.
                    if(IsWindows())
                    {
                        ms_szRootDirectory = OsFile.PathAppend(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "kds_velneto");
                    }
                    else
                    {
                        ms_szRootDirectory = OsFile.PathSet("/var/velneto");
                    }
                    
                    // Each start gets its own log folder named by the UTC time down to
                    // milliseconds, giving root/name/name/log.<timestamp>.
                    ms_szLogPath = OsFile.PathSet(ms_szRootDirectory + "/" + ms_szUniqueName + "/" + ms_szUniqueName + "/log." + System.DateTime.UtcNow.ToString("yyyyMMddhhmmssfff"));
                    ms_szLogModel = ms_szUniqueName;

                    break;

                case OsCfgEntity.Utility:
                case OsCfgEntity.AppUtility:
                case OsCfgEntity.Dll:

                    // log path and unique name
                    try
                    {
                        // A missing or unterminated logpath tag is fatal for these entities,
                        // unlike the unique name, which falls back to "unknown".
                        ms_szLogPath = szOsServicesArgumentsUnicode.Remove(0, szOsServicesArgumentsUnicode.IndexOf("<logpath>") + "<logpath>".Length);
                        ms_szLogPath = ms_szLogPath.Remove(ms_szLogPath.IndexOf("</logpath>"));
                    }
                    catch
                    {
                        throw new System.ArgumentException("Programmer is in trouble, we have no logpath...");
                    }

                    ms_szLogPath = OsFile.PathSet(ms_szLogPath);
                    ms_szLogPath = OsFile.PathAppend(ms_szLogPath, ms_szUniqueName);

                    try
                    {
                        Directory.CreateDirectory(ms_szLogPath);
                    }
                    catch
                    {
                        // don't care...
                    }
        
                    // log model
                    try
                    {
                        ms_szLogModel = szOsServicesArgumentsUnicode.Remove(0, szOsServicesArgumentsUnicode.IndexOf("<logmodel>") + "<logmodel>".Length);
                        ms_szLogModel = ms_szLogModel.Remove(ms_szLogModel.IndexOf("</logmodel>"));
                    }
                    catch
                    {
                        ms_szLogModel = "unknown";
                    }

                    // if logging is enabled at level 2 or 3, turn on debug
                    try
                    {
                        // Overrides the debug flag taken from the XML; when parsing throws, the
                        // empty catch keeps that earlier value.
                        e = szOsServicesArgumentsUnicode.Remove(0, szOsServicesArgumentsUnicode.IndexOf("<logEnabled>") + "<logEnabled>".Length);
                        e = e.Remove(e.IndexOf("</logEnabled>"));

                        if (e == "1")
                        {
                            e = szOsServicesArgumentsUnicode.Remove(0, szOsServicesArgumentsUnicode.IndexOf("<loglevel>") + "<logLevel>".Length);
                            e = e.Remove(e.IndexOf("</loglevel>"));
                            if ((e == "2") || (e == "3"))
                            {
                                ms_blIsDebug = true;
                            }
                            else
                            {
                                ms_blIsDebug = false;
                            }
                        }
                        else
                        {
                            ms_blIsDebug = false;
                        }
                    }
                    catch
                    {

                    }

                    // the root directory is four levels above the log path
                    ms_szRootDirectory = OsFile.PathBase(ms_szLogPath);
                    // Each PathBase drops the last segment, or returns the path unchanged when it
                    // has no separator. For example, /r/a/a/log.t/u becomes /r, which matches the
                    // layout the application branch builds.
                    ms_szRootDirectory = OsFile.PathBase(ms_szRootDirectory);
                    ms_szRootDirectory = OsFile.PathBase(ms_szRootDirectory);
                    ms_szRootDirectory = OsFile.PathBase(ms_szRootDirectory);
                    
                    break;

                default:
                    break;
            }

            // create our directory, if necessary
            try
            {
                // For applications and drivers this is the first creation of the log folder, while
                // for the other kinds it repeats the earlier call. CreateDirectory succeeds when
                // the folder already exists, and any failure is ignored.
                Directory.CreateDirectory(ms_szLogPath);
            }
            catch
            {
                // don't care...
            }

            // The common folder sits directly under the root rather than under the unique name.
            ms_szRootCommonDirectory = OsFile.PathAppend(ms_szRootDirectory, "common");
            try
            {
                Directory.CreateDirectory(ms_szRootCommonDirectory);
            }
            catch
            {
                // don't care...
            }

            // get current logname
            ms_szLogFile = OsFile.PathAppend(ms_szLogPath, ms_szUniqueName + ".log");

            // delete our current logfile
            try
            {
                // Removes a log file left at this fixed name so that Log.Setup starts without one;
                // File.Delete does nothing if the file is absent.
                File.Delete(ms_szLogFile);
            }
            catch
            {
                // don't care...
            }

            // setup the LOG subsystem
            Log.Setup(ms_szLogFile, false, null, ms_blIsDebug, ms_blIsDebug);


            if (ms_blIsWindows)
            {
                ms_szDesktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
            else
            {
                // Off Windows the desktop is taken as HOME/Desktop, whether or not that folder
                // exists.
                ms_szDesktopDirectory = Environment.GetEnvironmentVariable("HOME");
                ms_szDesktopDirectory = OsFile.PathAppend(ms_szDesktopDirectory, "Desktop");
            }
            
            Log.WriteDebugMessage("OsServicesStart completed...");
        }

        public static void OsServicesStop()
        {
            return;
        }

        /// <summary>
        /// Returns the flag worked out by OsServicesStart from the logging settings; it is false
        /// before that call.
        /// </summary>
        public static bool IsDebug()
        {
            return ms_blIsDebug;
        }

        public static string GetRootCommonDirectory()
        {
            return ms_szRootCommonDirectory;
        }

        
        public static string GetDesktopDirectory()
        {
            return ms_szDesktopDirectory;
        }

        /// <summary>
        /// Returns the folder, not the log file; it is empty when the entity is Undefined.
        /// </summary>
        public static string GetLogDirectory()
        {
            return (ms_szLogPath);
        }

        public static bool IsWindows()
        {
            return ms_blIsWindows;
        }

        /// <summary>
        /// Stays true until OsServicesStart runs, so IsWindows answers true before then.
        /// </summary>
        private static bool ms_blIsWindows = true;
        
        private static string ms_szUniqueName = "";
        private static string ms_szLogPath = "";
        private static string ms_szLogModel = "";
        private static string ms_szLogFile = "";
        /// <summary>
        /// Set from the entity tag; it decides whether log settings come from the fixed root or
        /// from the environment arguments.
        /// </summary>
        static private OsCfgEntity ms_oscfgentity = OsCfgEntity.Undefined;

        private static bool ms_blIsDebug = false;
        private static string ms_szRootDirectory = "";
        private static string ms_szRootCommonDirectory = "";
        private static string ms_szDesktopDirectory = "";
        
        /// <summary>
        /// Undefined is the default and the fallback when the entity tag cannot be read.
        /// </summary>
        private enum OsCfgEntity
        {
            Undefined = 0,
            Application,
            Driver,
            Utility,
            AppUtility,
            Dll,
            Last
        }
    }
}
