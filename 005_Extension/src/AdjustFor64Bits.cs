/*
 * On 64-bit Windows, remaps product file paths through install properties and points each remapped
 * component's install and uninstall commands at the new path. Is64BitOS gates the work. Execute
 * then walks every feature, component and file of InstallData.Default.Product. A file's current
 * path is used as a key into InstallData.Default.Properties, and the value stored under that key
 * becomes the replacement path.
 */
namespace Extension
{
    using System;

    using Evdelix.Runtime;
    using Evdelix.Utilities;
    using Evdelix.Runtime.Data;

    /// <summary>
    /// Action concerning 64bits OS.
    /// </summary>
    public class AdjustFor64Bits
    {
        #region Properties

        public bool Is64BitOS
        {
            get
            {
                // ProgramFiles(x86) is defined only on 64-bit Windows, so whether the variable
                // exists decides the answer. A 32-bit process running there sees it too.
                return (Environment.GetEnvironmentVariable("ProgramFiles(x86)") != null);
            }
        }

        #endregion

        #region Methods

        public void Execute()
        {

            //check for OS's bits
            if (!Is64BitOS)
            {

                Logger.WriteInfo(this, "32bits OS, no action.");
                return;

            }

            Logger.WriteInfo(this, "64bits OS, try to find any component needing adjustment...");
            // Carries a component's new path from the file loop to the command update below. It is
            // reset to null after each use so one component's change does not carry over to the
            // next.
            string filePathTobeChanged = null;
            foreach (Feature feat in InstallData.Default.Product.Features)
            {
                foreach (Component comp in feat.Components)
                {
                    foreach (File file in comp.Files)
                    {

                        // The file path itself is the lookup key. For example, a property named
                        // after the 32-bit path whose value is the 64-bit path causes the swap.
                        if (InstallData.Default.Properties.Contains(file.Path))
                        {

                            Logger.WriteInfo(this, string.Format("Component [{0}] needs adjustment.", comp.Name));
                            Logger.WriteInfo(this, string.Format("Change FilePath [{0}] to [{1}].", file.Path, InstallData.Default.Properties[file.Path] as string));
                            file.Path = InstallData.Default.Properties[file.Path] as string;

                            filePathTobeChanged = file.Path;

                        }

                        // This break runs whatever the outcome, so only the first file of each
                        // component is checked and possibly remapped.
                        break;

                    }

                    // Runs only when that first file was remapped. Both commands then take the
                    // file's new path.
                    if (filePathTobeChanged != null)
                    {
                        Logger.WriteInfo(this, string.Format("Change Install & Uninstall Command Entry of component [{0}] from [{1}] to [{2}]", comp.Name, comp.InstallCommand.Entry, filePathTobeChanged));

                        comp.InstallCommand.Entry = filePathTobeChanged;
                        comp.UninstallCommand.Entry = filePathTobeChanged;

                        filePathTobeChanged = null;
                    }
                }
            }
        }

        public override string ToString()
        {
            return "AdjustFor64Bits";
        }

        #endregion
    }
}
