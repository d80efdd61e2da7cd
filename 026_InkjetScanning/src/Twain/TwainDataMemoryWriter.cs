/*
 * Encodes managed values into unmanaged memory in the layout TWAIN capability containers use.
 * Write stores a 16-bit type code from TwainTypeUtility and then hands the value to
 * WriteWithoutType at offset 2, which picks a writer delegate by the value's exact runtime type
 * from a table built in the constructor. Floats go out as Fix32 pairs, while frames and
 * 32-character strings are written field by field at fixed offsets. A null value, a zero pointer
 * or a type without a writer throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    internal class TwainDataMemoryWriter
    {
        private delegate void WriteDelegate(object dataObject, IntPtr pointer);

        /// <summary>
        /// Keys are exact runtime types, so a boxed short, long, double or enum value has no entry
        /// and is rejected even where it could convert.
        /// </summary>
        private Dictionary<Type, WriteDelegate> m_WriteMethods = new Dictionary<Type, WriteDelegate>();

        public TwainDataMemoryWriter()
        {
            InitializeWriterMethods();
        }

        private void InitializeWriterMethods()
        {
            m_WriteMethods[typeof(byte)] = WriteByte;
            m_WriteMethods[typeof(ushort)] = WriteUInt16;
            m_WriteMethods[typeof(uint)] = WriteUInt32;
            m_WriteMethods[typeof(bool)] = WriteBoolean;
            m_WriteMethods[typeof(float)] = WriteSingle;
            m_WriteMethods[typeof(TwainFrame)] = WriteFrame;
            m_WriteMethods[typeof(int)] = WriteInt32;
            m_WriteMethods[typeof(TwainStr32)] = WriteStr32;
        }

        /// <summary>
        /// The caller's buffer must hold the 2-byte code plus the value: 2 + 4 = 6 bytes for a
        /// float, 2 + 20 = 22 for a TwainFrame.
        /// </summary>
        public void Write(object dataObject, IntPtr pointer)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            if (pointer == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be zero.", "pointer");
            }

            TwainType twainType = TwainTypeUtility.GetTwainTypeFromType(dataObject.GetType());
            // The type code comes first so TwainDataMemoryReader.Read can take it from the first
            // two bytes and find the value at offset 2.
            Marshal.WriteInt16(pointer, 0, (short)twainType);
            IntPtr dataPointer = new IntPtr(pointer.ToInt32() + 2);
            WriteWithoutType(dataObject, dataPointer);
        }

        public void WriteWithoutType(object dataObject, IntPtr pointer)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            if (pointer == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be zero.", "pointer");
            }

            // A missing key leaves methodDelegate null, which the check below turns into an
            // ArgumentException.
            m_WriteMethods.TryGetValue(dataObject.GetType(), out WriteDelegate methodDelegate);
            if (methodDelegate == null)
            {
                throw new ArgumentException("Type is not supported.", "dataObject");
            }
            methodDelegate(dataObject, pointer);
        }

        private void WriteUInt32(object dataObject, IntPtr pointer)
        {
            uint newValue = (uint)dataObject;
            Marshal.WriteIntPtr(pointer, new IntPtr(newValue));
        }

        private void WriteInt32(object dataObject, IntPtr pointer)
        {
            int newValue = (int)dataObject;
            unsafe
            {
                int* valuePointer = (int*)pointer;
                *valuePointer = newValue;
            }
        }

        private void WriteUInt16(object dataObject, IntPtr pointer)
        {
            ushort newValue = (ushort)dataObject;
            unsafe
            {
                ushort* valuePointer = (ushort*)pointer;
                *valuePointer = newValue;
            }
        }

        private void WriteSingle(object dataObject, IntPtr pointer)
        {
            float newValue = (float)dataObject;
            // FromFloat splits the float; the whole part goes to offset 0 and the fraction to
            // offset 2, cast to short only to fit WriteInt16 with the same 16 bits, for 4 bytes in
            // all.
            TwainFix32 fixValue = TwainFix32.FromFloat(newValue);
            Marshal.WriteInt16(pointer, 0, fixValue.Whole);
            Marshal.WriteInt16(pointer, 2, (short)fixValue.Frac);
        }

        private void WriteBoolean(object dataObject, IntPtr pointer)
        {
            bool newValue = (bool)dataObject;
            // Writes a single byte, 1 for true and 0 for false, matching the one-byte read in
            // TwainDataMemoryReader.ReadBoolean.
            byte writeValue = (newValue) ? (byte)1 : (byte)0;
            Marshal.WriteByte(pointer, writeValue);
        }

        private void WriteByte(object dataObject, IntPtr pointer)
        {
            byte newValue = (byte)dataObject;
            Marshal.WriteByte(pointer, newValue);
        }

        /// <summary>
        /// Lays the frame out as 20 bytes: Left at offset 0, Top at 4, Right at 8 and Bottom at 12,
        /// each a 4-byte Fix32, then Angle as a 32-bit integer at 16. The pointer advances by 4
        /// after each field, so the order of these calls fixes the layout.
        /// </summary>
        private void WriteFrame(object dataObject, IntPtr pointer)
        {
            TwainFrame newValue = (TwainFrame)dataObject;
            WriteSingle(newValue.Left, pointer);
            pointer = new IntPtr(pointer.ToInt32() + 4);
            WriteSingle(newValue.Top, pointer);
            pointer = new IntPtr(pointer.ToInt32() + 4);
            WriteSingle(newValue.Right, pointer);
            pointer = new IntPtr(pointer.ToInt32() + 4);
            WriteSingle(newValue.Bottom, pointer);
            pointer = new IntPtr(pointer.ToInt32() + 4);
            WriteInt32(newValue.Angle, pointer);
        }

        private void WriteStr32(object dataObject, IntPtr pointer)
        {
            TwainStr32 newValue = (TwainStr32)dataObject;
            unsafe
            {
                // Copies 34 bytes from the fixed buffer one at a time, including any bytes after
                // the terminating zero; each byte is boxed to match WriteByte's object parameter.
                for (int i = 0; i < 34; i++)
                {
                    byte elementByte = newValue.value[i];
                    WriteByte(elementByte, pointer);
                    pointer = new IntPtr(pointer.ToInt32() + 1);
                }
            }
        }
    }
}
