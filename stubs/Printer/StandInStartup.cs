// Stand-in wiring for a program that reaches the printer: compiled into the program's own project
// (<Compile Include="../stubs/Printer/StandInStartup.cs" />, not into Stubs.dll), it puts the
// printer SDK stand-in behind SDKService as soon as AiO.dll is loaded, where Windows would have
// found the COM server through its ProgID.
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Stubs.Printer
{
    using System;

    internal static class StandInStartup
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (sender, e) =>
            {
                if (e.LoadedAssembly.GetName().Name == "AiO")
                {
                    PrinterSdkStandIn.Install();
                }
            };
        }
    }
}
