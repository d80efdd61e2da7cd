using System;
using System.IO;
using System.ServiceProcess;
using Inkjet.Utilities;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// ServiceUtility against the service-manager stand-in (stubs/native/advapi32/services.c),
    /// whose installed services are the files of $AIO_SERVICES_DIR.
    /// </summary>
    public class ServiceUtilityTests : IDisposable
    {
        /// <summary>
        /// A folder for each instance, so each test starts with its own set of installed services.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-services-" + Guid.NewGuid().ToString("N"));

        public ServiceUtilityTests()
        {
            Directory.CreateDirectory(m_Folder);
            // Stisvc is installed as a file here. The first check expects it stopped.
            File.WriteAllText(Path.Combine(m_Folder, "Stisvc"), "1\n");
            // Set before any ServiceUtility call, and cleared in Dispose so other tests don't see
            // these services.
            Environment.SetEnvironmentVariable("AIO_SERVICES_DIR", m_Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("AIO_SERVICES_DIR", null);
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void StartStopAndRestartReachTheirStates()
        {
            Assert.Equal(ServiceControllerStatus.Stopped, ServiceUtility.GetServiceStatus("Stisvc"));
            ServiceUtility.StartService("Stisvc", ServiceUtility.DefaultTimeOut);
            Assert.Equal(ServiceControllerStatus.Running, ServiceUtility.GetServiceStatus("Stisvc"));
            // Restarting a running service leaves it running.
            ServiceUtility.RestartService("Stisvc", ServiceUtility.DefaultTimeOut);
            Assert.Equal(ServiceControllerStatus.Running, ServiceUtility.GetServiceStatus("Stisvc"));
            ServiceUtility.StopService("Stisvc", ServiceUtility.DefaultTimeOut);
            Assert.Equal(ServiceControllerStatus.Stopped, ServiceUtility.GetServiceStatus("Stisvc"));
        }

        [Fact]
        public void AServiceThatIsNotInstalledIsReported()
        {
            // No file named NotInstalled exists in the folder, so that service isn't installed.
            Assert.Throws<InvalidOperationException>(() => ServiceUtility.StartService("NotInstalled", ServiceUtility.DefaultTimeOut));
        }
    }
}
