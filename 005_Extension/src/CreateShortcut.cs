/*
 * Builds a desktop shortcut to the installed toolbox executable through the Windows Script Host
 * COM object. Paths are resolved from bracketed installer placeholders, the destination folder is
 * created if missing, and any earlier shortcut with the same name is removed before the new link
 * is saved.
 */
using System;
using System.IO;
using Evdelix.Runtime;
using Evdelix.Utilities;

namespace Extension
{
    /// <summary>
    /// Description of CreateShortcut.
    /// </summary>
    public class CreateShortcut
    {
        public void Execute()
        {
            // Retreive data to create shortcut
            string folderName = InstallData.Default.Properties[InstallContext.AllDesktop] as string;
            string shortcutName = "Torritix Imaging Toolbox.lnk";
            string targetPath = InstallCore.Resolve(@"[TARGETDIR]\[ProductName]\Printer\Center\Torritix Inkjet Toolbox.exe");
            string workingDir = InstallCore.Resolve(@"[TARGETDIR]\[ProductName]\Printer\Center");
            string iconLocation = InstallCore.Resolve(@"[TARGETDIR]\[ProductName]\Printer\Center\Torritix Inkjet Toolbox.exe");
            string arguments = "";
            string description = "";
            // WindowStyle 1 is the Windows Script Host value for opening the target in a normal
            // window; 3 is maximized and 7 is minimized.
            int intWindowStyle = 1;

            // Create Shortcut
            string destinationPath = Path.Combine(folderName, shortcutName);
            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
                Logger.WriteInfo(this, "Folder [" + folderName + "] has been created.");
            }
            // An existing shortcut at the same path is removed, and the removal logged, so the new
            // link is written from scratch.
            if (File.Exists(destinationPath))
            {
                File.Delete(destinationPath);
                Logger.WriteInfo(this, "Shortcut [" + destinationPath + "] has been deleted.");
            }

            // WshShellClass is the COM interop class. CreateShortcut only builds a shortcut object
            // in memory; nothing reaches disk until Save is called.
            IWshRuntimeLibrary.IWshShell wShell = new IWshRuntimeLibrary.WshShellClass();
            IWshRuntimeLibrary.IWshShortcut shortCutLink = 
                (IWshRuntimeLibrary.IWshShortcut)wShell.CreateShortcut(destinationPath);
            shortCutLink.TargetPath = targetPath;
            shortCutLink.WorkingDirectory = workingDir;
            shortCutLink.Arguments = arguments;
            shortCutLink.Description = description;
            shortCutLink.WindowStyle = intWindowStyle;
            //Icon Resource is being specified for the shortcut if its value is blank
            if(iconLocation == "")
            {
                // The fallback icon uses the "file, index" form and takes icon 162 from
                // shell32.dll in the system directory.
                shortCutLink.IconLocation = System.Environment.SystemDirectory + @"\shell32.dll, 162";
            }
            else
            {
                shortCutLink.IconLocation = iconLocation;
            }
            

            shortCutLink.Save();
            Logger.WriteInfo(this, "Shortcut [" + destinationPath + "] has been created.");
        }

        public override string ToString()
        {
            return "CreateShortCut";
        }
    }
}
