using System;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Flags of IActiveDesktop.ApplyChanges.
    /// </summary>
    [Flags]
    public enum AD_APPLY
    {
        SAVE = 0x00000001,
        HTMLGEN = 0x00000002,
        REFRESH = 0x00000004,
        ALL = SAVE | HTMLGEN | REFRESH,
        FORCE = 0x00000008,
        BUFFERED_REFRESH = 0x00000010,
        DYNAMICREFRESH = 0x00000020
    }

    /// <summary>
    /// Flags of IActiveDesktop.AddDesktopItemWithUI.
    /// </summary>
    public enum DTI_ADTIWUI
    {
        DTI_ADDUI_DEFAULT = 0x00000000,
        DTI_ADDUI_DISPSUBWIZARD = 0x00000001,
        DTI_ADDUI_POSITIONITEM = 0x00000002
    }

    /// <summary>
    /// Flags of IActiveDesktop.ModifyDesktopItem: which members of COMPONENT to apply.
    /// </summary>
    [Flags]
    public enum COMP_ELEM
    {
        TYPE = 0x00000001,
        CHECKED = 0x00000002,
        DIRTY = 0x00000004,
        NOSCROLL = 0x00000008,
        POS_LEFT = 0x00000010,
        POS_TOP = 0x00000020,
        SIZE_WIDTH = 0x00000040,
        SIZE_HEIGHT = 0x00000080,
        POS_ZINDEX = 0x00000100,
        SOURCE = 0x00000200,
        FRIENDLYNAME = 0x00000400,
        SUBSCRIBEDURL = 0x00000800,
        ORIGINAL_CSI = 0x00001000,
        RESTORED_CSI = 0x00002000,
        CURITEMSTATE = 0x00004000
    }

    /// <summary>
    /// Flags of IActiveDesktop.AddUrl.
    /// </summary>
    [Flags]
    public enum ADDURL
    {
        SILENT = 0x0001
    }

    /// <summary>
    /// Position of a desktop item.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COMPPOS
    {
        public int dwSize;
        public int iLeft;
        public int iTop;
        public int dwWidth;
        public int dwHeight;
        public int izIndex;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fCanResize;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fCanResizeX;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fCanResizeY;
        public int iPreferredLeftPercent;
        public int iPreferredTopPercent;
    }

    /// <summary>
    /// Size and state of a desktop item.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COMPSTATEINFO
    {
        public int dwSize;
        public int iLeft;
        public int iTop;
        public int dwWidth;
        public int dwHeight;
        public int dwItemState;
    }

    /// <summary>
    /// A desktop item (Active Desktop component).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct COMPONENT
    {
        public int dwSize;
        public int dwID;
        public int iComponentType;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fChecked;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fDirty;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fNoScroll;
        public COMPPOS cpPos;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszFriendlyName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2084)]
        public string wszSource;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2084)]
        public string wszSubscribedURL;
        public ITEMSTATE dwCurItemState;
        public COMPSTATEINFO csiOriginal;
        public COMPSTATEINFO csiRestored;
    }

    /// <summary>
    /// The shell's Active Desktop object (CLSID_ActiveDesktop).
    /// </summary>
    [ComImport]
    [Guid("75048700-EF1F-11D0-9888-006097DEACF9")]
    public class ActiveDesktopInterop
    {
    }
}
