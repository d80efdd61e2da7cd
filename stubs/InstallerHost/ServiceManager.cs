// Stand-in for the Windows service control manager as the installer's service actions reach it
// (Bonjour, Spooler, WIA start/stop, the network discovery service restart): they use
// System.ServiceProcess.ServiceController, which under Mono picks its back-end by
// Environment.OSVersion and has none for Linux. While an action that holds a ServiceController
// runs, the host reports Windows NT, as the engine runs on Windows; the controller then makes its
// advapi32 calls, which the service-manager stand-in answers (stubs/native/advapi32, the services
// being the files of $AIO_SERVICES_DIR). The host loads that library from its own folder first.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;

static partial class Program
{
    [DllImport("libdl.so.2")]
    static extern IntPtr dlopen(string path, int flags);

    static readonly FieldInfo s_OsVersion = typeof(Environment).GetField("os", BindingFlags.NonPublic | BindingFlags.Static);

    static void Execute(object action)
    {
        MethodInfo execute = action.GetType().GetMethod("Execute");
        bool usesServices = s_OsVersion != null
            && execute.GetMethodBody().LocalVariables.Any(local => local.LocalType == typeof(ServiceController));
        if (!usesServices)
        {
            execute.Invoke(action, null);
            return;
        }

        dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libadvapi32.so"), 0x102); // RTLD_NOW | RTLD_GLOBAL
        OperatingSystem linux = Environment.OSVersion;
        s_OsVersion.SetValue(null, new OperatingSystem(PlatformID.Win32NT, linux.Version));
        try
        {
            execute.Invoke(action, null);
        }
        finally
        {
            s_OsVersion.SetValue(null, linux);
        }
    }
}
