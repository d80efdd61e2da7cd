using System;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    /// <summary>
    /// TW_ENUMERATION container: item type, item count, current and default index, then the items.
    /// Read from a handle it does not own, or written into global memory it owns.
    /// </summary>
    internal class TwainEnumeration : ITwainDataContainer
    {
        #region Members

        private IntPtr m_Handle;
        private TwainType m_ItemType;
        private object[] m_ItemList;
        private int m_CurrentIndex;
        private int m_DefaultIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// The handle is only borrowed: it is locked while reading and never freed here. Handle
        /// later allocates a block of its own.
        /// </summary>
        public TwainEnumeration(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentException("Can not be IntPtr.Zero.", "handle");
            }

            IntPtr pointer = Win32Api.GlobalLock(handle);
            try
            {
                // The header is type at 0, count at 2, current index at 6 and default index at 10,
                // and the items start at 14. Item 3 of 4-byte items sits at 14 + 3·4 = 26.
                m_ItemType = (TwainType)Marshal.ReadInt16(pointer, 0);
                int count = Marshal.ReadInt32(pointer, 2);
                m_CurrentIndex = Marshal.ReadInt32(pointer, 6);
                m_DefaultIndex = Marshal.ReadInt32(pointer, 10);
                int itemSize = GetItemSize(m_ItemType);
                TwainDataMemoryReader reader = new TwainDataMemoryReader();
                // A count of 0 gives an empty list, and Value then throws.
                m_ItemList = new object[count];
                for (int i = 0; i < count; i++)
                {
                    m_ItemList[i] = reader.ReadWithType(m_ItemType, new IntPtr(pointer.ToInt64() + 14 + i * itemSize));
                }
            }
            finally
            {
                Win32Api.GlobalUnlock(handle);
            }
        }

        #endregion

        #region Properties

        public object[] ItemList
        {
            get { return m_ItemList; }
        }

        public int CurrentIndex
        {
            get { return m_CurrentIndex; }
            set { m_CurrentIndex = value; }
        }

        public int DefaultIndex
        {
            get { return m_DefaultIndex; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the item equal to value the current one; leaves the index as it is when no item matches.
        /// </summary>
        public void SetCurrentIndex(int value)
        {
            for (int i = 0; i < m_ItemList.Length; i++)
            {
                // Items must convert to double. A float item matches only when exactly equal, so
                // 300.0 matches 300 and 299.5 matches nothing.
                if (Convert.ToDouble(m_ItemList[i]) == value)
                {
                    m_CurrentIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Reading and writing both step by this size, so it fixes the item layout in both
        /// directions.
        /// </summary>
        private static int GetItemSize(TwainType type)
        {
            switch (type)
            {
                case TwainType.Int8:
                case TwainType.UInt8:
                case TwainType.Bool:
                    return 2;
                case TwainType.Int16:
                case TwainType.UInt16:
                    return 2;
                case TwainType.Str32:
                    return 34;
                default:
                    return 4;
            }
        }

        public override string ToString()
        {
            return string.Format("Enumeration: {0} items, current {1}", m_ItemList.Length, m_CurrentIndex);
        }

        #endregion

        #region ITwainDataContainer Implements

        public TwainContainerType ContainerType
        {
            get { return TwainContainerType.Enum; }
        }

        /// <summary>
        /// Writes the enumeration into a new global block the first time it is asked for.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                // The block is built once. A CurrentIndex changed after the first read of Handle
                // is not written into it.
                if (m_Handle == IntPtr.Zero)
                {
                    int itemSize = GetItemSize(m_ItemType);
                    // The block is the 14-byte header plus the items, so 5 Int32 items need 14 +
                    // 20 = 34 bytes.
                    m_Handle = Win32Api.GlobalAlloc(GlobalMemoryFlags.GlobalHandle, 14 + itemSize * m_ItemList.Length);
                    IntPtr pointer = Win32Api.GlobalLock(m_Handle);
                    Marshal.WriteInt16(pointer, 0, (short)m_ItemType);
                    Marshal.WriteInt32(pointer, 2, m_ItemList.Length);
                    Marshal.WriteInt32(pointer, 6, m_CurrentIndex);
                    Marshal.WriteInt32(pointer, 10, m_DefaultIndex);
                    TwainDataMemoryWriter writer = new TwainDataMemoryWriter();
                    for (int i = 0; i < m_ItemList.Length; i++)
                    {
                        writer.WriteWithoutType(m_ItemList[i], new IntPtr(pointer.ToInt64() + 14 + i * itemSize));
                    }
                    Win32Api.GlobalUnlock(m_Handle);
                }
                return m_Handle;
            }
        }

        public object Value
        {
            get { return m_ItemList[m_CurrentIndex]; }
        }

        /// <summary>
        /// Only the block that Handle allocated is freed; a handle given to the constructor stays
        /// with its owner.
        /// </summary>
        public void Dispose()
        {
            if (m_Handle != IntPtr.Zero)
            {
                Win32Api.GlobalFree(m_Handle);
                m_Handle = IntPtr.Zero;
            }
        }

        #endregion
    }

    /// <summary>
    /// Chooses the container class for a TWAIN container type.
    /// </summary>
    internal static class TwainDataContainerAnalyzer
    {
        public static ITwainDataContainer GetDataContainer(TwainContainerType containerType, object dataObject)
        {
            switch (containerType)
            {
                case TwainContainerType.OneValue:
                    return new OneValueContainer(dataObject);
                case TwainContainerType.Enum:
                    // For Enum, the data object must already be a TwainEnumeration, or the cast
                    // throws InvalidCastException.
                    return (TwainEnumeration)dataObject;
                default:
                    throw new NotSupportedException(string.Format("Container {0} is not supported.", containerType));
            }
        }

        /// <summary>
        /// A one-value container gives its value, an enumeration gives itself; other containers give null.
        /// </summary>
        public static object GetDataObject(TwainContainerType containerType, IntPtr handle)
        {
            // A zero handle gives null before any lock is tried.
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            switch (containerType)
            {
                case TwainContainerType.OneValue:
                    IntPtr pointer = Win32Api.GlobalLock(handle);
                    try
                    {
                        // Only the value is kept. The handle is unlocked but not freed, and it
                        // stays with the caller.
                        return new OneValueContainer(pointer).Value;
                    }
                    finally
                    {
                        Win32Api.GlobalUnlock(handle);
                    }
                case TwainContainerType.Enum:
                    // Unlike OneValue, the enumeration itself is returned, so callers also get its
                    // index fields.
                    return new TwainEnumeration(handle);
                default:
                    return null;
            }
        }
    }
}
