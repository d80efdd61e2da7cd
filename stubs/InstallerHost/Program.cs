// Stand-in for the installer engine (Setup.exe / EvdelixMaster.exe), which is not in the repo: it
// does only the engine's part in running custom actions. It fills the install properties and the
// product model from a property file, starts the installer log, loads AiO.dll, creates each named action by type name, hands
// it the property bag and calls Execute, then prints the properties.
//
//   mono InstallerHost.exe <property file> <Action> [<Action> ...]   (Extension's, or a full type name)
//
// Besides Extension's actions it runs the engine's two library calls:
//   Snowplow[:<manifest>]   the cleanup manifest in MANIFESTDIR (Snowfox.xml by default)
//   Download:<list file>    a download through DownloadManager, then the MD5 check (Download.cs)
//
// Property file, one entry a line ('#' starts a comment):
//   Name=text                 a string property
//   Name=bool:true | int:5    a typed property (also SourceType:DataCD, event:, for a wait handle)
//   @Product Version
//   @Feature Name|Version|Selected|Compulsory
//   @Component Name|Version|Condition|File path;File path   (belongs to the last feature)
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Evdelix.Runtime;
using Evdelix.Runtime.Data;

static partial class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: InstallerHost.exe <property file> <Action> [<Action> ...]");
            return 2;
        }

        Load(args[0]);
        Evdelix.Utilities.Logger.WriteStartLogging("InstallerHost");
        Assembly actions = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AiO.dll"));
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i].StartsWith("Snowplow"))
            {
                RunSnowplow(args[i].Length > 9 ? args[i].Substring(9) : null);
                continue;
            }
            if (args[i].StartsWith("Download:"))
            {
                RunDownload(args[i].Substring(9));
                continue;
            }
            Type type = actions.GetType(args[i].Contains(".") ? args[i] : "Extension." + args[i], true); // a full name: another part's action (TorraTo.CheckFwUpdates)
            object action = Activator.CreateInstance(type, true);
            PropertyInfo bag = type.GetProperty("Properties");
            if (bag != null)
            {
                bag.SetValue(action, InstallData.Default.Properties, null);
            }
            Console.WriteLine("== " + action);
            Execute(action); // ServiceManager.cs

            EventWaitHandle done = InstallData.Default.Properties["TortazaNewDialogSemaphore"] as EventWaitHandle;
            if (done != null)
            {
                done.WaitOne();
                done.Reset();
            }
        }

        Evdelix.Utilities.Logger.WriteStopLogging("InstallerHost");
        foreach (KeyValuePair<string, object> property in InstallData.Default.Properties)
        {
            Console.WriteLine("{0}={1}", property.Key, property.Value);
        }
        foreach (Feature feature in InstallData.Default.Product.Features)
        {
            Console.WriteLine("@Feature {0}|{1}|{2}|{3}", feature.Name, feature.Version, feature.Selected, feature.Compulsory);
            foreach (Component component in feature.Components)
            {
                List<string> files = component.Files.ConvertAll(f => f.Path);
                Console.WriteLine("@Component {0}|{1}|{2}|{3}|{4}", component.Name, component.Version, component.Condition,
                    string.Join(";", files.ToArray()), component.InstallCommand.Entry);
            }
        }
        return 0;
    }

    // In Download.cs (left out of the build while DownloadManager is; see InstallerHost.csproj).
    static partial void RunDownload(string listFile);

    static void RunSnowplow(string manifest)
    {
        Evdelix.Snowplow.SnowplowManager snowplow = new Evdelix.Snowplow.SnowplowManager();
        snowplow.SnowplowStarted += (s, e) => Console.WriteLine("== Snowplow started");
        snowplow.SnowplowProgress += (s, e) => Console.WriteLine("   {0} {1}/{2}", e.Type, e.Current, e.Total);
        snowplow.SnowplowFinished += (s, e) => Console.WriteLine("== Snowplow finished: {0}", e == null ? "failed" : e.RetCode.ToString());
        if (manifest == null)
        {
            snowplow.BeginSnowplow();
        }
        else
        {
            snowplow.BeginSnowplow(manifest);
        }
    }

    static void Load(string path)
    {
        Feature feature = null;
        foreach (string raw in System.IO.File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line.StartsWith("@"))
            {
                int space = line.IndexOf(' ');
                string kind = line.Substring(1, space - 1);
                string[] f = line.Substring(space + 1).Split('|');
                if (kind == "Product")
                {
                    InstallData.Default.Product.ProductVersion = f[0];
                }
                else if (kind == "Feature")
                {
                    feature = new Feature { Name = f[0], Version = f[1], Selected = bool.Parse(f[2]), Compulsory = bool.Parse(f[3]) };
                    InstallData.Default.Product.Features.Add(feature);
                }
                else if (kind == "Component")
                {
                    Component component = new Component { Name = f[0], Version = f[1], Condition = f[2] };
                    foreach (string file in f[3].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        component.Files.Add(new Evdelix.Runtime.Data.File { Path = file });
                    }
                    component.InstallCommand.Entry = component.UninstallCommand.Entry = f.Length > 4 ? f[4] : null;
                    feature.Components.Add(component);
                }
                continue;
            }

            int eq = line.IndexOf('=');
            string name = line.Substring(0, eq);
            string value = line.Substring(eq + 1);
            InstallData.Default.Properties[name] = Parse(value);
        }
    }

    static object Parse(string value)
    {
        if (value.StartsWith("bool:")) return bool.Parse(value.Substring(5));
        if (value.StartsWith("int:")) return int.Parse(value.Substring(4));
        if (value.StartsWith("SourceType:")) return Enum.Parse(typeof(SourceType), value.Substring(11));
        if (value == "event:") return new ManualResetEvent(false);
        return value;
    }
}
