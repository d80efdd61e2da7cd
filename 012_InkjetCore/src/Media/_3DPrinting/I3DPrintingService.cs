using System;

namespace Inkjet.Core.Media._3DPrinting
{
    /// <summary>
    /// The 3D printing job: pairs the tray's pictures, creates the 3D pictures and prints them.
    /// </summary>
    public interface I3DPrintingService
    {
        void GetImagePairs(ref int xPairsFound, ref int yPicturesNotFound);

        void Creating3DImages();

        void CreateTips();

        bool Create3DPictures();

        void LoadImageTray();

        void ReleaseImageTray();

        bool IsRunning { get; }

        bool CanShow3DPrintingTipsForm { get; set; }

        event EventHandler ProcessingPercentageChagned;

        bool CancelCurrentOperation { get; set; }

        float ProcessingPercentage { get; set; }

        void ShowNavigationAfterInstall();

        string DoPrint(string selectedPrinterName);
    }
}
