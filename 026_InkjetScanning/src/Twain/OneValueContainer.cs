/*
 * Holds a single TWAIN value and, in one of its two modes, a global-memory copy of it. Built from
 * an object, it allocates a block sized to the value's marshalled type and writes the value into
 * it while the block is locked. It owns that handle until Dispose or the finalizer frees it. Built
 * from an existing handle, it only reads the value out and keeps no handle, so disposing it frees
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    internal class OneValueContainer : ITwainDataContainer
    {
        #region Members

        private IntPtr m_Handle;
        private object m_Value;

        #endregion

        #region Constructors

        public OneValueContainer(object data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.m_Value = data;

            TwainDataMemoryWriter writer = new TwainDataMemoryWriter();

            // The size comes from the runtime type, so a boxed int allocates 4 bytes.
            int datalen = Marshal.SizeOf(m_Value.GetType());

            m_Handle = Win32Api.GlobalAlloc(GlobalMemoryFlags.GlobalHandle, datalen);

            IntPtr ptr = Win32Api.GlobalLock(m_Handle);

            writer.Write(m_Value, ptr);

            Win32Api.GlobalUnlock(m_Handle);
        }

        public OneValueContainer(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be IntPtr.Zero.", "handle");
            }

            // The caller's handle is not stored, so this container never frees memory it did not
            // allocate.
            m_Handle = IntPtr.Zero;

            TwainDataMemoryReader reader = new TwainDataMemoryReader();

            try
            {
                m_Value = reader.Read(handle);
            }
            catch (Exception)
            {
                // A value that cannot be read leaves Value null instead of failing construction.
                m_Value = null;
            }
        }

        #endregion

        #region ITwainDataContainer Implements

        public TwainContainerType ContainerType
        {
            get { return TwainContainerType.OneValue; }
        }

        public IntPtr Handle
        {
            get { return m_Handle; }
        }

        public object Value
        {
            get { return m_Value; }
        }

        #endregion

        #region IDisposable Implements

        public void Dispose()
        {
            Dispose(true);
        }

        ~OneValueContainer()
        {
            Dispose(false);
        }

        protected void Dispose(bool isDisposing)
        {
            if (m_Handle != IntPtr.Zero)
            {
                Win32Api.GlobalFree(m_Handle);
                m_Handle = IntPtr.Zero;
            }
        }

        #endregion
    }
}
