namespace Inkjet.Destination.Models
{
    using System.Drawing;
    using Inkjet.Core;

    /// <summary>
    /// ModelNames, for readability.
    /// </summary>
    public static class ModelNames
    {
        #region define model names...

        /// <summary>Print &amp; Preview Model</summary>
        public const string ModelPrintAndPreview = "ModelPrintAndPreview";

        /// <summary>Save Model</summary>
        public const string ModelSave = "ModelSave";

        /// <summary>Open Model</summary>
        public const string ModelOpen = "ModelOpen";

        /// <summary>Email Model</summary>
        public const string ModelEmail = "ModelEmail";

        /// <summary>SendEss Model</summary>
        public const string ModelSendEss = "ModelSendEss";

        /// <summary>SendKG Model</summary>
        public const string ModelSendKG = "ModelSendKG";

        #endregion
    }

    /// <summary>
    /// Parameter names, for readability.
    /// </summary>
    public static class DestinationParameters
    {
        #region define parameter names..

        /// <summary>Possible image formats.      List<String> </summary>
        public const string PossibleImageFormats = "PossibleImageFormats";

        /// <summary>Print, printer list.      List<String> </summary>
        public const string PrintPrinterList = "PrintPrinterList";

        /// <summary>Print, current printer.   String       </summary>
        public const string PrintCurrentPrinter = "PrintCurrentPrinter";

        /// <summary>Print, number of copies.  int          </summary>
        public const string PrintNumberOfCopies = "PrintNumberOfCopies";

        /// <summary>Print, print size.         DesignerPPC.PrintSize </summary>
        public const string PrintPrintSize = "PrintPrintSize";

        /// <summary>Print, paperSize List.      List<SIZE> </summary>
        public const string PrintPossiblePaperSizes = "PrintPossiblePaperSizes";

        /// <summary>Print, paperSize.         Size       </summary>
        public const string PrintPaperSize = "PrintPaperSize";

        /// <summary>Print, PaperTrayItems List in GlobalProperties.      List<String> </summary>
        public const string PrintPaperTrayItem = "PrintPaperTrayItem";

        /// <summary>Print, PaperTray toggle.         bool       </summary>
        public const string PrintPaperTraySelectable = "PrintPaperTraySelectable";

        /// <summary>Print, Border value.       int        </summary>
        public const string PrintAddBorder = "PrintAddBorder";

        /// <summary>Print, Border value.       int        Enable by Phase </summary>
        public const string PrintAddBorderEnable = "PrintAddBorderEnable";

        /// <summary>Print, Cut Optimizing.     bool       </summary>
        public const string PrintOptimizeForCutting = "PrintOptimizeForCutting";

        /// <summary>Save, folder.              String     </summary>
        public const string SaveFolder = "SaveFolder";

        /// <summary>Save, filename.            String     </summary>
        public const string SaveFileName = "SaveFileName";

        /// <summary>Save, image format index.  int        </summary>
        public const string SaveImageFormatIndex = "SaveImageFormatIndex";

        /// <summary>Save, combine multiple.    bool       </summary>
        public const string SaveCombineMultiplePages = "SaveCombineMultiplePages";

        /// <summary>Save, compression.         int        </summary>
        public const string SaveCompression = "SaveCompression";

        /// <summary>Open, list of possible open apps. List<String> </summary>
        /// <remarks>List<Pair<FilePath, DisplayName>></remarks>
        public const string OpenCandidateApps = "OpenCandidateApps";

        /// <summary>Open, selected open app.   String     </summary>
        /// <remarks>Pair<FilePath, DisplayName>></remarks>
        public const string OpenSelectedApp = "OpenSelectedApp";

        /// <summary>Open, path of application. String     </summary>
        public const string OpenApplicationPath = "OpenApplicationPath";

        /// <summary>Open, image format.        String     </summary>
        public const string OpenImageFormat = "OpenImageFormat";

