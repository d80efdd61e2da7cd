/*
 * Turns raw TWAIN data in unmanaged memory into boxed managed values. Read expects a 16-bit type
 * code at the pointer and the value two bytes after it, while ReadWithType takes the type
 * separately and looks it up in a table of reader delegates filled once in the constructor. Only
 * boolean, Fix32, 16-bit unsigned and 32-character string types have readers; any other type code
 * throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Inkjet.Scanning.Twain
{
    internal class TwainDataMemoryReader
    {
        private delegate object ReadDelegate(IntPtr pointer);

        /// <summary>
        /// Maps each supported TWAIN type code to the delegate that decodes it; a code missing here
        /// is what makes ReadWithType throw.
        /// </summary>
        private Dictionary<TwainType, ReadDelegate> m_ReadMethods = new Dictionary<TwainType, ReadDelegate>();

        public TwainDataMemoryReader()
        {
            InitializeWriterMethods();
        }

        private void InitializeWriterMethods()
        {
            m_ReadMethods[(TwainType)TwainConstants.TWTY_BOOL] = ReadBoolean;
            m_ReadMethods[(TwainType)TwainConstants.TWTY_FIX32] = ReadFix32;
            m_ReadMethods[(TwainType)TwainConstants.TWTY_UINT16] = ReadUInt16;
            m_ReadMethods[(TwainType)TwainConstants.TWTY_STR32] = ReadStr32;            
        }

        /// <summary>
        /// Layout example: if the short at pointer holds the UINT16 type code, the value comes from
        /// the two bytes at pointer + 2 and is returned boxed as ushort.
        /// </summary>
        public object Read(IntPtr pointer)
        {
            if (pointer == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be zero.", "pointer");
            }

            unsafe
            {
                TwainType dataType;
                short* typePointer = (short*)pointer;
                dataType = (TwainType)(*typePointer);
                IntPtr dataPointer = new IntPtr(pointer.ToInt32() + 2);
                return ReadWithType(dataType, dataPointer);
            }
        }

        public object ReadWithType(TwainType dataType, IntPtr pointer)
        {            
            // TryGetValue leaves the delegate null when the key is absent, so the null check below
            // is the unsupported-type path.
            m_ReadMethods.TryGetValue(dataType, out ReadDelegate methodDelegate);
            if (methodDelegate == null)
            {
                throw new ArgumentException("Data is not supported.", "pointer");
            }

            return methodDelegate(pointer);
        }

        private object ReadBoolean(IntPtr pointer)
        {
            bool readValue;
            unsafe
            {
                byte* valuePointer = (byte*)pointer;
                // Only one byte is read, and any nonzero byte counts as true, so 1 and 255 both
                // give true.
                if (*valuePointer == 0)
                    readValue = false;
                else
                    readValue = true;
            }
            return readValue;
        }

        private object ReadFix32(IntPtr pointer)
        {
            unsafe
            {
                // A Fix32 is stored as a signed 16-bit whole part followed by an unsigned 16-bit
                // fraction at offset 2; TwainFix32.ToFloat combines them and its result is
                // returned boxed.
                short* shortPointer = (short*)pointer;
                TwainFix32 result = new TwainFix32();
                result.Whole = *shortPointer;
                ushort* ushortPointer = (ushort*)((IntPtr)shortPointer + 2);
                result.Frac = *ushortPointer;
                return result.ToFloat();
            }
        }

        private object ReadUInt16(IntPtr pointer)
        {
            unsafe
            {
                ushort* ushortPointer = (ushort*)pointer;
                return *ushortPointer;
            }
        }

        private object ReadStr32(IntPtr pointer)
        {
            TwainStr32 result = new TwainStr32();

            unsafe
            {
                // PtrToStringAnsi stops at the first zero byte, ASCII encoding turns characters
                // outside ASCII into '?', and the zero written after the copied bytes keeps the
                // string terminated inside the fixed buffer.
                string name = Marshal.PtrToStringAnsi(pointer);
                byte[] buffer = ASCIIEncoding.ASCII.GetBytes(name);
                Marshal.Copy(buffer, 0, new IntPtr(result.value), name.Length);
                result.value[name.Length] = 0;
                return result;
            }
        }
    }
}
