namespace Inkjet.Utilities
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using Inkjet.Configuration;
  using Inkjet.Diagnostics.Logging;
  using Microsoft.Win32;

  /// <summary>
  /// Provides utility methods for working with software updates.
  /// </summary>
  public static class TortazaUtility
  {
    /// <summary>
    /// Read once, when the class is first used. It is empty when the configuration has no
    /// "InstallerProductCode" entry.
    /// </summary>
    public static readonly string VelnetoAiOProductCode = ProductConfigService.Instance.GetStringValue("InstallerProductCode", string.Empty);
    private const string ProductCode = "ProductCode";
    private const string InstallerPath = "InstallerPath";
    private const string EVRERACommandLine = "EVRERACommandLine";

    /// <summary>
    /// Checks for updates for the given product.
    /// </summary>
    /// <param name="productCode">Product code of the product to check for updates</param>
    /// <param name="mode">Mode in which the update check application is launched</param>
    /// <returns>Returns true, when the update check procedure successfully started. False otherwise.</returns>
    public static bool Check4Updates(string productCode, int mode)
    {
      try
      {
        string subKeyCrossPlatform = ProductConfigService.Instance.GetStringValue("InstallerRegKeyPath", string.Empty);
        // The key path comes from configuration. OpenRegistryKey gives null for a missing key or
        // on any error, and the method then reports false without walking anything.
        using (RegistryKey localRegKey = OpenRegistryKey(Registry.LocalMachine, subKeyCrossPlatform))
        {
          if (localRegKey == null)
          {
            return false;
          }

          // Each subkey is one installed product entry. Only entries whose ProductCode value
          // equals the argument are launched, and more than one matching entry launches more than
          // one checker.
          foreach (string velnetoProductFeaturesKeyName in localRegKey.GetSubKeyNames())
          {
            using (RegistryKey velnetoProduct = localRegKey.OpenSubKey(velnetoProductFeaturesKeyName))
            {
              if (velnetoProduct == null)
              {
                continue;
              }
              string[] valueNames = velnetoProduct.GetValueNames();

              foreach (string valueName in valueNames)
              {
                if (valueName.Equals(ProductCode))
                {
                  // A value that is not a string gives null here. Null never equals a non-null
                  // productCode, so that entry is skipped.
                  var regValue = velnetoProduct.GetValue(valueName, string.Empty) as string;

                  if (regValue != productCode)
                  {
                    continue;
                  }

                  string installerPath = velnetoProduct.GetValue(InstallerPath) as string;
                  string commandLine = velnetoProduct.GetValue(EVRERACommandLine) as string;
                  // The mode always comes first. For example, mode 2 and a stored line "/silent"
                  // give "Check4Mode=2 /silent". A missing EVRERACommandLine value gives
                  // "Check4Mode=2 " with a trailing space.
                  commandLine = string.Format("Check4Mode={0} {1}", mode, commandLine);

                  // A missing or stale installer path is skipped without logging, and the method
                  // still returns true.
                  if (installerPath != null && File.Exists(installerPath))
                  {
                    try
                    {
                      var p = new Process();
                      p.StartInfo = new ProcessStartInfo(installerPath, commandLine) { ErrorDialog = true };
                      // A start failure is logged at level 3 and the walk goes on with the next
                      // entry. A result of true therefore means the registry walk finished, not
                      // that a checker ran.
                      p.Start();
                    }
                    catch (Win32Exception e)
                    {
                      LoggerManager.Write(e, 3, typeof(TortazaUtility));
                    }
                  }
                }
              }
            }
          }
        }

        // Also reached when no entry matched the product code.
        return true;
      }
      catch (Exception e)
      {
        // Any other failure, such as denied registry access, is logged at level 4 and reported as
        // false.
        LoggerManager.Write(e, 4, typeof(TortazaUtility));
        return false;
      }
    }

    private static RegistryKey OpenRegistryKey(RegistryKey regKey, string regSubKey)
    {
      try
      {
        RegistryKey subRegKey = regKey.OpenSubKey(regSubKey);
        // The retry happens only for HKLM paths that start with SOFTWARE, where 32-bit installers
        // write on 64-bit Windows. For example, "SOFTWARE\Vendor\Product" becomes
        // "SOFTWARE\Wow6432Node\Vendor\Product". The node goes in before the first backslash.
        if (regKey == Registry.LocalMachine && subRegKey == null && regSubKey.StartsWith("SOFTWARE"))
        {
          subRegKey = regKey;
          subRegKey = subRegKey.OpenSubKey(regSubKey.Insert(regSubKey.IndexOf("\\"), @"\Wow6432Node"));
        }

        return subRegKey;
      }
      catch
      {
        // Any exception gives null, including a null path or a path with no backslash (IndexOf
        // gives -1, so Insert throws). The caller then reports false.
        return null;
      }
    }
  }
}
