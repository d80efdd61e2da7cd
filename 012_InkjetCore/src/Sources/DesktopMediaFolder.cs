/*
 * MediaFolder backed by a ShellLib ShellItem. Subfolders and file listings come from expanding
 * that shell item. Paths with one of two device prefixes, chosen by
 * OperatingSystemUtility.IsVistaOrLater, are treated as PTP devices: PTPImageMediaFile lists their
 * files, a fixed extension list filters them, and loading skips them. Folders under the user's
 * Searches directory report no subfolders and no files. Loading fills in date taken, file size,
 * dimensions and a thumbnail. CreateMediaFolderHierarchyByPath rebuilds the chain of folders from
 * the desktop down to a path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

using ShellLib;

using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace Inkjet.Core.Sources
{
    /// <summary>
    /// Represents an image folder based on the standard file system.
    /// </summary>
    public class DesktopMediaFolder : MediaFolder
    {
        #region Constructors

        /// <summary>
        /// Builds the root folder from the shell Desktop item.
        /// </summary>
        public static DesktopMediaFolder CreateInstance(
            MediaFolder parent, MediaLibrary library)
        {
            ShellItem shellItem = ShellItem.GetShellItem(
                ShellItem.SpecialFolder.Desktop);

            return new DesktopMediaFolder(shellItem, parent, library);
        }

        /// <summary>
        /// Name and path come from the shell item, which is also exposed through Tag.
        /// </summary>
        public DesktopMediaFolder(ShellItem shellItem, 
            MediaFolder parent, MediaLibrary feature)
            : base(shellItem.Name, shellItem.Path, parent, feature)
        {
            m_ShellItem = shellItem;
            this.Tag = shellItem;
        }

        #endregion

        #region Overloaded Properties

        /// <summary>
        /// Paths starting with "::" or ";;", the same forms IsPtpDevice tests, show the folder's
        /// Name instead of the raw path.
        /// </summary>
        public override string DisplayPath
        {
            get
            {
                if (FullPath.StartsWith("::") || FullPath.StartsWith(";;"))
                { return Name; }
                else
                { return FullPath; }
            }
        }

        private bool IsSearchIndexFolder()
        {
            bool ret = false;

            string path = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal);

            path = Path.GetDirectoryName(Path.GetDirectoryName(path));
            string tmp = "\\Searches";
            if (FullPath.Contains(tmp))
            {
                string searchFolder = FullPath.Substring(0, FullPath.IndexOf(tmp) + tmp.Length);
                if (path == Path.GetDirectoryName(Path.GetDirectoryName(searchFolder)))
                {
                    ret = true;
                }
            }

            return ret;
        }
        /// <summary>
        /// Search folders always report no subfolders, without asking the shell.
        /// </summary>
        public override bool HasSubFolders
        {
            get
            {
                if (IsSearchIndexFolder())
                {
                    return false;
                }

                return m_ShellItem.HasSubFolder;
            }
        }

        #endregion

        #region Overloaded Methods

        /// <summary>
        /// Search folders return true and leave SubFolders untouched. Otherwise the shell item is
        /// expanded, with the main window handle passed in, before SubFolders is rebuilt from
        /// scratch.
        /// </summary>
        public override bool RefreshSubFolders()
        {
            IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;

            if (IsSearchIndexFolder())
            {
                return true;
            }

            try
            {
                m_ShellItem.ExpandFolders(handle, true);
                m_ShellItem.SkipAllInvalidSubFolders();
            }
            catch (COMException comEx)
            {
                // Any other COMException propagates. With this code, execution carries on and
                // rebuilds SubFolders from whatever the expansion produced.
                if (comEx.ErrorCode == unchecked((int)0x800704C7))
                {
                    //Operation is cancelled by the user
                }
                else
                {
                    throw;
                }
            }

            SubFolders.Clear();
            foreach (ShellItem subFolder in m_ShellItem.SubFolders)
            {
                string lower = subFolder.Path != null ? subFolder.Path.ToLower() : String.Empty;
                // Do not include zip files
                if (!lower.EndsWith(".zip") || !File.Exists(lower))
                {
                    DesktopMediaFolder childFolder = new DesktopMediaFolder(subFolder, this, Library);
                    this.SubFolders.Add(childFolder);
                }

            }

            return true;
        }

        /// <summary>
        /// For devices, the text after the last '.' decides. "dev|IMG_0001.JPG" gives ".JPG", which
        /// is accepted, while a name with no dot, such as "README", becomes ".README" and is
        /// rejected. Other folders defer to the library.
        /// </summary>
        protected override bool IsSupportedFile(string filePath)
        {
            if (IsPtpDevice(FullPath))
            {
                string[] sList = filePath.Split('.');
                if(sList == null || sList.Length < 1)
                    return false;
                return IsSupportedExtension('.' + sList[sList.Length - 1]);
            }
            
            return base.IsSupportedFile(filePath);
        }

        private static readonly string[] EmptyList = new string[0];
        /// <summary>
        /// The checks run in this order: device listing, then search folder, then shell expansion.
        /// Access errors give an empty list silently, and any other error is logged first. Because
        /// the listing never throws, BrowseMedias then sees an empty list and raises no
        /// BrowseCompleted.
        /// </summary>
        protected override string[] GetMediaFileList()
        {
            try
            {

                if (IsPtpDevice(FullPath))
                {
                    return PTPImageMediaFile.GetMediaFileList(FullPath);
                }

                if (IsSearchIndexFolder())
                {
                    return EmptyList;
                }
                IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;

                m_ShellItem.ExpandFiles(handle, true);
                List<string> files = new List<string>();

                foreach (ShellItem shellItem in m_ShellItem.SubFiles)
                {
                    files.Add(shellItem.Path);
                }

                return files.ToArray();
            }
            catch (UnauthorizedAccessException)
            {
                return EmptyList;
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, 3, typeof(DesktopMediaFolder));
                return EmptyList;
            }
        }

        /// <summary>
        /// Device entries are split on '|', and the last segment becomes the file name.
        /// "a|b|IMG.JPG" gives "IMG.JPG", with the whole string kept as the path. Ordinary files
        /// are created by the library.
        /// </summary>
        protected override MediaFile CreateMediaFile(int index, string filePath)
        {
            MediaFile file = null;
            if (IsPtpDevice(FullPath))
            {
                string[] sArray = filePath.Split('|');
                if (sArray != null && sArray.Length > 0)
                {
                    string fileName = sArray[sArray.Length - 1];

                    file = new PTPImageMediaFile(fileName, filePath);
                }
            }
            else
            {
                file = this.Library.CreateFile(filePath);
            }

            return file;
        }

        /// <summary>
        /// Device files are not loaded here. For other files, FileInfo.Length throws if the file
        /// has gone, and that exception leaves this method. Only the thumbnail step catches and
        /// logs its errors as warnings, leaving Thumbnail null.
        /// </summary>
        protected override void LoadMediaFile(int index, MediaFile file)
        {
            if (IsPtpDevice(FullPath))
            {
                return;
            }

            if (file != null)
            {
                file.DateTaken = ExifHelper.GetDateTaken(file.FullPath);

                FileInfo fileInfo = new FileInfo(file.FullPath);
                file.Properties["FileSize"] = fileInfo.Length;
                if (file is ImageMediaFile)
                { file.Properties["Dimensions"] = ExifHelper.GetDimensions(file.FullPath); }
                // A thumbnail that is already present is kept, so loading a file twice does not
                // redo this work.
                if (file.Thumbnail == null)
                {
                    try
                    {

                        double zoomRatio;
                        file.Thumbnail = file.CreateThumbnail(MediaFile.ThumbnailSize, out zoomRatio);

                    }
                    catch (COMException ex)
                    {
                        LoggerManager.Write(ex, LogCategory.Warning, this);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LogCategory.Warning, this);
                    }
                }
            }
        }

        /// <summary>
        /// The list keeps the shell's enumeration order, and SortMethod is not applied here.
        /// </summary>
        protected override void SortMediaFileList(List<MediaFile> fileList)
        {
            // Do nothing
            
        }

        /// <summary>
        /// Any exception gives null instead of a thumbnail.
        /// </summary>
        protected override Bitmap ExtractThumbnail(MediaFile file)
        {
            try
            {
                return ShellLib.ShellItem.GetThumbnail(file.LocalPath,
                    MediaFile.ThumbnailSize);
            }
            catch
            { return null; }
        }

        /// <summary>
        /// Walks up the shell parents until the desktop, or the top of the chain, pushing each onto
        /// a stack. The desktop itself is excluded. Popping yields the outermost item first, and
        /// each new folder becomes the parent of the next. For example, parents P2 then P1 then the
        /// desktop give [P1, P2, item], where P1's parent is null.
        /// </summary>
        public override List<MediaFolder> CreateMediaFolderHierarchyByPath(string path)
        {
            if(path == null)
                return null;
            ShellItem shellItem = new ShellLib.ShellItem(path);
            ShellItem desktop = ShellItem.GetShellItem(ShellItem.SpecialFolder.Desktop);
            Stack<ShellItem> stkShellItems = new Stack<ShellItem>();
            stkShellItems.Push(shellItem);
            ShellItem parentShellItem = shellItem.Parent;

            while (parentShellItem != null && (!parentShellItem.Equals(desktop)))
            {
                stkShellItems.Push(parentShellItem);
                parentShellItem = parentShellItem.Parent;
            }

            List<MediaFolder> newHierarchy = new List<MediaFolder>();
            DesktopMediaFolder parentMediaFolder = null;
            while (stkShellItems.Count != 0)
            {
                ShellItem cur = stkShellItems.Pop();
                parentMediaFolder = new DesktopMediaFolder(cur, parentMediaFolder, this.Library);
                newHierarchy.Add(parentMediaFolder);
            }
            return newHierarchy;
        }
        #endregion

        #region Methods
        

        /// <summary>
        /// Null or empty paths are never devices. The prefix test is case-sensitive, and the prefix
        /// used depends on OperatingSystemUtility.IsVistaOrLater.
        /// </summary>
        private bool IsPtpDevice(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            bool isPtpDevice;
            bool isVistaOrLater = OperatingSystemUtility.IsVistaOrLater;
            if (isVistaOrLater)
                isPtpDevice = path.StartsWith(@"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}\\\?\usb");
            else
                isPtpDevice = path.StartsWith(@";;{E211B736-43FD-11D1-9EFB-0000F8757FCD}\devid:");

            return isPtpDevice ;
        }

        /// <summary>
        /// Case-insensitive match against seven fixed extensions, each given with its leading dot.
        /// </summary>
        private bool IsSupportedExtension(string extension)
        {
            bool ret = false;
            if (String.Compare(extension, ".bmp", true) == 0)
            {
                ret = true;
            }
            else if (String.Compare(extension, ".jpg", true) == 0)
            {
                ret = true;
            }
            else if (String.Compare(extension, ".jpeg", true) == 0)
            {
                ret = true ;
            }
            else if (String.Compare(extension, ".tif", true) == 0)
            {
                ret = true;
            }
            else if (String.Compare(extension, ".tiff", true) == 0)
            {
                ret = true;
            }
            else if (String.Compare(extension, ".gif", true) == 0)
            {
                ret = true;
            }
            else if (String.Compare(extension, ".png", true) == 0)
            {
                ret = true ;
            }
            return ret;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set once in the constructor and used for every shell query this folder makes.
        /// </summary>
        private readonly ShellItem m_ShellItem;
        #endregion
    }
}
