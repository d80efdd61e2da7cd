/*
 * Declares shell-side COM and constant types: wallpaper styles, desktop item state bits, the
 * IActiveDesktop interface, and the flag sets for exiting Windows and for recording a shutdown
 * reason. IActiveDesktop is an IUnknown-based import, so its methods bind to native slots by
 * position, and a failing HRESULT from any call surfaces as a COMException.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    public enum WPSTYLE
    {
        CENTER = 0,
        TILE = 1,
        STRETCH = 2,
        MAX = 3,
    }

    [Flags]
    public enum ITEMSTATE
    {
        NORMAL = 1,
        FULLSCREEN = 2,
        SPLIT = 4,
        /// <summary>
        /// 7 is NORMAL | FULLSCREEN | SPLIT, the mask for the size state.
        /// </summary>
        VALIDSIZESTATEBITS = 7,
        /// <summary>
        /// Written as a signed int, -1073741817 is 0xC0000007, whose low three bits equal
        /// VALIDSIZESTATEBITS.
        /// </summary>
        VALIDSTATEBITS = -1073741817,
    }

    /// <summary>
    /// Member order must match the native vtable exactly, so inserting, removing or reordering a
    /// method makes calls land on the wrong native entry.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("F490EB00-1240-11D1-9888-006097DEACF9")]
    public interface IActiveDesktop
    {
        void ApplyChanges(AD_APPLY dwFlags);
        /// <summary>
        /// cchWallpaper must not exceed the capacity of the supplied StringBuilder, because the
        /// native side writes the path into that buffer.
        /// </summary>
        void GetWallpaper([MarshalAs(UnmanagedType.LPWStr)]StringBuilder pwszWallpaper, int cchWallpaper, int dwReserved);
        void SetWallpaper([MarshalAs(UnmanagedType.LPWStr)]string pwszWallpaper, int dwReserved);
        void GetWallpaperOptions(ref WALLPAPEROPT pwpo, int dwReserved);
        void SetWallpaperOptions([In]ref WALLPAPEROPT pwpo, int dwReserved);
        void GetPattern([MarshalAs(UnmanagedType.LPWStr)]StringBuilder pwszPattern, int cchPattern, int dwReserved);
        void SetPattern([MarshalAs(UnmanagedType.LPWStr)]string pwszPattern, int dwReserved);
        void GetDesktopItemOptions(ref COMPONENTSOPT pco, int dwReserved);
        void SetDesktopItemOptions([In]ref COMPONENTSOPT pco, int dwReserved);
        void AddDesktopItem([In]ref COMPONENT pcomp, int dwReserved);
        void AddDesktopItemWithUI(IntPtr hwnd, [In]ref COMPONENT pcomp, DTI_ADTIWUI dwFlags);
        void ModifyDesktopItem([In]ref COMPONENT pcomp, COMP_ELEM dwFlags);
        void RemoveDesktopItem([In]ref COMPONENT pcomp, int dwReserved);
        void GetDesktopItemCount(out int lpiCount, int dwReserved);
        void GetDesktopItem(int nComponent, ref COMPONENT pcomp, int dwReserved);
        void GetDesktopItemByID(IntPtr dwID, ref COMPONENT pcomp, int dwReserved);
        void GenerateDesktopItemHtml([MarshalAs(UnmanagedType.LPWStr)]string pwszFileName, [In]ref COMPONENT pcomp, int dwReserved);
        void AddUrl(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)]string pszSource, [In]ref COMPONENT pcomp, ADDURL dwFlags);
        void GetDesktopItemBySource([MarshalAs(UnmanagedType.LPWStr)]string pwszSource, ref COMPONENT pcomp, int dwReserved);
    }

    /// <summary>
    /// LogOff is 0, so HasFlag(LogOff) is true for every value; modifiers combine with an action,
    /// e.g. Reboot | Force gives 0x6.
    /// </summary>
    [Flags]
    public enum ExitWindows : uint
    {
        LogOff      = 0x00000000,
        ShutDown    = 0x00000001,
        Reboot      = 0x00000002,
        Force       = 0x00000004,
        PowerOff    = 0x00000008,
        ForceIfHung = 0x00000010,
    }

    /// <summary>
    /// A reason ORs one Major value (bits 16 and up), one Minor value (low bits) and optional
    /// flags, e.g. MajorSoftware | MinorUpgrade | FlagPlanned is 0x80030003; the uint base lets
    /// FlagPlanned's top bit fit.
    /// </summary>
    [Flags]
    public enum ShutdownReason : uint
    {
        MajorApplication            = 0x00040000,
        MajorHardware               = 0x00010000,
        MajorLegacyApi              = 0x00070000,
        MajorOperatingSystem        = 0x00020000,
        MajorOther                  = 0x00000000,
        MajorPower                  = 0x00060000,
        MajorSoftware               = 0x00030000,
        MajorSystem                 = 0x00050000,
        
        MinorBlueScreen             = 0x0000000F,
        MinorCordUnplugged          = 0x0000000b,
        MinorDisk                   = 0x00000007,
        MinorEnvironment            = 0x0000000c,
        MinorHardwareDriver         = 0x0000000d,
        MinorHotfix                 = 0x00000011,
        MinorHung                   = 0x00000005,
        MinorInstallation           = 0x00000002,
        MinorMaintenance            = 0x00000001,
        MinorMMC                    = 0x00000019,
        MinorNetworkConnectivity    = 0x00000014,
        MinorNetworkCard            = 0x00000009,
        /// <summary>
        /// MinorOther and MajorOther are both 0, so neither changes a combination, and ToString on
        /// 0 may print either name.
        /// </summary>
        MinorOther                  = 0x00000000,
        MinorOtherDriver            = 0x0000000e,
        MinorPowerSupply            = 0x0000000a,
        MinorProcessor              = 0x00000008,
        MinorReconfig               = 0x00000004,
        MinorSecurity               = 0x00000013,
        MinorSecurityFix            = 0x00000012,
        MinorSecurityFixUninstall   = 0x00000018,
        MinorServicePack            = 0x00000010,
        MinorServicePackUninstall   = 0x00000016,
        MinorTermSrv                = 0x00000020,
        MinorUnstable               = 0x00000006,
        MinorUpgrade                = 0x00000003,
        MinorWMI                    = 0x00000015,

        FlagUserDefined             = 0x40000000,
        FlagPlanned                 = 0x80000000
    }
}