        /// <summary>Open, image format index.  int        </summary>
        public const string OpenImageFormatIndex = "OpenImageFormatIndex";

        /// <summary>Open, OCR.                 String     </summary>
        /// <remarks>None, Text</remarks>
        public const string OpenOCRType = "OpenOCRType";

        /// <summary>Open, compression.         int        </summary>
        public const string OpenCompression = "OpenCompression";

        /// <summary>Open, combine multiple.    bool       </summary>
        public const string OpenCombineMultiplePages = "OpenCombineMultiplePages";

        /// <summary>Email, image format.       String     </summary>
        /// <remarks>Jpeg, Tiff, Tiff/G3 MMR, Tiff/G3 MH, Tiff/G3 MR</remarks>
        public const string EmailImageFormatIndex = "EmailImageFormatIndex";

        /// <summary>Email, OCR.                String     </summary>
        /// <remarks>None, Text</remarks>
        public const string EmailOCRType = "EmailOCRType";

        /// <summary>Email, optimize for email. bool       </summary>
        public const string EmailOptimizeForEmail = "EmailOptimizeForEmail";

        /// <summary>Email, combine multiple.   bool       </summary>
        public const string EmailCombineMultiplePages = "EmailCombineMultiplePages";

        /// <summary>ESS, Possible exist albums        List<String></summary>
        public const string SendEssPossibleExistAlbumNames = "SendEssPossibleExistAlbumNames";

        /// <summary>ESS, Selected album</summary>
        public const string SendEssSelectedAlbumName = "SendEssSelectedAlbumName";

        /// <summary>ESS, New album Name</summary>
        public const string SendEssNewAlbumName = "SendEssNewAlbumName";

        /// <summary>ESS, Launch ESS</summary>
        public const string SendEssLaunchEss = "SendEssLaunchEss";

        /// <summary>ESS, Create new album</summary>
        public const string SendEssCreateNewAlbum = "SendEssCreateNewAlbum";

        /// <summary>SendKG, Possible exist albums    List<String></summary>
        public const string SendKGPossibleExistAlbum = "SendKGPossibleExistAlbum";

        /// <summary>SendKG, Selected album</summary>
        public const string SendKGSelectedAlbum = "SendKGSelectedAlbum";

        /// <summary>SendKG, New album Name</summary>
        public const string SendKGNewAlbumName = "SendKGNewAlbumName";

        /// <summary>SendKG, Create new album</summary>
        public const string SendKGCreateNewAlbum = "SendKGCreateNewAlbum";

        /// <summary>SendKG, Launch SendKG</summary>
        public const string SendKGLaunchKG = "SendKGLaunchKG";

        #endregion
    }

    /// <summary>
    /// Interface for destination models.
    /// </summary>
    public interface IDesModel
    {
        /// <summary>
        /// Gets or sets ModelName used to idetify model.
        /// </summary>
        string ModelName { get; set; }

        /// <summary>
        /// Gets or sets parent ViewModel.
        /// </summary>
        DestinationViewModel ParentModel { get; set; }

        /// <summary>
        /// Gets or sets Command Do.
        /// </summary>
        DelegateCommand<object> CommandDo { get; set; }

        /// <summary>
        /// Initialize model.
        /// </summary>
        /// <param name="modelName">Name of model.</param>
        /// <param name="destinationViewModel">Parent model for callback.</param>
        void Initialize(string modelName, DestinationViewModel destinationViewModel);

        /// <summary>
        /// Returns whether model can process.
        /// </summary>
        /// <param name="param">Parameter.</param>
        /// <returns>true, if can process.</returns>
        bool CanDo(object param);

        /// <summary>
        /// Runs processing.
        /// </summary>
        /// <param name="param">Parameter.</param>
        void Do(object param);
               
        /// <summary>
        /// Callback for media element changed.
        /// </summary>
        void MediaElementChanged();       
    }
}
