using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Inkjet.Diagnostics.Logging;

namespace ShellLib
{
	/// <summary>
	/// Represents an item in the file system.
	/// </summary>
	public sealed class ShellItem : IDisposable, IComparable<ShellItem>, IEquatable<ShellItem>
	{
		/// <summary>
		/// Constant, which contains the path to special folders.
		/// To access one of the special folders, you can use this constant with
		/// <see cref="ShellItem (string)"/>.
		/// </summary>
		public const string ControlPanelPath = @"::{26EE0668-A00A-44D7-9371-BEB064C98683}";
		/// <summary>
		/// Constant, which contains the path to special folders.
		/// To access one of the special folders, you can use this constant with
		/// <see cref="ShellItem (string)"/>.
		/// </summary>
		public const string MyComputerPath = @"::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";

		/// <summary>
		/// This enum is used to specify which Special folder to access. You can
		/// use the enum members with <see cref="GetShellItem"/>.
		/// </summary>
		public enum SpecialFolder
		{
			Desktop,
			MyComputer,
			MyDocuments,
			Personal,
			ControlPanel,
			Network,
			RecycleBin,
			MyVideo,
			MyVideos = MyVideo
		}

		/// <summary>
		/// Per-process caches filled lazily on first use; both MyComputer properties fill both
		/// fields from one SHGetFileInfo call.
		/// </summary>
		static string m_SystemFolderTypeName;
		static string m_MyComputerName;
		static string m_PersonalFolderName;
		private IShellFolder m_ParentFolder;
		private IShellFolder m_ShellFolder;
		private IntPtr m_RelativePidl;
		private IntPtr m_FullPidl;
		/// <summary>
		/// Gets the display name of the target ShellItem.
		/// </summary>
		private string m_Name;
		/// <summary>
		/// Gets the file system path of the target ShellItem.
		/// </summary>
		private string m_Path;
		/// <summary>
		/// Gets the type of the ShellItem.
		/// </summary>
		private string m_Type;
		/// <summary>
		/// Gets if this ShellItem represents a folder.
		/// </summary>
		private bool m_IsFolder;
		/// <summary>
		/// Gets if this ShellItem represents a link.
		/// </summary>
		private bool m_IsLink;
		/// <summary>
		/// Gets if this ShellItem is shared.
		/// </summary>
		private bool m_IsShared;
		/// <summary>
		/// Gets if this ShellItem is a part of the file system.
		/// </summary>
		private bool m_IsFileSystem;
		/// <summary>
		/// Gets if this ShellItem is a hidden item.
		/// </summary>
		private bool m_IsHidden;
		/// <summary>
		/// Gets if this <see cref="ShellItem"/> can be browsed.
		/// </summary>
		private bool m_IsBrowsable;
		/// <summary>
		/// Gets if this <see cref="ShellItem"/> represents the root of a volume.
		/// For example, C:\ is the root of the "C" drive.
		/// </summary>
		private bool m_IsRootFolder;
		private bool m_IsSystemFolder;
		/// <summary>
		/// Gets if this ShellItem has one or more subfolders.
		/// </summary>
		private bool m_HasSubFolder;
		/// <summary>
		/// Set after the first enumeration; later Expand calls return early unless refresh is true.
		/// </summary>
		private bool m_FoldersExpanded;
		private bool m_FilesExpanded;
		private bool m_Disposed;
		private readonly List<ShellItem> m_SubFiles = new List<ShellItem>();
		private readonly List<ShellItem> m_SubFolders = new List<ShellItem>();
		/// <summary>
		/// Guards m_Disposed and the child lists. Expand and Dispose take it, so an expansion and a
		/// disposal never interleave.
		/// </summary>
		private Object m_ObjectLock = new object();

		/// <summary>
		/// True when the relative pidl was allocated separately and must be freed.
		/// Initialze(IntPtr) clears it because SHBindToParent returns a pointer into the full pidl.
		/// </summary>
		private bool m_RelatedPidlNeedRelease = true;
		/// <summary>
		/// Used to determine, whether the file information object which is parent folder 
		/// need to be released; the file information object is COM object.
		/// </summary>
		private bool m_ParentNeedDispose;
		/// <summary>
		/// Included in NameComparer to sort file info.
		/// </summary>
		static readonly IComparer<string> NameComparer = new FilenameComparer();
		/// <summary>
		/// Used to sort; limited in 1 to 8.
		/// </summary>
		private int m_SortFlag;

