/*
 * Detects whether one application is installed by reading its InstallDir and Exe values from a
 * fixed HKLM registry key, joining them into an executable path and checking that the file exists.
 * The three detection overloads repeat the same lookup and differ only in what they hand back
 * through out parameters; only the two-parameter overload also reads ProductVersion.
 * EasyShareVersionValid compares the first character of a version string with a required major
 * digit, and EasyShareValid chains the two-parameter overload with that check. In the detection
 * overloads, registry and file exceptions are logged and turn into a false result instead of
 * propagating.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.EasyShare
{
    public class Installed
    {
        /// <summary>
        /// Valid EasyShare software versions should have 6 as the major version
        /// </summary>
        private const string ESSValidMajorVersion = "6";

        /// <summary>
        /// Determine whether EasyShare is installed, returning its executable path and product version
        /// </summary>
        public static bool EasyShare( out string exePath, out string productVersion)
        {
            bool success = false;
            exePath = null;
			productVersion = null;

            try
            {
                // Registry.GetValue returns null when the key is absent and the "" default when
                // only the value is absent; either way the length check below fails, and a
                // non-string value makes the cast throw into the catch.
                string installDir = (string)Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
                    "InstallDir",
                    "" );
				string exe = (string)Registry.GetValue(
					    @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
					    "Exe",
					    "" );
				
                // Length > 1 rejects both empty and single-character values, so an InstallDir of
                // "C" counts as not installed.
                if ( installDir != null && installDir.Length > 1 &&
                     exe != null && exe.Length > 1 )
                {
					// Read only after both path values pass, so productVersion stays null on early
					// failure; if only this value is missing, it becomes "" rather than null.
					productVersion = (string)Registry.GetValue(
						@"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
						"ProductVersion",
						"" );
                    // Example: InstallDir "C:\Apps" with Exe "run.exe" gives "C:\Apps\run.exe".
                    exePath = installDir + "\\" + exe;
                    if ( File.Exists(exePath) )
                    {
                        // exePath is already assigned even when the file is missing, so callers
                        // must go by the return value, not by exePath being non-null.
                        success = true;
                    };
                }
            }
            catch ( Exception x )
            {
                // Logged as Error under every category with no source type, and success stays
                // false.
                LoggerManager.Default.WriteLog( string.Format( "\n{0}\n", x ), LogLevel.Error, LogCategory.All, null );
            }

            return success;
        }

        /// <summary>
        /// Determine whether EasyShare is installed, returning its install directory
        /// </summary>
        public static bool EasyShare( out string installDir )
        {
            bool success = false;
            installDir = null;

            try
            {
                // The out parameter takes the raw registry value, so on a false return it may
                // still hold a directory string or "".
                installDir = (string)Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
                    "InstallDir",
                    "" );
                string exe = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
                        "Exe",
                        "" );

                if ( installDir != null && installDir.Length > 1 &&
                    exe != null && exe.Length > 1 )
                {
                    string exePath = installDir + @"\" + exe;
                    if ( File.Exists( exePath ) )
                    {
                        success = true;
                    };
                }
            }
            catch ( Exception x )
            {
                LoggerManager.Default.WriteLog( string.Format( "\n{0}\n", x ), LogLevel.Error, LogCategory.All, null );
            }

            return success;
        }

        /// <summary>
        /// Determine whether EasyShare is installed
        /// </summary>
        public static bool EasyShare()
        {
            bool success = false;

            try 
            {
                string installDir = (string)Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
                    "InstallDir",
                    "" );
                string exe = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Velneto\Velneto EasyShare software",
                        "Exe",
                        "" );
				
                if ( installDir != null && installDir.Length > 1 &&
                    exe != null && exe.Length > 1 )
                {
                    string exePath = installDir + "\\" + exe;
                    if ( File.Exists(exePath) )
                    {
                        success = true;
                    };
                }
            }
            catch ( Exception x )
            {
                LoggerManager.Default.WriteLog( string.Format( "\n{0}\n", x ), LogLevel.Error, LogCategory.All, null );
            }

            return success;
        }

        /// <summary>
        /// Determine whether EasyShare version is valid
        /// </summary>
        public static bool EasyShareVersionValid( string productVersion )
        {
            string msg;
            // productVersion must be non-null; an empty string is treated as not installed and
            // logged at Info level.
            if ( productVersion.Length == 0 )
            {
                msg = "EasyShare: Not installed, product version length was 0.";
                LoggerManager.Default.WriteLog( msg, LogLevel.Info, LogCategory.Install, typeof( Installed ) );
                return false;
            }
            
            // parse out the major version
            string majorVersion = productVersion.Substring( 0, 1 );
            // The test is "not below", so a first character such as "7" also passes, not only "6".
            if ( String.Compare( majorVersion, ESSValidMajorVersion ) < 0 )
            {
                msg = string.Format( "EasyShare: Version={0} Not Valid. Must be {1} or greater",
                    productVersion, ESSValidMajorVersion );
                LoggerManager.Default.WriteLog( msg, LogLevel.Warning, LogCategory.Install, typeof( Installed ) );
                return false;
            }
                
            return true;
        }

        public static bool EasyShareValid()
        {
            string path;
            string version;
            string msg;
            // The && short-circuit runs the version check only after detection succeeded, when
            // version holds the registry string (default "") rather than null.
            if ( EasyShare( out path, out version ) && EasyShareVersionValid( version ) )
            {
                msg = string.Format( " EasyShareValid(): EasyShareVersionValid = true.  path:{0}, version:{1}",
                    path, version );
                 // A successful validation is logged at Warning level under the Install category.
                 LoggerManager.Default.WriteLog( msg, LogLevel.Warning, LogCategory.Install, typeof( Installed ) );
				return true;
            }
            return false;
        }
    }
}
