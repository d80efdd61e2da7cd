/*
 * Numeric codes used in exchanges with TWAIN data sources: capability identifiers, container
 * kinds, data groups, command results from event processing, cropping and ADF modes, and Windows
 * global-memory allocation flags. These values are passed to native calls or compared with their
 * results, so changing one changes what is sent or recognized.
 */
namespace Inkjet.Scanning.Twain
{
    public enum TwainAdfMode
    {
        Simple = 0,

        Duplex
    }

    internal enum TwainCapabilityType
    {
        XferCount = 0x0001,

        ICompression = 0x0100,

        IPixelType = 0x0101,

        IUnits = 0x0102,

        IXferMech = 0x0103,

        AUTHOR = 0x1000,

        CAPTION = 0x1001,

        FEEDERENABLED = 0x1002,

        FEEDERLOADED = 0x1003,

        TIMEDATE = 0x1004,

        SUPPORTEDCAPS = 0x1005,

        EXTENDEDCAPS = 0x1006,

        AUTOFEED = 0x1007,

        CLEARPAGE = 0x1008,

        FEEDPAGE = 0x1009,

        REWINDPAGE = 0x100A,

        IPHYSICALWIDTH = 0x1111,

        IPHYSICALHEIGHT = 0x1112,

        IXRESOLUTION = 0x1118,

        IYRESOLUTION = 0x1119,

        ICROPPINGMODE = 0x8022,

        ISUPPORTEDSIZES = 0x1122,

        IDOCUMENTTYPE = 0x80AC,

        IFRAMESANGLE = 0x80BB,

        ICAP_HALFTONES = 0x1109,

        ICAP_NOISFILTER = 0x1148,

        ICAP_BACKGROUNDADJUSTAPPLYTO = 0x80AF,

        ICAP_BACKGROUNDADJUSTMODE = 0x80AE,

        ICAP_BACKGROUNDADJUSTAGGRESSIVENESS = 0x80B0,

        ADFMODE = 0x80CF,
        
        CAP_PAPERSOURCE = 0x802C
    }

    internal enum TwainCroppingMode
    {
        AUTOMATICBORDERDETECTION = 0,

        TRANSPORT,

        DOCUMENT,

        AGGRESSIVEAUTOCROP,

        CONTINUOUS,

        MULTIPLEAGGRESSIVE
    }

    /// <summary>
    /// Backed by short so the value fits a 16-bit container-type field; DontCare = -1 sets all
    /// sixteen bits.
    /// </summary>
    internal enum TwainContainerType : short
    {
        Array = 0x0003,

        Enum = 0x0004,

        OneValue = 0x0005,

        Range = 0x0006,

        DontCare = -1
    }

    internal enum GlobalMemoryFlags : short
    {
        MOVEABLE = (0x0002),

        ZEROINIT = (0x0040),

        /// <summary>
        /// Combines the two flags: 0x0002 | 0x0040 = 0x0042, a movable block whose contents start
        /// zeroed.
        /// </summary>
        GlobalHandle = (MOVEABLE | ZEROINIT)
    }

    /// <summary>
    /// Members after Null are numbered implicitly, so TransferReady is 1, CloseRequest 2, CloseOk 3
    /// and DeviceEvent 4.
    /// </summary>
    internal enum TwainCommand : int
    {
        Not = -1,

        Null = 0,

        TransferReady,

        CloseRequest,

        CloseOk,

        DeviceEvent
    }

    /// <summary>
    /// Marked Flags so groups can be combined; Control | Image gives 3.
    /// </summary>
    [System.Flags]
    internal enum TwainDataGroup : short
    {
        Control = 0x0001,

        Image = 0x0002,

        Audio = 0x0004
    }
}
