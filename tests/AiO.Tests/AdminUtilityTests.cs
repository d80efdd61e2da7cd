using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AiO.Tests
{
    public class AdminUtilityTests
    {
        private static string Run(string arguments, string devicesDir)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(AdminUtilityTests).Assembly.Location), "Inkjet.AdminUtility.exe");
            ProcessStartInfo start = new ProcessStartInfo(exe, arguments);
            // Redirecting standard output and setting EnvironmentVariables both need
            // UseShellExecute to be false. Otherwise Start throws.
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            // The program uses the test's own temporary devices.txt, so tests never touch a shared
            // device list.
            start.EnvironmentVariables["AIO_DEVICES_DIR"] = devicesDir;
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit. If the child filled the pipe
                // buffer first, waiting first would deadlock both processes.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ScanForHardwareChangeRescansWhenAUsbClassIsPresent()
        {
            string dir = Path.Combine(Path.GetTempPath(), "aio-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The only difference from NoUsbClassPresentMeansNoRescan is the USBPRINT line. A USB
            // line marked 0 on its own gives no rescan.
            File.WriteAllLines(Path.Combine(dir, "devices.txt"), new[] { "class|Printer|1|Printers", "class|USB|0|USB", "class|USBPRINT|1|USB printing" });

            Run("scanforhardwarechange", dir);

            Assert.Contains("rescan|1||", File.ReadAllLines(Path.Combine(dir, "devices.txt")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NoUsbClassPresentMeansNoRescan()
        {
            string dir = Path.Combine(Path.GetTempPath(), "aio-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "devices.txt"), new[] { "class|Printer|1|Printers", "class|USB|0|USB" });

            Run("scanforhardwarechange", dir);

            Assert.DoesNotContain(File.ReadAllLines(Path.Combine(dir, "devices.txt")), line => line.StartsWith("rescan"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FirewallAddAndRemoveChangeTheAllowedPrograms()
        {
            // The name is unique because the allowed-programs list is shared machine-wide. A fixed
            // name could match entries left by earlier runs.
            string name = "AiOTest" + Guid.NewGuid().ToString("N");
            string program = typeof(AdminUtilityTests).Assembly.Location;
            string list = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Firewall", "AuthorizedApplications.txt");

            Run("firewall add " + name + " \"" + program + "\"", Path.GetTempPath());
            Assert.Contains(File.ReadAllLines(list), line => line.StartsWith(name + "\t" + program));

            Run("firewall remove " + name, Path.GetTempPath());
            Assert.DoesNotContain(File.ReadAllLines(list), line => line.StartsWith(name));
        }

        [Fact]
        public void AnUnknownVerbShowsTheUsage()
        {
            Assert.Contains("[Firewall | Service | ScanForHardwareChange]", Run("frobnicate", Path.GetTempPath()));
        }
    }
}
