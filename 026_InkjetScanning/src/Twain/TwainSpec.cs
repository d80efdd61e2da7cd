using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    /// <summary>
    /// TWAIN return codes (TWRC_*).
    /// </summary>
    internal enum TwainReturnCode : short
    {
        Success = 0,
        Failure = 1,
        CheckStatus = 2,
        Cancel = 3,
        DSEvent = 4,
        NotDSEvent = 5,
        XferDone = 6,
        EndOfList = 7
    }

    /// <summary>
    /// TWAIN messages (MSG_*). Values from 0x8000 up are the source's custom messages.
    /// </summary>
    internal enum TwainMessage : short
    {
        Get = 0x0001,
        GetCurrent = 0x0002,
        GetDefault = 0x0003,
        GetFirst = 0x0004,
        GetNext = 0x0005,
        Set = 0x0006,
        Reset = 0x0007,
        XferReady = 0x0101,
        CloseDSReq = 0x0102,
        CloseDSOK = 0x0103,
        DeviceEvent = 0x0104,
        OpenDSM = 0x0301,
        CloseDSM = 0x0302,
        OpenDS = 0x0401,
        CloseDS = 0x0402,
        UserSelect = 0x0403,
        DisableDS = 0x0501,
        EnableDS = 0x0502,
        EnableDSUIOnly = 0x0503,
        ProcessEvent = 0x0601,
        EndXfer = 0x0701,
        /// <summary>
        /// Values from 0x8000 do not fit a signed short, so unchecked stores 0x8001 as -32767.
        /// </summary>
        ADDWINDOW = unchecked((short)0x8001),
        DELETEWINDOW = unchecked((short)0x8002),
        ENABLEDSPREVIEWTOAPPLICATION = unchecked((short)0x8003)
    }

    /// <summary>
    /// TWAIN data argument types (DAT_*). Window is the source's custom frame-list argument.
    /// </summary>
    internal enum TwainDataArgumentType : short
    {
        Capability = 0x0001,
        Event = 0x0002,
        Identity = 0x0003,
        Parent = 0x0004,
        PendingXfers = 0x0005,
        SetupMemXfer = 0x0006,
        SetupFileXfer = 0x0007,
        Status = 0x0008,
        UserInterface = 0x0009,
        ImageInfo = 0x0101,
        ImageLayout = 0x0102,
        ImageNativeXfer = 0x0104,
        ImageFileXfer = 0x0105,
        ExtImageInfo = 0x010b,
        /// <summary>
        /// The custom argument needs the same unchecked cast as the custom messages.
        /// </summary>
        Window = unchecked((short)0x8001)
    }

    /// <summary>
    /// TWAIN item types (TWTY_*).
    /// </summary>
    internal enum TwainType : short
    {
        Int8 = 0x0000,
        Int16 = 0x0001,
        Int32 = 0x0002,
        UInt8 = 0x0003,
        UInt16 = 0x0004,
        UInt32 = 0x0005,
        Bool = 0x0006,
        Fix32 = 0x0007,
        Frame = 0x0008,
        Str32 = 0x0009,
        Str64 = 0x000a,
        Str128 = 0x000b,
        Str255 = 0x000c
    }

    internal static class TwainConstants
    {
        /// <summary>
        /// These are the same numbers as TwainType, as plain shorts; the two lists must be kept in
        /// step.
        /// </summary>
        public const short TWTY_INT8 = 0x0000;
        public const short TWTY_INT16 = 0x0001;
        public const short TWTY_INT32 = 0x0002;
        public const short TWTY_UINT8 = 0x0003;
        public const short TWTY_UINT16 = 0x0004;
        public const short TWTY_UINT32 = 0x0005;
        public const short TWTY_BOOL = 0x0006;
        public const short TWTY_FIX32 = 0x0007;
        public const short TWTY_FRAME = 0x0008;
        public const short TWTY_STR32 = 0x0009;
    }

    internal static class TwainTypeUtility
    {
        /// <summary>
        /// sbyte, long, double and strings have no mapping and throw. float maps to Fix32.
        /// </summary>
        public static TwainType GetTwainTypeFromType(Type type)
        {
            if (type == typeof(byte)) return TwainType.UInt8;
            if (type == typeof(ushort)) return TwainType.UInt16;
            if (type == typeof(uint)) return TwainType.UInt32;
            if (type == typeof(short)) return TwainType.Int16;
            if (type == typeof(int)) return TwainType.Int32;
            if (type == typeof(bool)) return TwainType.Bool;
            if (type == typeof(float)) return TwainType.Fix32;
            if (type == typeof(TwainFrame)) return TwainType.Frame;
            if (type == typeof(TwainStr32)) return TwainType.Str32;
            throw new ArgumentException("Type is not supported.", "type");
        }
    }

    /// <summary>
    /// Pack = 2 matches TWAIN's 2-byte packing. With default packing, TwainPendingXfers would be 8
    /// bytes instead of 6, because EOJ would move from offset 2 to 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainFix32
    {
        public short Whole;
        public ushort Frac;

        public float ToFloat()
        {
            // Frac counts 1/65536 steps, so Whole 1 with Frac 32768 is 1.5.
            return (float)Whole + (float)Frac / 65536.0f;
        }

        public static TwainFix32 FromFloat(float value)
        {
            // The +0.5 rounds up to the nearest 1/65536, so 1.5 gives 98304, which is Whole 1 and
            // Frac 32768. The int cast truncates toward zero, so -0.25 gives -16383: Whole -1 and
            // Frac 49153, read back as about -0.24998.
            int fixedValue = (int)(value * 65536.0f + 0.5f);
            TwainFix32 result = new TwainFix32();
            // The arithmetic shift keeps the sign in Whole; Frac is always added as a positive
            // part.
            result.Whole = (short)(fixedValue >> 16);
            result.Frac = (ushort)(fixedValue & 0x0000ffff);
            return result;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal unsafe struct TwainStr32
    {
        /// <summary>
        /// This is 34 bytes, the Str32 item size that TwainEnumeration steps by.
        /// </summary>
        public fixed byte value[34];
    }

    /// <summary>
    /// The source's custom frame with a skew angle (1/10000 degree).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainFrame
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
        /// <summary>
        /// GetImagesFromRegions reads region angles in the same 1/10000-degree unit.
        /// </summary>
        public int Angle;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
    internal struct TwainVersion
    {
        public ushort MajorNum;
        public ushort MinorNum;
        public ushort Language;
        public ushort Country;
        /// <summary>
        /// The string fields are fixed 34-byte ANSI fields, so the layout never depends on string
        /// length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Info;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
    internal class TwainIdentity
    {
        public IntPtr Id;
        public TwainVersion Version;
        public ushort ProtocolMajor;
        public ushort ProtocolMinor;
        public int SupportedGroups;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string Manufacturer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
        public string ProductName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TwainStatus
    {
        public ushort ConditionCode;
        public ushort Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TwainUserInterface
    {
        public short ShowUI;
        public short ModalUI;
        public IntPtr ParentHand;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal unsafe struct TwainSetupFileXfer
    {
        public fixed byte FileName[256];
        public ushort Format;
        public short VRefNum;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainPendingXfers
    {
        public ushort Count;
        public uint EOJ;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal unsafe struct TwainImageInfo
    {
        public TwainFix32 XResolution;
        public TwainFix32 YResolution;
        public int ImageWidth;
        public int ImageLength;
        public short SamplesPerPixel;
        public fixed short BitsPerSample[8];
        public short BitsPerPixel;
        public ushort Planar;
        public short PixelType;
        public ushort Compression;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainInfo
    {
        public ushort InfoID;
        public ushort ItemType;
        public ushort NumItems;
        public ushort CondCode;
        public int Item;
    }

    /// <summary>
    /// The source's custom frame-list argument: the index of the frame ("camera") to act on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainWindow
    {
        public ushort WindowCamera;
    }

    /// <summary>
    /// TW_CAPABILITY: the capability id, its container type and a global handle to the container.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TwainCapability
    {
        public ushort Cap;
        public short ContainerType;
        public IntPtr Handle;

        /// <summary>
        /// This constructor sets DontCare and a zero handle, so no container is attached.
        /// </summary>
        public TwainCapability(TwainCapabilityType capabilityType)
        {
            Cap = (ushort)capabilityType;
            ContainerType = (short)TwainContainerType.DontCare;
        }

        public TwainCapability(TwainCapabilityType capabilityType, ITwainDataContainer container)
        {
            Cap = (ushort)capabilityType;
            ContainerType = (short)container.ContainerType;
            // Reading container.Handle makes an enumeration allocate its block. The container
            // still owns and frees that block, so it must not be disposed while this capability is
            // in use.
            Handle = container.Handle;
        }
    }

    internal static class TwainLanguage
    {
        /// <summary>
        /// Maps the UI culture to a TWLG_* language id; unknown languages give English.
        /// </summary>
        public static ushort GetLanguageIDFromCulture(string language, string culture)
        {
            // language is the two-letter code and culture the full name. Only fr-CA and en-US
            // change the result, so fr-CH gives 5 and en-GB gives 2.
            switch (language)
            {
                case "da": return 0;
                case "nl": return 1;
                case "fi": return 4;
                case "fr": return (ushort)(culture == "fr-CA" ? 3 : 5);
                case "de": return 6;
                case "is": return 7;
                case "it": return 8;
                // nb and no share one id.
                case "nb":
                case "no": return 9;
                case "pt": return 10;
                case "es": return 11;
                case "sv": return 12;
                case "en": return (ushort)(culture == "en-US" ? 13 : 2);
                default: return 2;
            }
        }
    }
}