		/// <summary>
		/// This constructor allows you to create a ShellItem, which doesn't represent a real
		/// file system folder. To work with the special folders, i.e. Empty Recycle Bin, pass
		/// one of the path constants to this constructor. To access special folders, there's
		/// also another method available, which is called <see cref="GetShellItem"/>. See the
		/// table of special folders for more details.
		/// </summary>
		/// <param name="path">
		/// The path to the created ShellItem. This can not be <see langword="null"/> and
		/// cannot be the empty string.
		/// </param>
		public ShellItem(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentException("path can not be null or empty.", "path");
			}
			// The parsed full pidl becomes owned by this item and is freed in DoDispose.
			IntPtr fullPidl = ShellHelper.GetPidlFromPath(path);
			Initialze(fullPidl);
		}

		/// <summary>
		/// This constructor allows you to create a ShellItem from its Full PIDL.
		/// </summary>
		/// <param name="fullPidl">Specifies the Full PIDL to the item. The PIDL must be
		/// absolute (rooted to the desktop). The caller is responsible for freeing the
		/// memory associated with the PIDL.
		/// </param>
		private ShellItem(IntPtr fullPidl)
		{
			if (fullPidl == IntPtr.Zero)
			{
				throw new ArgumentException("fullPidl can not be a null pointer.", "fullPidl");
			}
			try
			{
				Initialze(fullPidl);
			}
			catch
			{
				m_FullPidl = IntPtr.Zero;
				throw;
			}
		}

		/// <summary>
		/// This constructor allows you to create a ShellItem from its Relative PIDL. Additionally
		/// you can pass an instance of <see cref="ShellFolder"/> where the relative PIDL belongs
		/// to. Thus the framework does not need to create an instance of the parent ShellFolder.
		/// </summary>
		/// <param name="relativePidl">Specifies the Relative PIDL.</param>
		/// <param name="parentFolder">Specifies the parent <see cref="ShellFolder"/>, where this
		/// relative pidl belongs to. This must not be <see langword="null"/>.</param>
		private ShellItem(IntPtr relativePidl, IShellFolder parentFolder)
		{
			if (relativePidl == IntPtr.Zero)
			{
				throw new ArgumentException("relativePidl can not be a null pointer.", "relativePidl");
			}
			if (parentFolder == null)
			{
				throw new ArgumentException("parentFolder");
			}
			try
			{
				Initialze(relativePidl, parentFolder);
			}
			catch
			{
				m_RelativePidl = IntPtr.Zero;
				throw;
			}
		}

		/// <summary>
		/// This constructor is used to create special folders (there's a special enum provided
		/// for accessing special folders: <see cref="SpecialFolder "/>. You must not use it directly.
		/// </summary>
		/// <param name="fullPidl"></param>
		/// <param name="folder"></param>
		/// <param name="desktopOnly"></param>
		private ShellItem(IntPtr fullPidl, IShellFolder folder, bool desktopOnly)
		{
			// The desktop has no parent, so the same folder serves as both parent and own folder,
			// with an empty relative pidl. Attributes are fixed rather than queried.
			m_RelativePidl = IntPtr.Zero;
			m_FullPidl = fullPidl;
			m_ParentFolder = folder;
			m_ShellFolder = folder;
			m_IsFolder = true;
			m_IsLink = false;
			m_IsShared = false;
			m_IsFileSystem = true;
			m_IsHidden = false;
			m_HasSubFolder = true;
			m_IsBrowsable = true;
			m_IsSystemFolder = true;
			InitializeNames();
			InitializePath();
			InitializeSortFlag();
		}

		/// <summary>
		/// Intialize the ShellItem with the specified full pidl.
		/// </summary>
		/// <param name="fullPidl"></param>
		private void Initialze(IntPtr fullPidl)
		{
			m_FullPidl = fullPidl;
			IShellFolder parentFolder;
			IntPtr relativePidl;
			// relativePidl points inside m_FullPidl, so it stays valid only while the full pidl is
			// alive and must not be freed on its own.
			int hr = ShellApi.SHBindToParent(m_FullPidl, ref ComGuids.IID_IShellFolder,
				out parentFolder, out relativePidl);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Get IShellFolder instance associated with the parent folder failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			// The parent folder was created here, so this item releases it.
			m_ParentNeedDispose = true;
			// Cleared before initialisation, so a failure never frees the pointer into the full pidl.
			m_RelatedPidlNeedRelease = false;
			Initialze(relativePidl, parentFolder);
		}

