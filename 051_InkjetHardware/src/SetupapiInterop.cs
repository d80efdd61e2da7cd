/*
 * Static-only P/Invoke bindings to setupapi.dll for enumerating devices, reading their registry
 * properties, deleting their registry keys and removing them, plus the Win32 constants those calls
 * take. A caller gets a set from SetupDiGetClassDevs and walks it with SetupDiEnumDeviceInfo,
 * using an SP_DEVINFO_DATA whose cbSize is set to the structure's size. The set is freed with
 * SetupDiDestroyDeviceInfoList. The private constructor keeps the class from being instantiated.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Hardware
{
    /// <summary>
    /// 访问SetupApi的API
    /// </summary>
    public sealed class SetupapiInterop
    {
        #region 常数
        /// <summary>
        /// Compare the IntPtr from SetupDiGetClassDevs with new IntPtr(INVALID_HANDLE_VALUE) to
        /// detect failure.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;

        /// <summary>
        /// Win32 success code, with the same value as NO_ERROR below.
        /// </summary>
        public const int ERROR_SUCCESS = 0;

        /// <summary>
        /// Flags for SetupDiGetClassDevs, combined with bitwise OR. For example, DIGCF_PRESENT |
        /// DIGCF_ALLCLASSES is 0x6, meaning present devices of every class.
        /// </summary>
        public const int DIGCF_PRESENT = 0x00000002;
        public const int DIGCF_ALLCLASSES = 0x00000004;
        /// <summary>
        /// Makes the call enumerate device interfaces rather than device classes.
        /// </summary>
        public const int DIGCF_DEVICEINTERFACE = 0x00000010;

        /// <summary>
        /// Property code for SetupDiGetDeviceRegistryProperty that selects the hardware ID list.
        /// </summary>
        public const int SPDRP_HARDWAREID = 0x00000001;

        public const int ERROR_INVALID_DATA = 13;

        /// <summary>
        /// Reported by GetLastError when PropertyBuffer is too small. RequiredSize then holds the
        /// byte count needed for a second call.
        /// </summary>
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
        public const int NO_ERROR = 0;

        /// <summary>
        /// Registry data-type code that can come back in PropertyRegDataType.
        /// </summary>
        public const UInt32 REG_SZ = 0x00000001;

        /// <summary>
        /// Scope and key-type values for SetupDiDeleteDevRegKey. DIREG_BOTH selects both the
        /// hardware and the software key.
        /// </summary>
        public const int DICS_FLAG_CONFIGSPECIFIC = 0x00000002;
        public const int DIREG_BOTH = 0x00000004;
        #endregion

        #region Structures
        /// <summary>
        /// 设备消息结构。
        /// </summary>
        public struct SP_DEVINFO_DATA
        {
            /// <summary>
            /// 此结构的大小（以字节为单位）。 
            /// </summary>
            public UInt32 cbSize;

            /// <summary>
            /// 与设备相关联的设备类的 GUID。 
            /// </summary>
            public Guid ClassGuid;

            /// <summary>
            /// 设备的资源标识符。 
            /// </summary>
            public UInt32 DevInst;

            /// <summary>
            /// 供内部使用；不要使用。
            /// </summary>
            public IntPtr Reserved;
        };
        #endregion

        #region Setupapi 声明

        /// <summary> 
        /// 返回代表本地计算机上已安装的设备列表的设备信息集。您可以选择柒设备类型返回一个集合。
        /// </summary> 
        /// <returns>返回代表本地计算机上已安装的设备列表的设备信息集。</returns> 
        [DllImport("setupapi.dll", SetLastError = false, CharSet = CharSet.Auto)]
        public static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, string Enumerator, IntPtr hwndParent, Int32 Flags);

        /// <summary>
        /// 释放集合
        /// </summary>
        /// <param name="hDevInfo">指向设备信息集合的句柄</param>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr hDevInfo);

        /// <summary> 
        /// 列举集合中的设备。
        /// </summary>
        /// <param name="DeviceInfoSet">指向设备信息集合的句柄</param>
        /// <param name="MemberIndex">设备信息集合中要被返回的设备索引值，此值从0开始</param>
        /// <param name="DeviceInfoData">指向准备接收设备信息的结构</param>
        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, UInt32 MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        /// <summary> 
        /// 返回指定字段的值
        /// </summary> 
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiGetDeviceRegistryProperty(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            UInt32 Property,
            out UInt32 PropertyRegDataType,
            [Out] byte[] PropertyBuffer,
            UInt32 PropertyBufferSize,
            out UInt32 RequiredSize);

        /// <summary>
        /// 删除设备的注册表项。
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiDeleteDevRegKey(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            UInt32 Scope,
            UInt32 HwProfile,
            UInt32 KeyType);

        /// <summary>
        /// 拔出指定设备
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiRemoveDevice(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData); 
        #endregion

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private SetupapiInterop() { }
    }
}
