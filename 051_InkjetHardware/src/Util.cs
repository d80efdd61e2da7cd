namespace Inkjet.Hardware
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    using Inkjet.Configuration;
    using Microsoft.Win32;

    public static class Util
    {
        /// <summary>
        /// Gets the InstallDir value from the registry key named by the product setting 
        /// SoftwareRegKeyPath under HKEY_LOCAL_MACHINE. The path is used exactly as configured.
        /// Any error while reading the registry is rethrown with the key path in the message.
        /// </summary>
        /// <returns>the install directory with a trailing backslash.</returns>
        public static string GetInstallDirectory()
        {
            string regPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", String.Empty);
            try
            {
                using (RegistryKey _baseRegKey = Registry.LocalMachine.OpenSubKey(regPath, false))
                {
                    string val = String.Empty;
                    if (_baseRegKey != null)
                    {
                        val = _baseRegKey.GetValue("InstallDir", "").ToString();
                    }
                    // A missing key or value gives an empty string here, so the result is a lone
                    // backslash rather than an exception.
                    if (!val.EndsWith("\\"))
                    {
                        val += "\\";
                    }
                    return val;
                }
            }
            catch (Exception e)
            {
                throw new Exception(
                    String.Format("Could not find InstallDir at: {0}", regPath),
                    e
                    );
            }
        }

        public static T CreateDataObject<T>(byte[] dataBuffer) where T : struct
        {
            // Pinning keeps the collector from moving the array while PtrToStructure reads it. The
            // buffer must hold at least Marshal.SizeOf(T) bytes.
            GCHandle handle = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
            IntPtr buffer = handle.AddrOfPinnedObject();

            T pkt = (T)Marshal.PtrToStructure(buffer, typeof(T));
            handle.Free();

            return pkt;
        }

        public static byte[] StructureToByteArray(object obj)
        {
            int len = Marshal.SizeOf(obj);

            byte[] arrRet = new byte[len];
            IntPtr ptr = Marshal.AllocHGlobal(len);

            // false because freshly allocated memory holds no earlier structure whose fields need
            // releasing.
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, arrRet, 0, len);
            Marshal.FreeHGlobal(ptr);
            return arrRet;
        }

        public static byte[] StrToByteArray(string str)
        {
            // Encoding.Default is the machine's ANSI code page on .NET Framework, so bytes vary by
            // system. Characters outside that code page do not round-trip through ByteArrayToStr.
            return System.Text.Encoding.Default.GetBytes(str);
        }

        public static string ByteArrayToStr(byte[] array)
        {
            return System.Text.Encoding.Default.GetString(array);
        }
    }
}
