/*
 * Checks drives for optical media and for a disc whose root holds both Setup\Manifest.xml and
 * Setup\Product.xml. The two checks first reduce the given path to its drive root, so any path on
 * that drive can be passed. The scan method applies the file check to each CD-ROM drive.
 */
using System.IO;
namespace Evdelix.Utilities
{
    public class DeviceUtility
    {

        private const string _manifestFile = "Setup\\Manifest.xml";
        private const string _productFile = "Setup\\Product.xml";

        public static bool IsDriveCDRoom(string driveName)
        {
            DirectoryInfo dInfo = new DirectoryInfo(driveName);
            // Any path reduces to its root, e.g. "D:\Setup\x" becomes "D:\".
            driveName = dInfo.Root.Name;
            DriveInfo currDrive = new DriveInfo(driveName);

            if (currDrive.DriveType == DriveType.CDRom)
            {
                return true;
            }
            return false;
        }

        public static bool IsCDPrinterHybridCD(string driveName)
        {
            DirectoryInfo dInfo = new DirectoryInfo(driveName);
            driveName = dInfo.Root.Name;

            string manifestFilePath = Path.Combine(driveName, _manifestFile);
            string productFilePath = Path.Combine(driveName, _productFile);

            // Both files are required; either one alone gives false.
            if (File.Exists(manifestFilePath) && File.Exists(productFilePath))
            {
                return true;
            }
            return false;
        }

        public static string GetActiveCDRoomNameWithPrinterHybridCD()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            string driveName = string.Empty;
            // Returns the first CD-ROM drive, in GetDrives order, that holds both files, or an
            // empty string when none does.
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.CDRom)
                {
                    driveName = drive.Name;

                    if (IsCDPrinterHybridCD(driveName))
                    {
                        return driveName;
                    }
                }
            }
            return string.Empty;
        }
    }
}
