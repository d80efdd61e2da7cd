/*
 * Numbers eleven start actions from 0 to 10, in the same order as the commands
 * HomePresentationModel adds to Commands.
 */
namespace Inkjet.Home.Winform {
    public enum StartActions : int {
        PrintEdit = 0,
        PrintVideo = 1,
        ThreeDPrinting = 2,
        Scan = 3,
        Templates = 4,
        ToolsDocument = 5,
        PrinterTools = 6,
        TipAndProjectCenter = 7,
        OrderSupplies = 8,
        CloudPrintingSetup = 9,
        CreatePhotoCards = 10,
    }
}
