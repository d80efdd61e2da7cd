using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using ShellLib;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
    /// <summary>
    /// PathOperator
    /// </summary>
    public static class PathOperator
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)] string path,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath,
            int shortPathLength);

        /// <summary>
        /// The result is empty if the path does not exist or needs more than 256 characters,
        /// because the return value of GetShortPathName is not checked.
        /// </summary>
        public static string ToShortPathName(string longName)
        {
            StringBuilder shortNameBuffer = new StringBuilder(256);
            int bufferSize = shortNameBuffer.Capacity;
            GetShortPathName(longName, shortNameBuffer, bufferSize);
            return shortNameBuffer.ToString();
        }

        /// <summary>
        /// Gets the full path.
        /// 1. If the input special folder belongs to Personal, MyPictures, MyMusic,desktop, then return the localized full path.
        /// 2. If the input special folder not belongs to Personal, MyPictures, MyMusic,desktop, then just return the specialFolderName.
        /// </summary>
        /// <param name="specialFolderName">Name of the special folder.</param>
        /// <returns></returns>
        public static string GetFullPath(string specialFolderName)
        {
           
            //If it is MyMusic, desktop, MyDocuments, MyPictures, just use our magic path to return it.
            try
            {
                DirectoryInfo dirMyMusic = new DirectoryInfo(
                    System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.MyMusic));
                // Matching uses the exact name, so other paths ending in that name (for example
                // "D:\Backup\Music") are kept; order decides the result when names overlap.
                if (specialFolderName == dirMyMusic.Name
                    || specialFolderName == "|MyMusicFolder|")
                {
                    return System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.MyMusic);
                }
            }
            catch
            {
            }

            try
            {
                DirectoryInfo dirMyPictures = new DirectoryInfo(
                    System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.MyPictures));
                if (specialFolderName == dirMyPictures.Name
                    || specialFolderName == "|MyPicturesFolder|")
                {
                    return System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.MyPictures);
                }
            }
            catch
            {
            }

            try
            {
                DirectoryInfo dirMyDocuments = new DirectoryInfo(
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Personal));
                if (specialFolderName == dirMyDocuments.Name
                    || specialFolderName == "|MyDocumentsFolder|")
                {
                    return System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Personal);
                }
            }
            catch
            {
            }

            try
            {
                DirectoryInfo dirMyDesktop = new DirectoryInfo(
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Desktop));
                if (specialFolderName == dirMyDesktop.Name
                    || specialFolderName == "|DesktopFolder|")
                {
                    return System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Desktop);
                }
            }
            catch
            {
            }

            // Anything that does not match is returned unchanged, including null, because every
            // check is inside a try block that swallows the exception.
            return specialFolderName;
        }

        /// <summary>
        /// Gets the full path with default location.
        /// </summary>
        /// <param name="defaultLocation">The default location.</param>
        /// <returns></returns>
        public static string GetFullPathWithDefaultLocation(string defaultLocation)
        {
            string folder = string.Empty;

            try
            {
                if (defaultLocation == "|MyMusicFolder|")
                {
                    folder = System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.MyMusic);
                    // When a known folder has no path for this user, the local application data
                    // folder is used instead.
                    if (string.IsNullOrEmpty(folder))
                    {
                        return System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.LocalApplicationData);
                    }
                    else
                    {
                        return folder;
                    }
                }
            }
            catch
            {
            }

            try
            {
                if (defaultLocation == "|MyPicturesFolder|")
                {
                    folder = System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.MyPictures);
                    if (string.IsNullOrEmpty(folder))
                    {
                        return System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.LocalApplicationData);
                    }
                    else
                    {
                        return folder;
                    }
                }
            }
            catch
            {
            }

            try
            {
                if (defaultLocation == "|MyDocumentsFolder|")
                {
                    folder = System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.Personal);
                    if (string.IsNullOrEmpty(folder))
                    {
                        return System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.LocalApplicationData);
                    }
                    else
                    {
                        return folder;
                    }
                }
            }
            catch
            {
            }

            try
            {
                if (defaultLocation == "|DesktopFolder|")
                {
                    folder = System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.Desktop);
                    if (string.IsNullOrEmpty(folder))
                    {
                        return System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.LocalApplicationData);
                    }
                    else
                    {
                        return folder;
                    }
                }
            }
            catch
            {
            }

            // Only the four exact tokens are mapped; any other value is returned as given.
            return defaultLocation;
        }

        /// <summary>
        /// Gets the special folder.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <returns></returns>
        public static string GetSpecialFolder(string fullPath)
        {
            //If it is MyMusic, desktop, MyDocuments, MyPictures, just use the special
            // default location to make sure when user login with other os languages, 
            // The default folders still can work correctly.
            if (fullPath == System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyMusic))
            {
                DirectoryInfo dirMyMusic = new DirectoryInfo(
                    System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.MyMusic));
                return dirMyMusic.Name;
            }

            if (fullPath == System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyPictures))
            {
                DirectoryInfo dirMyPictures = new DirectoryInfo(
                    System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.MyPictures));
                return dirMyPictures.Name;
            }

            if (fullPath == System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal))
            {
                DirectoryInfo dirMyDocuments = new DirectoryInfo(
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Personal));
                return dirMyDocuments.Name;
            }

            if (fullPath == System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Desktop))
            {
                DirectoryInfo dirMyDesktop = new DirectoryInfo(
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Desktop));
                return dirMyDesktop.Name;
            }

            return fullPath;
        }

        /// <summary>
        /// Gets the localized folder path.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <returns>localized path for folders</returns>
        public static string GetLocalizedFolderPath(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentException("folderPath can not be null or empty.", "folderPath");
            }

            if (!Directory.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("The target folder can not be found: " + folderPath);
            }

            // Get all ancestors folder including itself.
            Stack<string> ancestors = new Stack<string>();
            DirectoryInfo di = new DirectoryInfo(folderPath);
            try
            {
                // The walk stops below the root, so the drive is never localized; names are pushed
                // child first and popped root first.
                for (DirectoryInfo orig = di; orig != null && orig.Parent != null; orig = orig.Parent)
                {
                    // Get the localize name.
                    string localized = PathOperator.GetFolderDisplayName(orig.FullName);
                    // Push the parent folder first.
                    ancestors.Push(localized);
                }
                // Compose the localized full path
                string localizedFullPath = di.Root.FullName;
                while (ancestors.Count != 0)
                {
                    localizedFullPath = Path.Combine(localizedFullPath, ancestors.Pop());
                }
                // A trailing backslash on the input is kept so callers that compare paths still
                // match.
                if (folderPath.EndsWith("\\"))
                {
                    localizedFullPath += "\\";
                }
                return localizedFullPath;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(PathOperator));
                // If any exception , return the original value
                return di.FullName;
            }
        }

        /// <summary>
        /// GetFolderDisplayName.
        /// Get SHBindToParent --> GetDisplayNameOf.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <returns>Localized folder display name</returns>
        public static string GetFolderDisplayName(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentException("folderPath can not be null or empty.", "folderPath");
            }

            if (!Directory.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("The target folder can not be found: " + folderPath);
            }

            return GetDisplayName(folderPath);
        }

        /// <summary>
        /// GetFileDisplayName
        /// Get SHBindToParent --> GetDisplayNameOf.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Localized folder display name.</returns>
        public static string GetFileDisplayName(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath can not be null or empty.", "filePath");
            }

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The target file can not be found: " + filePath);
            }

            return GetDisplayName(filePath);
        }


        /// <summary>
        /// Get display name for path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static string GetDisplayName(string path)
        {
            // Get desktop folder
            // Parse desktop path
            // Bind and get folder which the path is in.
            // Get the display name in folder.



            //1. Gets the shell desktop interface IShellFolder used to retrieving information 
            //about files and folders from the Shell's namespace.SHGetDesktopFolder
            IShellFolder DesktopFolder;
            int ret = ShellLib.ShellApi.SHGetDesktopFolder(out DesktopFolder);
            if (ret < 0)
            {
                string msg = string.Format("SHGetDesktopFolder failed with Error {0}.", ret);
                throw new System.Runtime.InteropServices.COMException(msg);
            }

            //2. Get file/folder PIDL.
            IntPtr pldFolderPath = IntPtr.Zero;
            SFGAO folderAttrs = new SFGAO();
            uint eaten = 0;

            // Converts that fileSaveLocation into a PIDL that identifies the path in the Shell's namespace.
            // ParseDisplayName
            ret = DesktopFolder.ParseDisplayName(
                IntPtr.Zero,
                IntPtr.Zero,
                path,
                out eaten,
                out pldFolderPath,
                ref folderAttrs);

            if (ret < 0)
            {
                string msg = string.Format("ParseDisplayName failed with Error {0}.", ret);
                throw new System.Runtime.InteropServices.COMException(msg);
            }

            //Release desktop folder interface.
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(DesktopFolder);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(PathOperator));
            }
            //3. Bind to path's parent folder, and retrieve display name..
            //Returns a pointer to the interface's IShellFolder interface of the parent folder of the item.
            IShellFolder parentFolder;
            IntPtr pldParentFolderPath;

            // Get the pldParentFolderPath.
            ret = ShellLib.ShellApi.SHBindToParent(
                pldFolderPath,
                ref ShellLib.ComGuids.IID_IShellFolder,
                out parentFolder,
                out pldParentFolderPath);

            if (ret < 0)
            {
                string msg = string.Format("SHBindToParent failed with Error {0}.", ret);
                throw new System.Runtime.InteropServices.COMException(msg);
            }

            // Only the type field is set before the call; GetDisplayNameOf fills the structure,
            // and StrRetToBuf reads it according to the type it actually returned.
            STRRET toName;
            toName.uType = (uint)STRRET.RetVal.STRRET_CSTR;

            //Local name does not have file system absolute path.
            //Only returns filename.
            ret = parentFolder.GetDisplayNameOf(
                pldParentFolderPath,
                SHGNO.SHGDN_INFOLDER | SHGNO.SHGDN_FOREDITING,
                out toName);//Get display name.

            if (ret < 0)
            {
                string msg = string.Format("GetDisplayNameOf failed with Error {0}.", ret);
                throw new System.Runtime.InteropServices.COMException(msg);
            }


            //Release parent folder interface.
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(parentFolder);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(PathOperator));
            }

            StringBuilder sb = new StringBuilder(260);
            // The buffer holds 260 characters, so longer display names are cut off; the PIDL is
            // passed because an offset STRRET points into it.
            ShellLib.ShellApi.StrRetToBuf(ref toName, pldFolderPath, sb, 260);

            return sb.ToString();
        }
    }
}
