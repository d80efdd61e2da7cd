// Stand-in for the product's automation Windows service (session 0, event-log source
// "HomeCenterService"), which is not in the repo. It does only what the code expects of that host:
// it starts 053's four timers (statistics upload, registration reminder, firmware and software
// update checks, each reading its registry flags) and serves the remoting objects the user programs
// call: RpcRemotingObject on ProductConfig "AutomationServiceChannelName" (the home center's
// registration reminder) and StatisticsRemotingManager on RpcUtility.DefaultChannelName (the
// printer tools' and uploader's statistics settings). It runs until it is stopped.
//
//   mono AutomationService.exe
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Inkjet.Automation.LaunchUpdator;
using Inkjet.Automation.RemindRegistration;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Statistics;
using StatisticsTimer = Inkjet.Automation.Statistics.Statistics;
using Inkjet.Utilities;

namespace AutomationService
{
    internal static class Program
    {
        private static void Main()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            ProductConfigService.Instance.Initialize(
                Path.Combine(Path.GetDirectoryName(assembly.Location), "ProductConfig.xml"), assembly, "ProductConfig.xml");
            LoggerManager.Default.EnterLoggingStage("Automation Log", LogFileType.AppendFile,
                ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty));

            Serve(ProductConfigService.Instance.GetStringValue("AutomationServiceChannelName", string.Empty), typeof(RpcRemotingObject));
            Serve(RpcUtility.DefaultChannelName, typeof(StatisticsRemotingManager));

            StatisticsTimer.Instance.Start();
            RegisterRemind.StartTimer();
            LaunchFWUpdator.StartTimer();
            LaunchSWUpdator.StartTimer();
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Serve(string channelName, Type type)
        {
            IDictionary props = new Hashtable();
            props["name"] = channelName;
            props["portName"] = channelName;
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new IpcChannel(props, new BinaryClientFormatterSinkProvider(), serverProvider), false);
            RemotingConfiguration.RegisterWellKnownServiceType(type, type.Name, WellKnownObjectMode.Singleton);
        }
    }
}
