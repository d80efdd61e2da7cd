namespace Inkjet.Utilities
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;
  using Inkjet.Configuration;
  using Inkjet.Diagnostics.Logging;
  using Microsoft.Win32;

  /// <summary>
  /// Tells which parts of the suite are installed. The install folder is the InstallDir value of
  /// the HKEY_LOCAL_MACHINE key named by the product setting SoftwareRegKeyPath.
  /// </summary>
  public class Installed
  {
    /// <summary>
    /// Determine whether the Home Center is installed, returning its executable path and product version
    /// </summary>
    public static bool HomeCenter(ref string exePath, ref string productVersion)
    {
      string installDir;
      if (!Essential(out installDir))
      {
        return false;
      }

      string path = Path.Combine(installDir, ProductConfigService.Instance.GetStringValue("HomeCenterFilename", string.Empty));
      if (!File.Exists(path))
      {
        return false;
      }

      exePath = path;
      productVersion = FileVersionInfo.GetVersionInfo(path).ProductVersion;
      return true;
    }

    /// <summary>
    /// Determine whether the essential software is installed, returning its install directory
    /// </summary>
    public static bool Essential(out string installDir)
    {
      installDir = null;
      try
      {
        string regPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath, false))
        {
          if (key != null)
          {
            installDir = key.GetValue("InstallDir") as string;
          }
        }
      }
      catch (Exception x)
      {
        LoggerManager.Write(x, LogCategory.Error, typeof(Installed));
      }

      return !string.IsNullOrEmpty(installDir) && Directory.Exists(installDir);
    }

    /// <summary>
    /// Determine whether the OCR engine is installed: its IDRSKDK_PLUS resource folder sits beside
    /// this assembly, where the OCR code looks for it.
    /// </summary>
    public static bool Ocr()
    {
      string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "IDRSKDK_PLUS");
      return Directory.Exists(folder);
    }
  }
}