		/// <summary>
		/// Intialize the ShellItem with the specified relative pidl and parent item.
		/// </summary>
		/// <param name="relativePidl"></param>
		/// <param name="parentFolder"></param>
		private void Initialze(IntPtr relativePidl, IShellFolder parentFolder)
		{
			m_RelativePidl = relativePidl;
			m_ParentFolder = parentFolder;
			// Failure is not an error: files have no IShellFolder, so m_ShellFolder stays null for
			// them.
			int hr = parentFolder.BindToObject(m_RelativePidl, IntPtr.Zero, ref ComGuids.IID_IShellFolder,
				out m_ShellFolder);
			if (ShellApi.FAILED(hr))
			{
				m_ShellFolder = null;
			}
			// Only the relative-pidl path reaches here with no full pidl, so an absolute one is
			// built from parent and child.
			if (m_FullPidl == IntPtr.Zero)
			{
				hr = ShellApi.SHGetRealIDL(parentFolder, relativePidl, out m_FullPidl);
				if (ShellApi.FAILED(hr))
				{
					// Cleared before throwing so that disposal does not free the enumerator's
					// pidl, which the caller frees in its catch.
					m_RelativePidl = IntPtr.Zero;
					string msg = string.Format("Get the full Pidl failed with {0}.", hr);
					throw new COMException(msg, hr);
				}
			}
			InitialzeProperties();
		}

		private void InitialzeProperties()
		{
			//First get the properties
			SFGAO attribs = SFGAO.BROWSABLE | SFGAO.CANRENAME | SFGAO.CONTENTSMASK | SFGAO.FILESYSTEM |
				SFGAO.FOLDER | SFGAO.HIDDEN | SFGAO.SHARE | SFGAO.STORAGE;
			// GetAttributesOf takes an array; one item is queried. attribs is in/out: on return it
			// holds which of the requested attributes apply.
			int cnt = 1;
			m_ParentFolder.GetAttributesOf(cnt, new IntPtr[] { m_RelativePidl }, ref attribs);
			//Read the attributes:
			m_IsFolder = (attribs & SFGAO.FOLDER) != 0;
			m_IsLink = (attribs & SFGAO.LINK) != 0;
			m_IsShared = (attribs & SFGAO.SHARE) != 0;
			m_IsFileSystem = (attribs & SFGAO.FILESYSTEM) != 0;
			m_IsHidden = (attribs & SFGAO.HIDDEN) != 0;
			m_HasSubFolder = (attribs & SFGAO.CONTENTSMASK) != 0;
			m_IsBrowsable = (attribs & SFGAO.BROWSABLE) != 0;
			// Order matters: InitializeSortFlag reads IsFolder, Name, Path and IsRootFolder set by
			// the previous steps.
			InitializeNames();
			InitializePath();
			InitializeSortFlag();
		}

		private void InitializeNames()
		{
			SHFILEINFO fileInfo;
			int hr = ShellApi.SHGetFileInfo(m_FullPidl, FILE_ATTRIBUTE.NONE, out fileInfo,
				StructSizes.SHFILEINFO, SHGFI.PIDL | SHGFI.TYPENAME);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Get the file info failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			m_Type = fileInfo.szTypeName;
			// A folder is treated as a system folder when its type name matches that of My
			// Computer in the current language.
			m_IsSystemFolder = (fileInfo.szTypeName == SystemFolderTypeName);
			//Now get names:
			STRRET ret;
			hr = m_ParentFolder.GetDisplayNameOf(m_RelativePidl, SHGNO.NORMAL, out ret);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Get the display name failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			StringBuilder buffer = new StringBuilder(ShellApi.MAX_PATH);
			// The result is not checked; on failure the name is whatever the buffer holds.
			ShellApi.StrRetToBuf(ref ret, m_RelativePidl, buffer, (uint)buffer.Capacity);
			m_Name = buffer.ToString();
		}

		private void InitializePath()
		{
			STRRET ret;
			// FORPARSING gives a file system path for real files, or a "::{guid}" string for
			// virtual folders.
			int hr = m_ParentFolder.GetDisplayNameOf(m_RelativePidl, SHGNO.FORPARSING, out ret);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Get the display name failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			StringBuilder buffer = new StringBuilder(ShellApi.MAX_PATH);
			ShellApi.StrRetToBuf(ref ret, m_RelativePidl, buffer, (uint)buffer.Capacity);
			m_Path = buffer.ToString();
			//Check if this is a root folder:
			m_IsRootFolder = ((m_Path.Length == 3) && (m_Path.EndsWith(":\\")));
		}

		/// <summary>
		/// While comparing the objects of <see cref="ShellItem"/>, first compare SortFlag,
		/// and limits the range of flag : 1 to 8. If ShellItem.SortFlag equals 8, 
		/// then use CompareToByName.
		/// </summary>
		private void InitializeSortFlag()
		{
			int flag;
			// Files always sort last, after every kind of folder.
			if (!IsFolder)
			{
				flag = 8;
			}
			else if (IsRootFolder)
			{
				//(c:\),(d:\)...
				flag = 1;
			}
			else if (IsSystemFolder)
			{
				if ((Name == PersonalFolderName))
				{
					//My document.
					flag = 2;
				}
				else if ((Name == MyComputerName))
				{
					//Computer.
					flag = 3;
				}
				else if (!IsBrowsable)
				{
					//My network place.
					flag = 4;
				}
				else
				{
					//Control panel, recycle bin and other system folders.
					flag = 5;
				}
			}
			else if (!IsBrowsable)
			{
				//ZIP
				flag = 6;
			}
			else
			{
				//Others ordinary folders.
				flag = 7;
			}
			m_SortFlag = flag;
		}

