// Stand-in for the programs Windows lists as installed: it writes, in Mono's registry, what an
// installer leaves on Windows for a program (HKLM App Paths\<name> = its path; HKCR
// Applications\<name>\shell\open\command and SupportedTypes; HKCR <ext>\OpenWithList\<name>),
// which 041 GetApplications reads for the choose-program dialogs (057, 016, 003).
// usage: InstalledPrograms.exe [program path]...   (none: the desktop entries in
// /usr/share/applications that open pictures)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace InstalledPrograms
{
    internal static class Program
    {
        private const string AppPaths = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        private static readonly Dictionary<string, string> Extensions = new Dictionary<string, string>
        {
            { "image/jpeg", ".jpg" }, { "image/png", ".png" }, { "image/bmp", ".bmp" },
            { "image/tiff", ".tif" }, { "application/pdf", ".pdf" }, { "application/rtf", ".rtf" },
        };

        private static int Main(string[] args)
        {
            Registry.LocalMachine.CreateSubKey(AppPaths).Close();
            Registry.ClassesRoot.CreateSubKey("Applications").Close();
            var programs = new List<KeyValuePair<string, string[]>>();
            if (args.Length > 0)
            {
                // Each program named on the command line is registered for all six extensions,
                // whatever it can actually open.
                programs.AddRange(args.Select(a => new KeyValuePair<string, string[]>(Path.GetFullPath(a), Extensions.Values.ToArray())));
            }
            else if (Directory.Exists("/usr/share/applications"))
            {
                foreach (string entry in Directory.GetFiles("/usr/share/applications", "*.desktop"))
                {
                    string[] lines = File.ReadAllLines(entry);
                    string exec = Value(lines, "Exec=");
                    string[] types = (Value(lines, "MimeType=") ?? string.Empty).Split(';')
                        .Where(Extensions.ContainsKey).Select(t => Extensions[t]).ToArray();
                    string path = exec == null ? null : Which(exec.Split(' ')[0]);
                    if (types.Length > 0 && path != null)
                    {
                        programs.Add(new KeyValuePair<string, string[]>(path, types));
                    }
                }
            }
            foreach (var program in programs)
            {
                string name = Path.GetFileName(program.Key);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPaths + @"\" + name))
                {
                    key.SetValue(string.Empty, program.Key);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"Applications\" + name + @"\shell\open\command"))
                {
                    key.SetValue(string.Empty, "\"" + program.Key + "\" \"%1\"");
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"Applications\" + name + @"\SupportedTypes"))
                {
                    foreach (string type in program.Value)
                    {
                        key.SetValue(type, string.Empty);
                        Registry.ClassesRoot.CreateSubKey(type + @"\OpenWithList\" + name).Close();
                    }
                }
                Console.WriteLine(name + " " + program.Key + " " + string.Join(",", program.Value));
            }
            return 0;
        }

        private static string Value(string[] lines, string prefix)
        {
            string line = lines.FirstOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
            return line == null ? null : line.Substring(prefix.Length).Trim();
        }

        private static string Which(string program)
        {
            if (Path.IsPathRooted(program))
            {
                return File.Exists(program) ? program : null;
            }
            return (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(':')
                .Select(dir => Path.Combine(dir, program)).FirstOrDefault(File.Exists);
        }
    }
}
