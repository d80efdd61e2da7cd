/*
 * Declares two sequential-layout structs for passing desktop wallpaper and component options to
 * native code. Each has a SizeOf field holding its marshaled size.
 */
using System;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    /// <summary>
    /// 用于设置Desktop WallPaper
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WALLPAPEROPT
    {
        public Int32 dwSize;
        public WPSTYLE dwStyle;
        /// <summary>
        /// Static fields are not part of the instance layout, so this size counts only dwSize and
        /// dwStyle.
        /// </summary>
        public static readonly Int32 SizeOf = Marshal.SizeOf(typeof(WALLPAPEROPT));
    }


    /// <summary>
    /// 用于描述Desktop 组件结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COMPONENTSOPT
    {
        public Int32 dwSize;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fEnableComponents;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fActiveDesktop;
        public static readonly Int32 SizeOf = Marshal.SizeOf(typeof(COMPONENTSOPT));
    }
}
