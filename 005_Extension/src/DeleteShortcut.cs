/*
 * Removes the product's shortcut from the all-users desktop if it exists, then removes the
 * product's Programs menu folder, but only when that folder is empty. Each deletion is logged.
 * Nothing here catches exceptions.
 */
namespace Extension
{
    using System.IO;
    using Evdelix.Runtime;
    using Evdelix.Utilities;

    public class DeleteShortcut
    {
        public void Execute()
        {
            //delete shortcut from All Users desktop
            string DesktopFolder = InstallData.Default.Properties[InstallContext.AllDesktop] as string;
            string TorritixShortCut = @"Torritix Imaging Toolbox.lnk";
            // DesktopFolder must be a non-null string here, because Path.Combine throws on null
            // and that exception propagates out of Execute.
            string ShortcutDColor = Path.Combine(DesktopFolder, TorritixShortCut);
            if (File.Exists(ShortcutDColor))
            {
                File.Delete(ShortcutDColor);
                string msg = "Shortcut [" + ShortcutDColor + "] has been deleted.";
                Logger.WriteInfo(this, msg);
            }

            //DColor Programs Menu
            DesktopFolder = InstallCore.Resolve(@"[Programs]\[ShortProductName]");
            // The variable now holds the resolved Programs menu folder, with the bracketed names
            // expanded by InstallCore.Resolve.
            if (Directory.Exists(DesktopFolder))
            {
                DirectoryInfo FolderInfo = new DirectoryInfo(DesktopFolder);
                // Only an empty folder is removed, so anything else still in the menu folder
                // stays.
                if (FolderInfo.GetFileSystemInfos().Length == 0)
                {
                    Directory.Delete(DesktopFolder);
                    string msg = "Folder [" + DesktopFolder + "] has been deleted.";
                    Logger.WriteInfo(this, msg);
                }
            }
        }

        public override string ToString()
        {
            return "DeleteShortCut";
        }
    }
}