		#region Dispose

		/// <summary>
		/// Releases all resources used by this <see cref="ShellItem"/>.
		/// </summary>
		public void Dispose()
		{
			DoDispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Allows this <see cref="ShellItem"/> to free any resources before
		/// the object is reclaimed by the garbage collector.
		/// </summary>
		~ShellItem()
		{
			DoDispose();
		}

		/// <summary>
		/// Release all unmanaged resources.
		/// </summary>
		private void DoDispose()
		{
			// Only the flag test and set are locked, so exactly one caller, finalizer or Dispose,
			// runs the release steps.
			lock (m_ObjectLock)
			{
				if (m_Disposed)
				{
					return;
				}
				m_Disposed = true;
			}
			#region ShellFolder
			// Every release is wrapped separately so that one failure does not stop the rest of
			// the cleanup.
			try
			{
				if (m_ShellFolder != null)
				{
					Marshal.ReleaseComObject(m_ShellFolder);
					m_ShellFolder = null;
				}
			}
			catch (System.Exception)
			{
			}
			#endregion
			#region Pidls
			try
			{
				if (m_RelatedPidlNeedRelease)
				{
					if (m_RelativePidl != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(m_RelativePidl);
						m_RelativePidl = IntPtr.Zero;
						m_RelatedPidlNeedRelease = false;
					}
				}

			}
			catch (System.Exception)
			{
			}
			// The full pidl is always owned by this item, including one passed by a caller of
			// GetShellItem.
			if (m_FullPidl != IntPtr.Zero)
			{
				try
				{
					Marshal.FreeCoTaskMem(m_FullPidl);
				}
				catch (System.Exception)
				{
				}
				m_FullPidl = IntPtr.Zero;
			}
			#endregion
			#region m_ParentFolder
			try
			{
				// Children share this item's m_ShellFolder as their parent, but they have
				// m_ParentNeedDispose false and never release it.
				if (m_ParentNeedDispose)
				{
					if (m_ParentFolder != null)
					{
						Marshal.ReleaseComObject(m_ParentFolder);
						m_ParentFolder = null;
						m_ParentNeedDispose = false;
					}
				}

			}
			catch (System.Exception)
			{
			}
			#endregion
			#region SubFiles
			// Child items are disposed along with their parent, so callers must not keep using
			// SubFiles or SubFolders entries afterwards.
			foreach (ShellItem item in m_SubFiles)
			{
				try
				{
					item.Dispose();
				}
				catch (System.Exception)
				{
				}
			}
			m_SubFiles.Clear();
			#endregion
			#region SubFolders
			foreach (ShellItem item in m_SubFolders)
			{
				try
				{
					item.Dispose();
				}
				catch (System.Exception)
				{
				}
			}
			m_SubFolders.Clear();
			#endregion
		}

		#endregion

		public static string SystemFolderTypeName
		{
			get
			{
				if (m_SystemFolderTypeName == null)
				{
					IntPtr pidlPtr;
					// The My Computer pidl is not freed here. Return codes are not checked, so a
					// failure leaves the cache with empty strings.
					ShellApi.SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL.DRIVES, out pidlPtr);
					SHFILEINFO sInfo;
					ShellApi.SHGetFileInfo(pidlPtr, FILE_ATTRIBUTE.NONE, out sInfo, StructSizes.SHFILEINFO, SHGFI.DISPLAYNAME | SHGFI.PIDL | SHGFI.TYPENAME);
					m_MyComputerName = sInfo.szDisplayName;
					m_SystemFolderTypeName = sInfo.szTypeName;
				}
				return m_SystemFolderTypeName;
			}
		}

