/*
 * Declares COM interop interfaces for the Windows Script Host shell, environment, collection and
 * shortcut objects. They are all IDispatch-based, so calls are dispatched by member name, and
 * names and argument shapes must match the script host's members. Managed code obtains the shell
 * object by COM activation and casts it to IWshShell. From there it reaches the other interfaces
 * through its members. ComVisible(false) keeps these declarations from being exposed back to COM.
 */
namespace Extension
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows Script Host collection.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F935DC27-1CF0-11D0-ADB9-00C04FD58A0B")]
    [ComVisible(false)]
    public interface IWshCollection
    {
        int Count();
        IEnumerator GetEnumerator();
        /// <summary>
        /// The index is passed by reference as a VARIANT and may be a number or a name, such as
        /// "Desktop" for SpecialFolders.
        /// </summary>
        object Item(ref object Index);
        int length { get; }
    }

    /// <summary>
    /// Windows Script Host environment.
    /// </summary>
    [ComImport]
    [Guid("F935DC29-1CF0-11D0-ADB9-00C04FD58A0B")]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshEnvironment
    {
        int Count();
        IEnumerator GetEnumerator();
        void Remove(string Name);
        int length { get; }
        string this[string Name] { get; set; }
    }

    /// <summary>
    /// Windows Script Host shell.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("24BE5A30-EDFE-11D2-B933-00104B365C9F")]
    [ComVisible(false)]
    public interface IWshShell
    {
        /// <summary>
        /// Returns the shortcut as a plain object. Cast it to IWshShortcut, set its properties,
        /// then call Save to write the .lnk file.
        /// </summary>
        object CreateShortcut(string PathLink);
        string ExpandEnvironmentStrings(string Src);
        /// <summary>
        /// The argument selects which environment, such as "User", "System", "Process" or
        /// "Volatile".
        /// </summary>
        IWshEnvironment get_Environment(ref object Type);
        int Popup(string Text, ref object SecondsToWait, ref object Title, ref object Type);
        void RegDelete(string Name);
        object RegRead(string Name);
        void RegWrite(string Name, ref object Value, ref object Type);
        /// <summary>
        /// When WaitOnReturn is true, Run blocks until the command ends and returns its exit code.
        /// </summary>
        int Run(string Command, ref object WindowStyle, ref object WaitOnReturn);
        IWshCollection SpecialFolders { get; }
    }

    /// <summary>
    /// Windows Script Host shortcut.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        /// <summary>
        /// Load reads an existing shortcut file into this object. Save writes the current property
        /// values back to disk.
        /// </summary>
        void Load(string PathLink);
        void Save();
        string Arguments { get; set; }
        string Description { get; set; }
        string FullName { get; }
        string Hotkey { get; set; }
        string IconLocation { get; set; }
        string RelativePath { set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        string WorkingDirectory { get; set; }
    }
}
