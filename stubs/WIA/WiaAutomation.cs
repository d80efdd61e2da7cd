// Stand-in for the WIA Automation 2.0 library (wiaaut.dll, namespace WIA), which does not exist
// off Windows. Written from its callers in 054 (WiaUtilites, WiaUtility). It serves image files
// from a local folder: every sub-folder of the root is one connected camera device, its files and
// sub-folders are the device's items. The root is $WIA_STUB_ROOT, else <program folder>/WIA. A
// file "description.txt" in a device folder gives the device's Description (else the folder name).
// Creating or deleting a device folder raises the connect / disconnect events. Only the device
// manager is a COM object (callers release it); the other objects are plain classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    /// <summary>Lets the compiler emit a module initializer (net48 has no such attribute).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace WIA
{
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3
    }

    [Flags]
    public enum WiaItemFlag
    {
        FreeItemFlag = 0,
        ImageItemFlag = 1,
        FileItemFlag = 2,
        FolderItemFlag = 4,
        RootItemFlag = 8,
        TransferItemFlag = 0x2000
    }

    public static class FormatID
    {
        public const string wiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
        public const string wiaFormatPNG = "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}";
        public const string wiaFormatGIF = "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}";
        public const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
        public const string wiaFormatTIFF = "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}";

        internal static string FromExtension(string ext)
        {
            switch (ext.TrimStart('.').ToLowerInvariant())
            {
                case "bmp": return wiaFormatBMP;
                case "png": return wiaFormatPNG;
                case "gif": return wiaFormatGIF;
                case "jpg": case "jpeg": return wiaFormatJPEG;
                case "tif": case "tiff": return wiaFormatTIFF;
                default: return "{00000000-0000-0000-0000-000000000000}";
            }
        }
    }

    public class Property
    {
        private readonly object m_Value;

        internal Property(string name, object value)
        {
            Name = name;
            m_Value = value;
        }

        public string Name { get; private set; }

        public object get_Value() { return m_Value; }
    }

    public class Properties : IEnumerable
    {
        private readonly List<Property> m_List = new List<Property>();

        internal void Add(string name, object value) { m_List.Add(new Property(name, value)); }

        public int Count { get { return m_List.Count; } }

        private Property Find(object index)
        {
            if (index is int) return m_List[(int)index - 1];
            return m_List.FirstOrDefault(p => p.Name == (string)index);
        }

        public bool Exists(ref object Index) { return Find(Index) != null; }

        public Property get_Item(ref object Index)
        {
            Property p = Find(Index);
            if (p == null) throw new ArgumentException("No such property: " + Index);
            return p;
        }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    /// <summary>Holds the BinaryData property apart from the get_BinaryData method the
    /// callers also use (one type can not have both).</summary>
    public abstract class VectorData
    {
        protected byte[] m_Bytes;

        public object BinaryData { get { return m_Bytes; } }
    }

    /// <summary>A list of values; here bytes of a file, or a time stamp.</summary>
    public class Vector : VectorData, IEnumerable
    {
        internal Vector(byte[] bytes) { m_Bytes = bytes; }

        internal Vector(DateTime date) { Date = date; m_Bytes = new byte[0]; }

        public DateTime Date { get; set; }

        public int Count { get { return m_Bytes.Length; } }

        public object get_BinaryData() { return m_Bytes; }

        /// <summary>The bytes read as an image file (the thumbnail data holds a PNG).</summary>
        public ImageFile get_ImageFile(int Width, int Height) { return new ImageFile(m_Bytes, "png"); }

        public IEnumerator GetEnumerator() { return m_Bytes.GetEnumerator(); }
    }

    public class ImageFile
    {
        private readonly byte[] m_Data;

        internal ImageFile(byte[] data, string extension)
        {
            m_Data = data;
            FileExtension = extension;
            using (var ms = new MemoryStream(data))
            using (var image = Image.FromStream(ms))
            {
                Width = image.Width;
                Height = image.Height;
            }
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public string FileExtension { get; private set; }
        public Vector FileData { get { return new Vector(m_Data); } }

        /// <summary>Writes the file; like WIA it refuses to overwrite an existing one.</summary>
        public void SaveFile(string Filename)
        {
            using (var fs = new FileStream(Filename, FileMode.CreateNew))
            {
                fs.Write(m_Data, 0, m_Data.Length);
            }
        }
    }

    public interface IItem
    {
        string ItemID { get; }
        Items Items { get; }
        Properties Properties { get; }
        object Transfer(string FormatID);
    }

    /// <summary>A file or folder of a device folder; its ItemID is "deviceID\relative\path".</summary>
    public class Item : IItem
    {
        private readonly string m_Path;
        private readonly string m_DeviceId;
        private readonly string m_DeviceRoot;

        internal Item(string deviceId, string deviceRoot, string path)
        {
            m_DeviceId = deviceId;
            m_DeviceRoot = deviceRoot;
            m_Path = path;
        }

        public string ItemID
        {
            get { return m_DeviceId + "\\" + m_Path.Substring(m_DeviceRoot.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\'); }
        }

        public Items Items
        {
            get { return Directory.Exists(m_Path) ? new Items(m_DeviceId, m_DeviceRoot, m_Path) : new Items(); }
        }

        public Properties Properties
        {
            get
            {
                var props = new Properties();
                bool folder = Directory.Exists(m_Path);
                props.Add("Item Name", folder ? Path.GetFileName(m_Path) : Path.GetFileNameWithoutExtension(m_Path));
                props.Add("Full Item Name", ItemID);
                props.Add("Item Flags", folder ? (int)WiaItemFlag.FolderItemFlag
                    : (int)(WiaItemFlag.ImageItemFlag | WiaItemFlag.FileItemFlag | WiaItemFlag.TransferItemFlag));
                props.Add("Item Time Stamp", new Vector(folder ? Directory.GetLastWriteTime(m_Path) : File.GetLastWriteTime(m_Path)));
                if (!folder)
                {
                    props.Add("Filename extension", Path.GetExtension(m_Path).TrimStart('.'));
                    props.Add("Item Size", (int)new FileInfo(m_Path).Length);
                    props.Add("Format", WIA.FormatID.FromExtension(Path.GetExtension(m_Path)));
                    AddThumbnail(props);
                }
                return props;
            }
        }

        private void AddThumbnail(Properties props)
        {
            try
            {
                using (var image = Image.FromFile(m_Path))
                {
                    float scale = Math.Min(1f, 160f / Math.Max(image.Width, image.Height));
                    int w = Math.Max(1, (int)(image.Width * scale));
                    int h = Math.Max(1, (int)(image.Height * scale));
                    using (var thumb = new Bitmap(image, w, h))
                    using (var ms = new MemoryStream())
                    {
                        thumb.Save(ms, ImageFormat.Png);
                        props.Add("Thumbnail Data", new Vector(ms.ToArray()));
                        props.Add("Thumbnail Width", w);
                        props.Add("Thumbnail Height", h);
                    }
                }
            }
            catch (Exception)
            {
                // Not an image: the item has no thumbnail.
            }
        }

        /// <summary>
        /// FormatID is ignored in this stub, so the file's bytes always come back in the file's own
        /// format. WIA instead transfers the item in the format that is asked for.
        /// </summary>
        public object Transfer(string FormatID)
        {
            return new ImageFile(File.ReadAllBytes(m_Path), Path.GetExtension(m_Path).TrimStart('.'));
        }
    }

    public class Items : IEnumerable
    {
        private readonly List<Item> m_List = new List<Item>();

        internal Items() { }

        internal Items(string deviceId, string deviceRoot, string folder)
        {
            foreach (string dir in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
            {
                m_List.Add(new Item(deviceId, deviceRoot, dir));
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileName(file) != DeviceInfo.DescriptionFile)
                {
                    m_List.Add(new Item(deviceId, deviceRoot, file));
                }
            }
        }

        public int Count { get { return m_List.Count; } }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class Device
    {
        private readonly string m_Root;

        internal Device(string deviceId, string root)
        {
            DeviceID = deviceId;
            m_Root = root;
        }

        public string DeviceID { get; private set; }

        /// <summary>
        /// Every device is reported as a camera in this stub. WIA reports each device's real type.
        /// </summary>
        public WiaDeviceType Type { get { return WiaDeviceType.CameraDeviceType; } }

        public Items Items { get { return new Items(DeviceID, m_Root, m_Root); } }

        /// <summary>The item with that ItemID, or null.</summary>
        public Item GetItem(string ItemID)
        {
            string prefix = DeviceID + "\\";
            if (ItemID == null || !ItemID.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) return null;
            string rel = ItemID.Substring(prefix.Length).Replace('\\', Path.DirectorySeparatorChar);
            string path = Path.Combine(m_Root, rel);
            if (rel.Split(Path.DirectorySeparatorChar).Contains("..") || (!File.Exists(path) && !Directory.Exists(path))) return null;
            return new Item(DeviceID, m_Root, path);
        }
    }

    public class DeviceInfo
    {
        internal const string DescriptionFile = "description.txt";
        private readonly string m_Root;

        internal DeviceInfo(string root)
        {
            m_Root = root;
            DeviceID = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\" + Path.GetFileName(root);
        }

        public string DeviceID { get; private set; }

        public WiaDeviceType Type { get { return WiaDeviceType.CameraDeviceType; } }

        public Properties Properties
        {
            get
            {
                var props = new Properties();
                string descFile = Path.Combine(m_Root, DescriptionFile);
                string desc = File.Exists(descFile) ? File.ReadAllLines(descFile).FirstOrDefault() ?? "" : Path.GetFileName(m_Root);
                props.Add("Unique Device ID", DeviceID);
                props.Add("Name", Path.GetFileName(m_Root));
                props.Add("Description", desc.Trim());
                props.Add("Type", (int)Type);
                return props;
            }
        }

        public Device Connect()
        {
            if (!Directory.Exists(m_Root)) throw new InvalidOperationException("The device is not connected.");
            return new Device(DeviceID, m_Root);
        }
    }

    [ComVisible(true)]
    public class DeviceInfos : IEnumerable
    {
        private readonly List<DeviceInfo> m_List;

        internal DeviceInfos(IEnumerable<DeviceInfo> list) { m_List = list.ToList(); }

        public int Count { get { return m_List.Count; } }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public delegate void _IDeviceManagerEvents_OnEventEventHandler(
        [MarshalAs(UnmanagedType.BStr)] string EventID, [MarshalAs(UnmanagedType.BStr)] string DeviceID, [MarshalAs(UnmanagedType.BStr)] string ItemID);

    [ComImport, Guid("73856D9A-2720-487A-A584-21D5774E9D0F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceManager
    {
        DeviceInfos DeviceInfos { [return: MarshalAs(UnmanagedType.IUnknown)] get; }
        void RegisterEvent([MarshalAs(UnmanagedType.BStr)] string EventID, [MarshalAs(UnmanagedType.BStr)] string DeviceID = "*");
        void UnregisterEvent([MarshalAs(UnmanagedType.BStr)] string EventID, [MarshalAs(UnmanagedType.BStr)] string DeviceID = "*");
        event _IDeviceManagerEvents_OnEventEventHandler OnEvent;
    }

    /// <summary>
    /// The device manager is a COM object, as callers release it with Marshal.ReleaseComObject:
    /// creating it gives a runtime-callable wrapper over DeviceManager (see WiaModule).
    /// </summary>
    [ComImport, Guid("E1C5D730-7E97-4D8A-9E42-BBAE87C2059F"), ClassInterface(ClassInterfaceType.None)]
    public class DeviceManagerClass : IDeviceManager
    {
        public virtual extern DeviceInfos DeviceInfos
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void RegisterEvent([MarshalAs(UnmanagedType.BStr)] string EventID, [MarshalAs(UnmanagedType.BStr)] string DeviceID = "*");

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void UnregisterEvent([MarshalAs(UnmanagedType.BStr)] string EventID, [MarshalAs(UnmanagedType.BStr)] string DeviceID = "*");

        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern event _IDeviceManagerEvents_OnEventEventHandler OnEvent;
    }

    /// <summary>Creates DeviceManagerClass objects over a DeviceManager, as the COM class
    /// factory would; registered when Stubs.dll loads.</summary>
    internal static class WiaModule
    {
        [ModuleInitializer]
        internal static void Register()
        {
            FieldInfo field = typeof(ExtensibleClassFactory).GetField("hashtable", BindingFlags.NonPublic | BindingFlags.Static);
            if (field != null)
            {
                ((Hashtable)field.GetValue(null))[typeof(DeviceManagerClass)] = (ObjectCreationDelegate)(outer =>
                    Marshal.GetComInterfaceForObject(new DeviceManager(), typeof(IDeviceManager)));
            }
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class DeviceManager : IDeviceManager
    {
        internal const string ConnectedEventId = "{A28BBADE-64B6-11D2-A231-00C04FA31809}";
        internal const string DisconnectedEventId = "{143E4E83-6497-11D2-A231-00C04FA31809}";
        private readonly HashSet<string> m_Registered = new HashSet<string>();
        private FileSystemWatcher m_Watcher;

        /// <summary>The folder whose sub-folders are the devices.</summary>
        public static string RootFolder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("WIA_STUB_ROOT");
                return string.IsNullOrEmpty(root) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WIA") : root;
            }
        }

        public DeviceInfos DeviceInfos
        {
            get
            {
                string root = RootFolder;
                var list = Directory.Exists(root)
                    ? Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal).Select(d => new DeviceInfo(d))
                    : Enumerable.Empty<DeviceInfo>();
                return new DeviceInfos(list);
            }
        }

        public event _IDeviceManagerEvents_OnEventEventHandler OnEvent;

        /// <summary>
        /// DeviceID is ignored in this stub, so a registered event fires for every device folder.
        /// WIA limits the event to the named device unless "*" is passed.
        /// </summary>
        public void RegisterEvent(string EventID, string DeviceID = "*")
        {
            m_Registered.Add(EventID);
            if (m_Watcher == null && Directory.Exists(RootFolder))
            {
                m_Watcher = new FileSystemWatcher(RootFolder) { IncludeSubdirectories = false };
                m_Watcher.Created += (s, e) => Raise(ConnectedEventId, e.FullPath);
                m_Watcher.Renamed += (s, e) => Raise(ConnectedEventId, e.FullPath);
                m_Watcher.Deleted += (s, e) => Raise(DisconnectedEventId, e.FullPath);
                m_Watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// DeviceID is ignored here as well. Removing an EventID stops that event for all devices
        /// at once.
        /// </summary>
        public void UnregisterEvent(string EventID, string DeviceID = "*")
        {
            m_Registered.Remove(EventID);
        }

        private void Raise(string eventId, string deviceFolder)
        {
            var handler = OnEvent;
            if (handler != null && m_Registered.Contains(eventId))
            {
                handler(eventId, new DeviceInfo(deviceFolder).DeviceID, string.Empty);
            }
        }
    }

    public interface ICommonDialog
    {
        Device ShowSelectDevice(WiaDeviceType DeviceType, bool AlwaysSelectDevice, bool CancelError);
        object ShowAcquisitionWizard(Device Device);
    }

    /// <summary>The device picker takes the first device of the type; the wizard copies the
    /// device's images into My Pictures.</summary>
    public class CommonDialogClass : ICommonDialog
    {
        /// <summary>
        /// No dialog is shown in this stub and AlwaysSelectDevice is ignored: the first device of
        /// the type is taken. WIA lets the user choose when AlwaysSelectDevice is true or when more
        /// than one device matches.
        /// </summary>
        public Device ShowSelectDevice(WiaDeviceType DeviceType, bool AlwaysSelectDevice, bool CancelError)
        {
            foreach (DeviceInfo info in new DeviceManagerClass().DeviceInfos)
            {
                if (DeviceType == WiaDeviceType.UnspecifiedDeviceType || info.Type == DeviceType)
                {
                    return info.Connect();
                }
            }
            if (CancelError) throw new InvalidOperationException("No WIA device is connected.");
            return null;
        }

        public object ShowAcquisitionWizard(Device Device)
        {
            string target = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (string.IsNullOrEmpty(target)) target = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Directory.CreateDirectory(target);
            Copy(Device.Items, target);
            return null;
        }

        private static void Copy(Items items, string target)
        {
            foreach (Item item in items)
            {
                if (item.Items.Count > 0) Copy(item.Items, target);
                object flags = "Item Flags";
                if (((int)item.Properties.get_Item(ref flags).get_Value() & (int)WiaItemFlag.FolderItemFlag) != 0) continue;
                object name = "Item Name", ext = "Filename extension";
                string file = Path.Combine(target, item.Properties.get_Item(ref name).get_Value() + "." + item.Properties.get_Item(ref ext).get_Value());
                if (!File.Exists(file)) ((ImageFile)item.Transfer(null)).SaveFile(file);
            }
        }
    }

    public class CommonDialog : CommonDialogClass
    {
    }
}