		public static string MyComputerName
		{
			get
			{
				if (m_MyComputerName == null)
				{
					IntPtr pidlPtr;
					ShellApi.SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL.DRIVES, out pidlPtr);
					SHFILEINFO sInfo;
					ShellApi.SHGetFileInfo(pidlPtr, FILE_ATTRIBUTE.NONE, out sInfo, StructSizes.SHFILEINFO, SHGFI.DISPLAYNAME | SHGFI.PIDL | SHGFI.TYPENAME);
					m_MyComputerName = sInfo.szDisplayName;
					m_SystemFolderTypeName = sInfo.szTypeName;
				}
				return m_MyComputerName;
			}
		}

		public static string PersonalFolderName
		{
			get
			{
				if (m_PersonalFolderName == null)
				{
					IntPtr pidlPtr;
					ShellApi.SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL.PERSONAL, out pidlPtr);
					SHFILEINFO sInfo;
					ShellApi.SHGetFileInfo(pidlPtr, FILE_ATTRIBUTE.NONE, out sInfo, StructSizes.SHFILEINFO, SHGFI.DISPLAYNAME | SHGFI.PIDL);
					m_PersonalFolderName = sInfo.szDisplayName;
				}
				return m_PersonalFolderName;
			}
		}

		/// <summary>
		/// Gets the display name of the target ShellItem.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// Gets the file system path of the target ShellItem.
		/// </summary>
		public string Path
		{
			get { return m_Path; }
		}

		/// <summary>
		/// Gets the type of the ShellItem.
		/// </summary>
		public string Type
		{
			get { return m_Type; }
		}

		public ShellItem Parent
		{
			get
			{
				ShellItem parent = null;
				// Works on a clone so that this item's own pidl is unchanged. ILRemoveLastID fails
				// on the desktop pidl, so the desktop has no parent and gets null.
				IntPtr parentIdList = ShellApi.ILClone(m_FullPidl);
				bool success = ShellApi.ILRemoveLastID(parentIdList);
				if (success)
				{
					try
					{
						parent = new ShellItem(parentIdList);
					}
					catch
					{
						// Ownership passes to the new item only when construction succeeds, so a
						// failure frees the clone here.
						Marshal.FreeCoTaskMem(parentIdList);
					}
				}
				else
				{
					Marshal.FreeCoTaskMem(parentIdList);
				}
				return parent;
			}
		}

		public IList<ShellItem> SubFiles
		{
			get
			{
				IList<ShellItem> retValue;
				lock (m_ObjectLock)
				{
					// A read-only view over the live list; it changes if the files are expanded
					// again.
					retValue = m_SubFiles.AsReadOnly();
				}
				return retValue;
			}
		}

		public IList<ShellItem> SubFolders
		{
			get
			{
				IList<ShellItem> retValue;
				lock (m_ObjectLock)
				{
					retValue = m_SubFolders.AsReadOnly();
				}
				return retValue;
			}
		}

		/// <summary>
		/// Gets if this ShellItem represents a folder.
		/// </summary>
		public bool IsFolder
		{
			get { return m_IsFolder; }
		}

		/// <summary>
		/// Gets if this ShellItem represents a link.
		/// </summary>
		public bool IsLink
		{
			get { return m_IsLink; }
		}

		/// <summary>
		/// Gets if this ShellItem is shared.
		/// </summary>
		public bool IsShared
		{
			get { return m_IsShared; }
		}

		/// <summary>
		/// Gets if this ShellItem is a part of the file system.
		/// </summary>
		public bool IsFileSystem
		{
			get { return m_IsFileSystem; }
		}

		/// <summary>
		/// Gets if this ShellItem is a hidden item.
		/// </summary>
		public bool IsHidden
		{
			get { return m_IsHidden; }
		}

		/// <summary>
		/// Gets if this <see cref="ShellItem"/> can be browsed.
		/// </summary>
		public bool IsBrowsable
		{
			get { return m_IsBrowsable; }
		}

		/// <summary>
		/// Gets if this <see cref="ShellItem"/> represents the root of a volume.
		/// For example, C:\ is the root of the "C" drive.
		/// </summary>
		public bool IsRootFolder
		{
			get { return m_IsRootFolder; }
		}

		public bool IsSystemFolder
		{
			get { return m_IsSystemFolder; }
		} 

		/// <summary>
		/// Gets if this ShellItem has one or more subfolders.
		/// </summary>
		public bool HasSubFolder
		{
			get { return m_HasSubFolder; }
		}

		internal int SortFlag
		{
			get { return m_SortFlag; }
		}

		/// <summary>
		/// Represents the special folder recycle bin.
		/// </summary>
		public static ShellItem RecycleBinItem
		{
			get { return ShellItem.GetShellItem(ShellItem.SpecialFolder.RecycleBin); }
		}

		/// <summary>
		/// Represents the special folder control panel.
		/// </summary>
		public static ShellItem ControlPanelItem
		{
			get { return ShellItem.GetShellItem(ShellItem.SpecialFolder.ControlPanel); }
		}

		/// <summary>
		/// Represents the special folder my computer.
		/// </summary>
		public static ShellItem MyComputerItem
		{
			get { return ShellItem.GetShellItem(ShellItem.SpecialFolder.MyComputer); }
		}

		public static ShellItem MyVideoItem
		{
			get { return ShellItem.GetShellItem(ShellItem.SpecialFolder.MyVideo); }
		}

		/// <summary>
		/// Gets the ShellItem for the specified special folder.
		/// </summary>
		/// <param name="specialFolder">
		/// Specifies the Special folder for which you want to retrieve the <see cref="ShellItem "/>.
		/// </param>
		public static ShellItem GetShellItem(SpecialFolder specialFolder)
		{
			IntPtr item;
			CSIDL idl;
			switch (specialFolder)
			{
			case SpecialFolder.Desktop:
				idl = CSIDL.DESKTOP;
				break;
			case SpecialFolder.MyComputer:
				idl = CSIDL.DRIVES;
				break;
			case SpecialFolder.MyDocuments:
				idl = CSIDL.MYDOCUMENTS;
				break;
			case SpecialFolder.Personal:
				idl = CSIDL.PERSONAL;
				break;
			case SpecialFolder.ControlPanel:
				idl = CSIDL.CONTROLS;
				break;
			case SpecialFolder.Network:
				idl = CSIDL.NETWORK;
				break;
			case SpecialFolder.RecycleBin:
				idl = CSIDL.BITBUCKET;
				break;
			case SpecialFolder.MyVideo:
				idl = CSIDL.MYVIDEO;
				break;
			default:
				idl = CSIDL.DESKTOP;
				break;
			}
			// The returned pidl is handed to the new ShellItem, which frees it. The desktop goes
			// through the special constructor because SHBindToParent has no parent for it.
			ShellApi.SHGetSpecialFolderLocation(IntPtr.Zero, idl, out item);
			if (idl == CSIDL.DESKTOP)
			{
				return new ShellItem(item, ShellHelper.DesktopFolder, true);
			}
			else
			{
				try
				{
					return new ShellItem(item);
				}
				catch
				{
					Marshal.FreeCoTaskMem(item);
					throw;
				}
			}
		}

		#region Methods

		/// <summary>
		/// Gets the thumbnail image of this <see cref="ShellItem"/>, if existing.
		/// </summary>
		/// <returns></returns>
		public Bitmap GetThumbnail(Size thumbnailSize)
		{
			return GetThumbnail(m_Path, thumbnailSize);
		}

		/// <summary>
		/// Gets the thumbnail image of the item at the specified path, if existing.
		/// </summary>
		/// <returns></returns>
		public static Bitmap GetThumbnail(string path, Size thumbnailSize)
		{
			IntPtr hBitmap = IntPtr.Zero;
			IExtractImage extractImage = null;
			IntPtr pidl = IntPtr.Zero;
			try
			{
				// Parse failures are rethrown as InvalidOperationException with the original as
				// inner exception.
				pidl = ShellHelper.GetPidlFromPath(path);
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(e.Message, e);
			}
			IShellFolder parentFolder;
			IntPtr childPidl;
			int hr = ShellApi.SHBindToParent(pidl, ref ComGuids.IID_IShellFolder, out parentFolder, out childPidl);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("SHBindToParent failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			try
			{
				IUnknown oTemp;
                // Asks the item's parent for an IExtractImage; the count of 1 matches the single
                // child pidl passed by ref.
                hr = parentFolder.GetUIObjectOf(IntPtr.Zero, 1, ref childPidl, ref ComGuids.IID_IExtractImage, IntPtr.Zero, out oTemp);
				if (ShellApi.FAILED(hr))
				{
					string msg = string.Format("GetUIObjectOf failed with {0}.", hr);
					throw new COMException(msg, hr);
				}
				extractImage = oTemp as IExtractImage;
				if (extractImage == null)
				{
					return null;
				}
				// The requested size is a hint; the extractor may return a different size.
				SIZE sz = new SIZE { cx = thumbnailSize.Width, cy = thumbnailSize.Height };
				StringBuilder pathBuffer = new StringBuilder(ShellApi.MAX_PATH, ShellApi.MAX_PATH);
				int priority = 0;
				// 32 bits per pixel requested.
				int requestedColourDepth = 0x0020;//32
				int flags = 0x0040;
				// GetLocation must precede Extract; it tells the extractor the size, depth and
				// flags to use.
				hr = extractImage.GetLocation(pathBuffer, pathBuffer.Capacity, ref priority, ref sz, requestedColourDepth, ref flags);
				if (ShellApi.FAILED(hr))
				{
					string msg = string.Format("GetLocation failed with {0}.", hr);
					throw new COMException(msg, hr);
				}
				hr = extractImage.Extract(out hBitmap);
				if (ShellApi.FAILED(hr))
				{
					string msg = string.Format("Extract failed with {0}.", hr);
					throw new COMException(msg, hr);
				}
				if (hBitmap == IntPtr.Zero)
				{
					return null;
				}
				//hBitmap will be copied to thumbnail, and then release clearly.
				Bitmap thumbnail = Image.FromHbitmap(hBitmap);
                int minLength = 2;
				// Images smaller than 2×2 are rejected with an exception rather than returned.
				if ((thumbnail.Width < minLength) || (thumbnail.Height < minLength))
				{
					string msg = string.Format("GetBitMap failed with {0}.", hr);
					throw new COMException(msg, hr);
				}
				#region Logs
				LoggerManager.Default.WriteLog("Leaving get thumbnail.", 3, LogCategory.Debug, null);
				#endregion
				return thumbnail;
			}
			finally
			{
				#region Logs
				LoggerManager.Default.WriteLog("finally " + path, 3, LogCategory.Debug, null);
				#endregion
				if (pidl != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pidl);
				}
				#region Logs
				LoggerManager.Default.WriteLog("when fullPidl != IntPtr.Zero", 3, LogCategory.Debug, null);
				#endregion  
				// Releases happen on both the success path and the exception path; the returned
				// Bitmap does not depend on any of them.
				if (parentFolder != null)
				{
					Marshal.ReleaseComObject(parentFolder);
				}
				if (hBitmap != IntPtr.Zero)
				{
					NativeMethods.DeleteObject(hBitmap);
				}
				if (extractImage != null)
				{
					Marshal.ReleaseComObject(extractImage);
				}
			}
		}

		/// <summary>
		/// Expands the sub files.
		/// </summary>
		/// <param name="windowHandle"></param>
		/// <param name="refresh"></param>
		public void ExpandFiles(IntPtr windowHandle, bool refresh)
		{
			lock (m_ObjectLock)
			{
				if (m_Disposed)
				{
					return;
				}
				if (!m_IsFolder)
				{
					return;
				}
				// Cached results are kept unless refresh is requested.
				if (m_FilesExpanded && !refresh)
				{
					return;
				}
				//else reset
				m_SubFiles.Clear();
				SHCONTF flags = SHCONTF.NONFOLDERS | SHCONTF.INCLUDEHIDDEN;
				IEnumIDList idList = null;
				try
				{
					// m_ShellFolder is null for items that are not folders in the shell; IsFolder
					// was already checked above.
					int hr = m_ShellFolder.EnumObjects(windowHandle, flags, out idList);
					if (ShellApi.FAILED(hr) || (idList == null))
					{
						string msg = string.Format("Expanding the sub file list failed with {0}.", hr);
						throw new COMException(msg, hr);
					}
					IntPtr rgelt;
					int pceltFetched;
					// Fetches one pidl at a time; S_FALSE or a count of 0 ends enumeration.
					while ((idList.Next(1, out rgelt, out pceltFetched) == ShellApi.S_OK) && (pceltFetched == 1))
					{
						try
						{
							// The child takes ownership of rgelt and frees it on dispose; if
							// construction throws, the pidl is freed here instead.
							ShellItem subShellItem = new ShellItem(rgelt, m_ShellFolder);
							m_SubFiles.Add(subShellItem);
						}
						catch
						{
							Marshal.FreeCoTaskMem(rgelt);
						}
					}
					// Sorted with CompareTo: sort flag first, then natural name order.
					m_SubFiles.Sort();
				}
				finally
				{
					if (idList != null)
					{
						Marshal.ReleaseComObject(idList);
					}
				}
				m_FilesExpanded = true;
			}
		}

		/// <summary>
		/// Expands the sub folders.
		/// </summary>
		/// <param name="windowHandle"></param>
		/// <param name="refresh"></param>
		public void ExpandFolders(IntPtr windowHandle, bool refresh)
		{
			lock (m_ObjectLock)
			{
				if (m_Disposed)
				{
					return;
				}
				if (!m_IsFolder)
				{
					return;
				}
				if (m_FoldersExpanded && !refresh)
				{
					return;
				}
				//else reset
				m_SubFolders.Clear();
				SHCONTF flags = SHCONTF.FOLDERS | SHCONTF.INCLUDEHIDDEN;
				IEnumIDList idList = null;
				try
				{
					int hr = m_ShellFolder.EnumObjects(windowHandle, flags, out idList);
					if (ShellApi.FAILED(hr) || (idList == null))
					{
						string msg = string.Format("Expanding the sub file list failed with {0}.", hr);
						throw new COMException(msg, hr);
					}
					IntPtr rgelt;
					int pceltFetched;
					while ((idList.Next(1, out rgelt, out pceltFetched) == ShellApi.S_OK) && (pceltFetched == 1))
					{
						try
						{
							ShellItem sub = new ShellItem(rgelt, m_ShellFolder);
							// Links are left out of the folder list, except one with a fixed
							// display name. The skipped item is not disposed here.
							if (sub.IsLink && !sub.Name.Equals("Velneto Flash Drive"))
							{
								continue;
							}
							m_SubFolders.Add(sub);
						}
						catch
						{
							Marshal.FreeCoTaskMem(rgelt);
						}
					}
					m_SubFolders.Sort();
				}
				finally
				{
					if (idList != null)
					{
						Marshal.ReleaseComObject(idList);
					}
				}
				m_FoldersExpanded = true;
			}
		}

		public void SkipAllInvalidSubFolders()
		{
			// Each step only filters the already expanded SubFolders, so call ExpandFolders first.
			SkipCompressedSubFolders();
			SkipRecycleBin();
			SkipControlPanel();
		}

		/// <summary>
		/// Skips the compressed sub folders.
		/// </summary>
		public void SkipCompressedSubFolders()
		{
			List<ShellItem> removes = new List<ShellItem>();
			string subPath;
			foreach (ShellItem sub in m_SubFolders)
			{
				subPath = sub.Path;
				if (string.IsNullOrEmpty(subPath))
				{
					continue;
				}
				// Only entries whose path ends in ".zip" and exist as files are removed, so a real
				// directory named "x.zip" stays.
				if (!subPath.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase))
				{
					continue;
				}
				if (!File.Exists(subPath))
				{
					continue;
				}
				removes.Add(sub);
			}
			foreach (ShellItem remove in removes)
			{
				m_SubFolders.Remove(remove);
			}
		}

		/// <summary>
		/// Skips the recycle bin.
		/// </summary>
		public void SkipRecycleBin()
		{
			// Applies only to the item with no parent, the desktop, where the Recycle Bin appears.
			if (Parent != null)
			{
				return;
			}
			List<ShellItem> removes = new List<ShellItem>();
			foreach (ShellItem sub in m_SubFolders)
			{
				// Each access of RecycleBinItem builds a new ShellItem.
				if (sub.Equals(ShellItem.RecycleBinItem))
				{
					removes.Add(sub);
				}
			}
			foreach (ShellItem remove in removes)
			{
				m_SubFolders.Remove(remove);
			}
		}

		/// <summary>
		/// Skips the control panel.
		/// </summary>
		public void SkipControlPanel()
		{
			//Only handle root folders such as Desktop.
			if ((Parent != null) && !this.Equals(ShellItem.MyComputerItem))
			{
				return;
			}
			ShellItem controlPanelItem = null;
			foreach (ShellItem sub in m_SubFolders)
			{
				if (((sub.Path != null) && sub.Path.StartsWith(ShellItem.ControlPanelPath))
					|| (sub.Equals(ShellItem.ControlPanelItem)))
				{
					controlPanelItem = sub;
					break;
				}
			}
			// List.Remove returns false and does nothing when no match was found and the argument
			// is null.
			m_SubFolders.Remove(controlPanelItem);
		}

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to the current <see cref="ShellItem"/>.
		/// </summary>
		/// <param name="other">
		/// The <see cref="object"/> to compare with the current <see cref="ShellItem"/>.
		/// </param>
		/// <returns>
		/// True if the specified object is equal to the current <see cref="ShellItem"/>.
		/// </returns>
		public bool Equals(ShellItem other)
		{
			if (other == null)
			{
				return false;
			}
			// Pidl comparison first; then a case-insensitive path comparison catches the same
			// target reached through different pidls.
			bool isEqual = ShellHelper.IsPidlEqual(m_FullPidl, other.m_FullPidl);
			if (isEqual)
			{
				return true;
			}
			if (string.IsNullOrEmpty(Path))
			{
				return false;
			}
			return string.Compare(Path, other.Path, true) == 0;
		}

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="ShellItem"/>.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
		{
			return m_Name;
		}

		public override bool Equals(object obj)
		{
			ShellItem o = obj as ShellItem;
			return (o != null) && Equals(o);
		}

		public override int GetHashCode()
		{
			// The hash uses the display name, while Equals can match by pidl or path. Items that
			// are equal but have different display names hash differently.
			return Name.GetHashCode();
		}
		#endregion

		public int CompareTo(ShellItem other)
		{
			if (other == null)
			{
				// Null sorts after every item.
				return -1;
			}
			if (SortFlag != other.SortFlag)
			{
				return SortFlag - other.SortFlag;
			}
			//Is root folder.
			if (IsRootFolder)
			{
				// Drive roots are ordered by path, e.g. "C:\" before "D:\", since their display
				// names carry labels.
				return NameComparer.Compare(Path, other.Path);
			}
			return NameComparer.Compare(Name, other.Name);
		}
	}
	/// <summary>
	/// Contains structures sizes
	/// </summary>
	public static class StructSizes
	{
		///<summary>
		/// Gets the SHFILEINFO struct size.
		/// </summary>
		public static readonly int SHFILEINFO = Marshal.SizeOf(typeof(SHFILEINFO));
	}
}
