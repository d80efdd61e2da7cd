using System;
using System.Reflection;

namespace Inkjet.HelperProcess
{
    /// <summary>
    /// Entry of Helper.exe: runs the helper's own Program.Main, which is compiled into AiO.dll
    /// together with the AiOHelper class its callers use.
    /// </summary>
    static class HelperMain
    {
        [STAThread]
        static int Main(string[] args)
        {
            MethodInfo main = typeof(IAiOHelper).Assembly.GetType("Inkjet.HelperProcess.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)main.Invoke(null, new object[] { args });
        }
    }
}
