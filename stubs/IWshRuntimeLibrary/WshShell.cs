// Stand-in for the Windows Script Host object model interop (IWshRuntimeLibrary, WScript.Shell):
// the shortcut part the installer actions use. A shortcut is saved as a small text file
// ([Shortcut] section, one Name=Value line per property) at the .lnk path, and read back by Load.
// CreateShortcut hands out the shortcut through a proxy that, like a COM object answering
// QueryInterface, can be cast to any interface with the IWshShortcut IID (callers declare their own).
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport]
    [Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShell
    {
        object CreateShortcut(string PathLink);
    }

    [ComImport]
    [Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
    [CoClass(typeof(WshShellClass))]
    public interface WshShell : IWshShell
    {
    }

    [ComImport]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        string FullName { get; }
        string Arguments { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        string WorkingDirectory { get; set; }
        void Load(string PathLink);
        void Save();
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            WshShortcut shortcut = new WshShortcut(PathLink);
            if (System.IO.File.Exists(PathLink))
            {
                shortcut.Load(PathLink);
            }
            return new ComInterfaceProxy(shortcut, typeof(IWshShortcut)).GetTransparentProxy();
        }
    }

    /// <summary>
    /// Passes calls through any interface that has the IID of <c>iid</c> to the same-named
    /// members of the target.
    /// </summary>
    internal class ComInterfaceProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly object m_Target;
        private readonly Guid m_Iid;

        public ComInterfaceProxy(object target, Type iid)
            : base(iid)
        {
            m_Target = target;
            m_Iid = iid.GUID;
        }

        public string TypeName
        {
            get { return m_Target.GetType().FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsInstanceOfType(m_Target) || (fromType.IsInterface && fromType.GUID == m_Iid);
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            try
            {
                MethodInfo method = m_Target.GetType().GetMethod(call.MethodName, (Type[])call.MethodSignature);
                object result = method.Invoke(m_Target, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class WshShortcut : IWshShortcut
    {
        private readonly string m_Path;

        public WshShortcut(string path)
        {
            m_Path = path;
            WindowStyle = 1;
        }

        public string FullName { get { return Path.GetFullPath(m_Path); } }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }
        public int WindowStyle { get; set; }
        public string WorkingDirectory { get; set; }

        public void Load(string PathLink)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in System.IO.File.ReadAllLines(PathLink))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
            string value;
            TargetPath = values.TryGetValue("TargetPath", out value) ? value : null;
            WorkingDirectory = values.TryGetValue("WorkingDirectory", out value) ? value : null;
            Arguments = values.TryGetValue("Arguments", out value) ? value : null;
            Description = values.TryGetValue("Description", out value) ? value : null;
            IconLocation = values.TryGetValue("IconLocation", out value) ? value : null;
            WindowStyle = values.TryGetValue("WindowStyle", out value) ? int.Parse(value) : 1;
        }

        /// <summary>
        /// This writes plain text rather than the binary shell-link format that Windows Script Host
        /// saves, so Windows cannot open the resulting .lnk file as a shortcut.
        /// </summary>
        public void Save()
        {
            System.IO.File.WriteAllLines(m_Path, new[]
            {
                "[Shortcut]",
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "Arguments=" + Arguments,
                "Description=" + Description,
                "IconLocation=" + IconLocation,
                "WindowStyle=" + WindowStyle
            });
        }
    }
}
