// Stand-in for the third-party tools the cleanup library (034 Snowplow) carries as embedded
// resources and extracts before a run: gacutil.exe, DPInst.exe and PnPutil.exe. AiO.dll embeds this
// program under each of those resource names. It does not touch the GAC or the driver store; it
// records each call ("<tool> <arguments>") in <CommonApplicationData>/Snowplow/tools.log and
// exits with 0.
using System;
using System.IO;
using System.Reflection;

static class Program
{
    static int Main(string[] args)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Snowplow");
        Directory.CreateDirectory(folder);
        string tool = Path.GetFileName(Assembly.GetEntryAssembly().Location);
        File.AppendAllText(Path.Combine(folder, "tools.log"), tool + " " + string.Join(" ", args) + Environment.NewLine);
        return 0;
    }
}
