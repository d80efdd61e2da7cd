/*
 * Passes strings and serialized objects between processes through named Windows file mappings
 * reached by P/Invoke. One side calls CreateMappedFile and keeps that handle open, since the
 * mapping lasts only while some handle to it is open. The overloads that take a name open the
 * mapping, map a whole view, copy data and then close the mapping handle. Strings are stored as
 * zero-terminated UTF-16 text; objects are stored as an 8-byte length followed by
 * DataContractSerializer output. A mapping that cannot be opened gives a silent return, an empty
 * string or null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Evdelix.Utilities
{
    public class ProcessCommunication
    {
        /// <summary>
        /// Fixed name that both processes can pass as memoryMappiedId so that they reach the same
        /// mapping.
        /// </summary>
        public static readonly string MemoryMappedID = "P703w{E230629A-01BD-44f4-A8D8-A1C81E22C85C}12345";

        public static void WriteToMemoryMappedFile(string memoryMappiedId, string arg)
        {
            using (SafeFileMappingHandle hSafeFileMapping = OpenMappedFile(memoryMappiedId))
            {
                // If no mapping can be opened under this name, the write is dropped without any
                // error.
                if (hSafeFileMapping.IsInvalid) return;

                WriteToMemoryMappedFile(hSafeFileMapping, arg);
            }
        }

        public static void WriteToMemoryMappedFile(SafeFileMappingHandle invalid, string arg)
        {
            try
            {
                // A zero offset and a zero size map the whole mapping, so the view starts at its
                // first byte.
                SafeViewOfFileHandle hSafeViewOfFile =
                    SafeNativeMethods.MapViewOfFile(invalid, (uint)SafeNativeMethods.FILE_MAP.WRITE, 0, 0, UIntPtr.Zero);
                // The terminating zero ends the text for the reader, even over a longer earlier one.
                char[] chars = (arg + "\0").ToCharArray();
                // Marshal.Copy of a char array writes two bytes per char. For example, "ab" plus
                // the terminator is 3 chars, or 6 bytes, which exactly fits a mapping created with
                // maxSize 2, since (2 + 1) * 2 = 6.
                Marshal.Copy(chars, 0, hSafeViewOfFile.DangerousGetHandle(), chars.Length);
            }
            finally
            {
            }
        }

        public static void WriteToMemoryMappedFile(string memoryMappiedId, object arg)
        {
            // Types without the serializable flag are ignored silently, even though the bytes are
            // later produced by DataContractSerializer.
            if (arg.GetType().IsSerializable)
            {
                using (SafeFileMappingHandle hSafeFileMapping = OpenMappedFile(memoryMappiedId))
                {
                    if (hSafeFileMapping.IsInvalid) return;
                    WriteToMemoryMappedFile(hSafeFileMapping, arg);
                }
            }
        }

        public static void WriteToMemoryMappedFile(SafeFileMappingHandle invalid, object arg)
        {
            // Any exception from mapping, serializing or copying is swallowed, so the caller
            // cannot tell a failed write from a successful one.
            try
            {
                SafeViewOfFileHandle hSafeViewOfFile =
                    SafeNativeMethods.MapViewOfFile(invalid, (uint)SafeNativeMethods.FILE_MAP.WRITE, 0, 0, UIntPtr.Zero);
                if (!hSafeViewOfFile.IsInvalid)
                {
                    SetData(hSafeViewOfFile, arg);
                }
            }
            catch (Exception) { }
            finally
            {
            }
        }

        // 从共享内存中读取数据
        public static string ReadStringFromMemoryMappedFile(string memoryMappiedId)
        {
            using (SafeFileMappingHandle hSafeFileMapping = OpenMappedFile(memoryMappiedId))
            {
                if (hSafeFileMapping.IsInvalid)
                {
                    return string.Empty;
                }
                return ReadStringFromMemoryMappedFile(hSafeFileMapping);
            }
        }

        public static string ReadStringFromMemoryMappedFile(SafeFileMappingHandle invalid)
        {
            try
            {
                SafeViewOfFileHandle hSafeViewOfFile =
                    SafeNativeMethods.MapViewOfFile(invalid, (uint)SafeNativeMethods.FILE_MAP.READ, 0, 0, UIntPtr.Zero);
                if (!hSafeViewOfFile.IsInvalid)
                {
                    // PtrToStringUni reads UTF-16 up to the first zero char, which is the
                    // terminator that the string writer appends.
                    return Marshal.PtrToStringUni(hSafeViewOfFile.DangerousGetHandle());
                }
            }
            finally
            { }
            // Reached only when the view cannot be mapped.
            return string.Empty;

        }

        // 从共享内存中读取数据

        public static object ReadObjectFromMemoryMappedFile(string memoryMappiedId, Type type)
        {
            using (SafeFileMappingHandle hSafeFileMapping = OpenMappedFile(memoryMappiedId))
            {
                if (hSafeFileMapping.IsInvalid)
                {
                    return null;
                }
                return ReadObjectFromMemoryMappedFile(hSafeFileMapping, type);
            }
        }

        public static object ReadObjectFromMemoryMappedFile(SafeFileMappingHandle invalid, Type type)
        {
            try
            {
                SafeViewOfFileHandle hSafeViewOfFile =
                    SafeNativeMethods.MapViewOfFile(invalid, (uint)SafeNativeMethods.FILE_MAP.READ, 0, 0, UIntPtr.Zero);
                if (!hSafeViewOfFile.IsInvalid)
                {
                    MemoryStream stream = new MemoryStream();
                    CopySharedMemoryToStream(hSafeViewOfFile, stream);

                    // This type must match the one the writer serialized; otherwise ReadObject
                    // throws and the catch turns that into null.
                    DataContractSerializer serializer = new DataContractSerializer(type);
                    return serializer.ReadObject(stream);
                }
            }
            catch { }

            return null;
        }

        public static SafeFileMappingHandle CreateMappedFile(string memoryMappiedId, int maxSize)
        {
            // (IntPtr)(-1) backs the mapping with the paging file, and 0x04 is PAGE_READWRITE. The
            // size is (maxSize + 1) * 2 bytes, so maxSize 100 gives 202 bytes. An object written
            // here needs its 8-byte prefix plus its payload to fit in the same size.
            return SafeNativeMethods.CreateFileMapping((IntPtr)(-1), IntPtr.Zero, 0x04, 0, (maxSize + 1) * 2, memoryMappiedId);
        }

        public static SafeFileMappingHandle OpenMappedFile(string memoryMappiedId)
        {
            // The mapping must already have been created by CreateMappedFile with that handle
            // still open. Both rights are requested, so one handle serves readers and writers.
            return SafeNativeMethods.OpenFileMapping((uint)(SafeNativeMethods.FILE_MAP.WRITE | SafeNativeMethods.FILE_MAP.READ), false, memoryMappiedId);
        }

        public static void SetData(SafeViewOfFileHandle hSafeViewOfFile, object obj)
        {
            MemoryStream objStream = new MemoryStream();
            DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
            serializer.WriteObject(objStream, obj);
            // This first serialization only measures the payload length for the prefix.
            long nStreamSize = objStream.Length;

            MemoryStream targetStream = new MemoryStream();
            BinaryWriter binWriter = new BinaryWriter(targetStream);
            // Write(long) emits exactly 8 bytes, so the payload starts at offset 8, as
            // CopySharedMemoryToStream expects. A 300-byte payload makes 308 bytes in total.
            binWriter.Write(nStreamSize);
            // The prefix is correct only if this second serialization produces the same number of
            // bytes as the first.
            serializer.WriteObject(targetStream, obj);
            // Rewinding is required because CopyStreamToSharedMemory reads from the stream's
            // current position.
            targetStream.Seek(0, SeekOrigin.Begin);

            CopyStreamToSharedMemory(hSafeViewOfFile, targetStream);
        }

        private static unsafe void CopyStreamToSharedMemory(SafeViewOfFileHandle hSafeViewOfFile, Stream stream)
        {
            BinaryReader binReader = new BinaryReader(stream);
            byte[] binArray = binReader.ReadBytes((int)(stream.Length));

            // Pinning keeps the array's address fixed while CopyMemory copies every byte to the
            // start of the view.
            fixed (byte* pb = binArray)
            {

                void* pMap = hSafeViewOfFile.DangerousGetHandle().ToPointer();
                byte* pDest = (byte*)pMap;
                Win32Native.CopyMemory((IntPtr)pDest, (IntPtr)pb, (int)(stream.Length + 0));
            }
        }

        private static unsafe void CopySharedMemoryToStream(SafeViewOfFileHandle hSafeViewOfFile, Stream stream)
        {
            // First 8 Bytes Present the Stream Length;
            void* pMap = hSafeViewOfFile.DangerousGetHandle().ToPointer();
            byte* pSrc = (byte*)pMap;
            long l = *((long*)pSrc); // vbLong

            // Let Stream Pointer Point to MemoryStream
            pSrc = (byte*)pMap;
            pSrc += 8; // vbLong Size
            // The length prefix alone decides how many bytes are copied after offset 8.
            byte[] byteArray = new byte[l];

            fixed (byte* pb = byteArray)
            {
                Win32Native.CopyMemory((IntPtr)pb, (IntPtr)pSrc, (int)(l + 0));
            }

            BinaryWriter binWriter = new BinaryWriter(stream);
            binWriter.Write(byteArray);
            // Rewinding lets DataContractSerializer read the payload from its first byte.
            stream.Seek(0, SeekOrigin.Begin);
        }

    }
}
