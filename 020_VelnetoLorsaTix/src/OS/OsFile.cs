using System;
using System.Security.Permissions;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;


namespace Velneto.LorsaTix.OS
{
    /// <summary>
    /// Path helpers that normalise every result to a single separator. This lets string comparisons
    /// and LastIndexOf on the separator behave the same on every OS.
    /// </summary>
    public class OsFile
    {
        // private normalize function that uses the separator character for the OS...
        static private string PathNormalize(string a_strPath)
        {
            // Uses the separator of the current OS. The public overload lets callers choose
            // another separator for paths meant for elsewhere.
            return PathNormalize(a_strPath, Path.DirectorySeparatorChar);
        }

        // for this guy to normalize paths as per client-side use...
        public static string PathNormalize(string a_strPath, char a_cSlash)
        {
            int i = 0;
            int n = 0;
            char[] pathChar = a_strPath.ToCharArray();

            // A leading pair of backslashes marks a UNC path. Both characters are kept as they
            // are, even when a_cSlash is '/', so the pair is not squeezed into one.
            if ((pathChar.Length > 1) && (pathChar[0] == '\\') && (pathChar[1] == '\\'))
            {
                // keep the leading double slash of a UNC path
                i = 2;
                n = 2;
            }

            while (i < a_strPath.Length)
            {
                // The array is rewritten in place. This works because the write index n never
                // passes the read index i.
                if ((pathChar[i] == '/') || (pathChar[i] == '\\'))
                {
                    // turn any slash into a system supported directory delimieter
                    // but ignore multiple delimiters and squish them into one...
                    pathChar[n] = a_cSlash;
                    // A run of mixed slashes becomes one separator. For example, "a//\\b" gives
                    // "a" + sep + "b". A trailing slash stays as a single separator.
                    n = n + 1;
                    while ((i < a_strPath.Length) && ((pathChar[i] == '/') || (pathChar[i] == '\\')))
                    {
                        i = i + 1;
                    }
                }
                else
                {
                    // just put anything else into our new normalized path
                    pathChar[n] = pathChar[i];
                    i = i + 1;
                    n = n + 1;
                }
            }
            return (new string(pathChar, 0, n));
        }

        // This function will normalize the path while doing the append, saves a lot on string traffic...
        public static string PathAppend(string a_strPath, string a_strAppend)
        {
            string l_strTemp;

            // A separator is always inserted and then squeezed by normalising. So "a/" + "b" and
            // "a" + "/b" both give "a" + sep + "b".
            l_strTemp = a_strPath + Path.DirectorySeparatorChar + a_strAppend;
            return (PathNormalize(l_strTemp));
        }

        public static string PathSet(string a_strPath)
        {
            return (PathNormalize(a_strPath));
        }

        public static string PathRemoveTrailingSlash(string a_strPath)
        {
            // first normalize...
            string l_strPath = PathNormalize(a_strPath);
            // Only one trailing separator can remain after normalising, so removing one character
            // is enough.
            if ((l_strPath.Length > 0) && (l_strPath[l_strPath.Length - 1] == Path.DirectorySeparatorChar))
            {
                return (l_strPath.Substring(0, l_strPath.Length - 1));
            }
            return l_strPath;
        }

        public static string PathSplit(string a_strPath)
        {
            string l_strPath = PathNormalize(a_strPath);
            string[] l_stemp = l_strPath.Split(Path.DirectorySeparatorChar);
            // Returns the last segment. A path ending in a separator gives an empty string, and a
            // path with no separator comes back whole.
            return l_stemp[l_stemp.Length - 1];
        }

        public static string PathBase(string a_strPath)
        {
            string l_strPath = PathNormalize(a_strPath);
            try
            {
                // With no separator, LastIndexOf gives -1 and Remove throws, so the catch returns
                // the normalised input unchanged. For example, "a/b/c" gives "a" + sep + "b".
                l_strPath = l_strPath.Remove(l_strPath.LastIndexOf(Path.DirectorySeparatorChar));
            }
            catch
            {
                l_strPath = PathNormalize(a_strPath);
            }
            return l_strPath;
        }

        public static string PathAppendExe(string a_strPath)
        {
            if (Environment.OSVersion.ToString().Contains("Microsoft Windows"))
            {
                // The check is case-sensitive, so "TOOL.EXE" becomes "TOOL.EXE.exe". On
                // non-Windows systems the name is always returned unchanged.
                if ((a_strPath.Length < 4) || (a_strPath.Substring(a_strPath.Length - 4) != ".exe"))
                {
                    return (a_strPath + ".exe");
                }
                else
                {
                    return (a_strPath);
                }
            }
            else
            {
                return (a_strPath);
            }
        }

        public static string PathAbsolute(string a_strFile)
        {
            return PathNormalize(Path.GetFullPath(a_strFile));
        }
    }
}
