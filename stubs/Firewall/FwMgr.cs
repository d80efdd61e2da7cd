// Stand-in for Windows Firewall (HNetCfg.FwMgr / HNetCfg.FwAuthorizedApplication, hnetcfg.dll):
// the firewall state and the authorized applications of the current profile. Created by
// ProgID through Interaction.CreateObject; the list is kept in a text file
// (<CommonApplicationData>/Firewall/AuthorizedApplications.txt, one "name<TAB>path<TAB>enabled"
// line per application). The firewall counts as on unless the file "FirewallDisabled" exists
// beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Stubs.Firewall
{
    [ProgId("HNetCfg.FwMgr")]
    public class FwMgr
    {
        public FwPolicy LocalPolicy { get { return new FwPolicy(); } }
    }

    public class FwPolicy
    {
        public FwProfile CurrentProfile { get { return new FwProfile(); } }
    }

    public class FwProfile
    {
        internal static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Firewall"); }
        }

        /// <summary>
        /// Here FirewallEnabled can only be read; on the real firewall profile it can also be set.
        /// </summary>
        public bool FirewallEnabled
        {
            get { return !System.IO.File.Exists(Path.Combine(Folder, "FirewallDisabled")); }
        }

        public FwAuthorizedApplications AuthorizedApplications { get { return new FwAuthorizedApplications(); } }
    }

    [ProgId("HNetCfg.FwAuthorizedApplication")]
    public class FwAuthorizedApplication
    {
        public string Name { get; set; }
        public string ProcessImageFileName { get; set; }
        public bool Enabled { get; set; }
    }

    public class FwAuthorizedApplications : IEnumerable
    {
        private static string ListFile { get { return Path.Combine(FwProfile.Folder, "AuthorizedApplications.txt"); } }

        private static List<FwAuthorizedApplication> Read()
        {
            if (!System.IO.File.Exists(ListFile))
            {
                return new List<FwAuthorizedApplication>();
            }
            return System.IO.File.ReadAllLines(ListFile).Select(l => l.Split('\t')).Where(p => p.Length == 3)
                .Select(p => new FwAuthorizedApplication { Name = p[0], ProcessImageFileName = p[1], Enabled = bool.Parse(p[2]) }).ToList();
        }

        private static void Write(List<FwAuthorizedApplication> applications)
        {
            Directory.CreateDirectory(FwProfile.Folder);
            System.IO.File.WriteAllLines(ListFile, applications.Select(a => a.Name + "\t" + a.ProcessImageFileName + "\t" + a.Enabled));
        }

        public int Count { get { return Read().Count; } }

        /// <summary>
        /// Adds the application, replacing one with the same path.
        /// </summary>
        public void Add(FwAuthorizedApplication application)
        {
            List<FwAuthorizedApplication> applications = Read();
            applications.RemoveAll(a => string.Equals(a.ProcessImageFileName, application.ProcessImageFileName, StringComparison.OrdinalIgnoreCase));
            applications.Add(application);
            Write(applications);
        }

        public void Remove(string imageFileName)
        {
            List<FwAuthorizedApplication> applications = Read();
            applications.RemoveAll(a => string.Equals(a.ProcessImageFileName, imageFileName, StringComparison.OrdinalIgnoreCase));
            Write(applications);
        }

        public IEnumerator GetEnumerator()
        {
            return Read().GetEnumerator();
        }
    }
}
