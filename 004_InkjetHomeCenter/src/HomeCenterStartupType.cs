/*
 * HomeCenter start modes. Normal is pinned to 0 and each later member takes the next integer, so
 * reordering changes the values.
 */
namespace Inkjet.HomeCenter
{
    /// <summary>
    /// HomeCenter startup type.
    /// </summary>
    public enum HomeCenterStartupType
    {
        Normal = 0,
        AsBackGround,
        ForScanTo,
        ForShellExtension,
        Edit,
        Scan,
        Tools,
        PrintTools,
        OrderSupplies,
        TipAndProjectCenter,
        CreateJumpList,
        ClearJumpList,
        VideoPrinting,
        ThreeDPrinting,
        TerminateAll,
        CloudPrintingSetup
    }
}
