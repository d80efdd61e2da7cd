using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Inkjet.Automation.LaunchUpdator;
using Inkjet.Configuration;
using Microsoft.Win32;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// 053's timers as the service starts them: the firmware updater's timer starts the updater
    /// once the installer asked for the check and a day has passed since the install.
    /// </summary>
    [Collection("ProductConfig")]
    public class AutomationTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-timers-" + Guid.NewGuid().ToString("N"));

        public AutomationTests()
        {
            // Before the test method is compiled: the timers read their registry paths from the
            // product configuration when their class is first touched.
            ShippedConfig.Load();
        }

        public void Dispose()
        {
            LaunchFWUpdator.StopTimer();
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        /// <summary>Sets a value for the test and gives back a way to put the old one back.</summary>
        private static Action Set(string keyPath, string name, object value)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath);
            object old = key.GetValue(name);
            if (value == null) key.DeleteValue(name, false); else key.SetValue(name, value);
            key.Close();
            return () =>
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(keyPath))
                {
                    if (old == null) k.DeleteValue(name, false); else k.SetValue(name, old);
                }
            };
        }

        [Fact]
        public void Firmware_timer_starts_the_updater_a_day_after_install()
        {
            string installer = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
            string updater = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterRegKeyPath", string.Empty);
            // The updater: a program that notes its arguments.
            Directory.CreateDirectory(m_Folder);
            string started = Path.Combine(m_Folder, "started.txt");
            string program = Path.Combine(m_Folder, ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty));
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > " + started + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();

            string twoDaysAgo = DateTime.UtcNow.AddDays(-2).ToString("yyyy/MM/dd/HH/mm/ss", CultureInfo.InvariantCulture);
            Action[] restore =
            {
                Set(installer, "RegistryLaunchFWUpdator", (int)LaunchFWUpdator.State.CHECKUPDATE),
                Set(installer, "InstallTime", twoDaysAgo),
                Set(installer, LaunchFWUpdator.RegKeyTimeLaunch, null),
                Set(updater, "FWDir", m_Folder),
            };
            try
            {
                LaunchFWUpdator.StartTimer();
                // The launch is noted, so the next tick waits a day.
                for (int i = 0; i < 100 && !(File.Exists(started) && !LaunchFWUpdator.NeedLaunch(true)); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal("-h -a", File.ReadAllText(started).Trim());
                Assert.False(LaunchFWUpdator.NeedLaunch(true));
            }
            finally
            {
                LaunchFWUpdator.StopTimer();
                Array.ForEach(restore, undo => undo());
            }
        }
    }
}
