namespace AiOPrinterTools.Properties
{
    [System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("AiOPrinterTools.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        public static string AddNewEntry
        {
            get
            {
                return ResourceManager.GetString("AddNewEntry", resourceCulture);
            }
        }
        public static System.Drawing.Icon AiO
        {
            get
            {
                object obj = ResourceManager.GetObject("AiO", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        public static string AiOPrinterSettings
        {
            get
            {
                return ResourceManager.GetString("AiOPrinterSettings", resourceCulture);
            }
        }
        public static string AiOPrinterTools
        {
            get
            {
                return ResourceManager.GetString("AiOPrinterTools", resourceCulture);
            }
        }
        public static string ArialFontErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ArialFontErrorMessage", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap BackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("BackGround", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string BaseNameInvalidWarning
        {
            get
            {
                return ResourceManager.GetString("BaseNameInvalidWarning", resourceCulture);
            }
        }
        public static string Browse
        {
            get
            {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        public static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        public static string CantAddFaxNumbersToQuickDialButton
        {
            get
            {
                return ResourceManager.GetString("CantAddFaxNumbersToQuickDialButton", resourceCulture);
            }
        }
        public static string CloudPrintingProxy
        {
            get
            {
                return ResourceManager.GetString("CloudPrintingProxy", resourceCulture);
            }
        }
        public static string CloudPrintingSetup
        {
            get
            {
                return ResourceManager.GetString("CloudPrintingSetup", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap ColorDocument_small
        {
            get
            {
                object obj = ResourceManager.GetObject("ColorDocument_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap ColorPhoto_small
        {
            get
            {
                object obj = ResourceManager.GetObject("ColorPhoto_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string ConfirmSettingsCancel
        {
            get
            {
                return ResourceManager.GetString("ConfirmSettingsCancel", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap Connected
        {
            get
            {
                object obj = ResourceManager.GetObject("Connected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string ConnectedPrinterText
        {
            get
            {
                return ResourceManager.GetString("ConnectedPrinterText", resourceCulture);
            }
        }
        public static string ConnectedState
        {
            get
            {
                return ResourceManager.GetString("ConnectedState", resourceCulture);
            }
        }
        public static string ConnectPrinterWarning
        {
            get
            {
                return ResourceManager.GetString("ConnectPrinterWarning", resourceCulture);
            }
        }
        public static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap Disconnected
        {
            get
            {
                object obj = ResourceManager.GetObject("Disconnected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string DisconnectedPrinterText
        {
            get
            {
                return ResourceManager.GetString("DisconnectedPrinterText", resourceCulture);
            }
        }
        public static string DisconnectedState
        {
            get
            {
                return ResourceManager.GetString("DisconnectedState", resourceCulture);
            }
        }
        public static string DocumentBaseNameEmpty
        {
            get
            {
                return ResourceManager.GetString("DocumentBaseNameEmpty", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap DocumentBest
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentBest", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap DocumentBest_Gray
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentBest_Gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap DocumentDraft
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentDraft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap DocumentDraft_Gray
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentDraft_Gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap DocumentNormal
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap DocumentNormal_Gray
        {
            get
            {
                object obj = ResourceManager.GetObject("DocumentNormal_Gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string DocumentPathToolLong
        {
            get
            {
                return ResourceManager.GetString("DocumentPathToolLong", resourceCulture);
            }
        }
        public static string EditEntry
        {
            get
            {
                return ResourceManager.GetString("EditEntry", resourceCulture);
            }
        }
        public static string EditNickname
        {
            get
            {
                return ResourceManager.GetString("EditNickname", resourceCulture);
            }
        }
        public static string ErrorApplyDifferPrinter
        {
            get
            {
                return ResourceManager.GetString("ErrorApplyDifferPrinter", resourceCulture);
            }
        }
        public static string ErrorApplyDisconnected
        {
            get
            {
                return ResourceManager.GetString("ErrorApplyDisconnected", resourceCulture);
            }
        }
        public static string ErrorApplyNoPrinter
        {
            get
            {
                return ResourceManager.GetString("ErrorApplyNoPrinter", resourceCulture);
            }
        }
        public static string ErrorMsgDocLocationInvalid
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgDocLocationInvalid", resourceCulture);
            }
        }
        public static string ErrorMsgDocumentLocationEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgDocumentLocationEmpty", resourceCulture);
            }
        }
        public static string ErrorMsgLaunchUsingGuest
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgLaunchUsingGuest", resourceCulture);
            }
        }
        public static string ErrorMsgNoUploadUtility
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgNoUploadUtility", resourceCulture);
            }
        }
        public static string ErrorMsgPicLocationInvalid
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgPicLocationInvalid", resourceCulture);
            }
        }
        public static string ErrorMsgPictureLocationEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgPictureLocationEmpty", resourceCulture);
            }
        }
        public static string ErrorMsgReservedDocName
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgReservedDocName", resourceCulture);
            }
        }
        public static string ErrorMsgReservedPicName
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgReservedPicName", resourceCulture);
            }
        }
        public static string ErrorMsgUploadFailed
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgUploadFailed", resourceCulture);
            }
        }
        public static string ErrorMsgUploadNoInternetConnection
        {
            get
            {
                return ResourceManager.GetString("ErrorMsgUploadNoInternetConnection", resourceCulture);
            }
        }
        public static string ErrorOccurredInSettings
        {
            get
            {
                return ResourceManager.GetString("ErrorOccurredInSettings", resourceCulture);
            }
        }
        public static string ESP9DragLabel
        {
            get
            {
                return ResourceManager.GetString("ESP9DragLabel", resourceCulture);
            }
        }
        public static string ESP9QuickDials
        {
            get
            {
                return ResourceManager.GetString("ESP9QuickDials", resourceCulture);
            }
        }
        public static string FailToLaunchNetworkDiscovery
        {
            get
            {
                return ResourceManager.GetString("FailToLaunchNetworkDiscovery", resourceCulture);
            }
        }
        public static string FailToOpenHelpFile
        {
            get
            {
                return ResourceManager.GetString("FailToOpenHelpFile", resourceCulture);
            }
        }
        public static string FailToOpenHelpFileWithFilename
        {
            get
            {
                return ResourceManager.GetString("FailToOpenHelpFileWithFilename", resourceCulture);
            }
        }
        public static string FaxEntryAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("FaxEntryAlreadyExists", resourceCulture);
            }
        }
        public static string FaxSettings
        {
            get
            {
                return ResourceManager.GetString("FaxSettings", resourceCulture);
            }
        }
        public static string FaxSettingsNavigateText
        {
            get
            {
                return ResourceManager.GetString("FaxSettingsNavigateText", resourceCulture);
            }
        }
        public static string FaxShallBeNumberWarning
        {
            get
            {
                return ResourceManager.GetString("FaxShallBeNumberWarning", resourceCulture);
            }
        }
        public static string FirmwareUpdatesAvailable
        {
            get
            {
                return ResourceManager.GetString("FirmwareUpdatesAvailable", resourceCulture);
            }
        }
        public static string FirstAddEntryToPhonebook
        {
            get
            {
                return ResourceManager.GetString("FirstAddEntryToPhonebook", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap FooterDivider
        {
            get
            {
                object obj = ResourceManager.GetObject("FooterDivider", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap FooterLine
        {
            get
            {
                object obj = ResourceManager.GetObject("FooterLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap GeneralLinkUp
        {
            get
            {
                object obj = ResourceManager.GetObject("GeneralLinkUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap GrayLineShadow
        {
            get
            {
                object obj = ResourceManager.GetObject("GrayLineShadow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap HeadVerticalLine
        {
            get
            {
                object obj = ResourceManager.GetObject("HeadVerticalLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap Help
        {
            get
            {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap HelpHighlighted
        {
            get
            {
                object obj = ResourceManager.GetObject("HelpHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap Home
        {
            get
            {
                object obj = ResourceManager.GetObject("Home", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap HomeCenterAbout
        {
            get
            {
                object obj = ResourceManager.GetObject("HomeCenterAbout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap HomeCenterSplash
        {
            get
            {
                object obj = ResourceManager.GetObject("HomeCenterSplash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string HomeCenterVersionFormat
        {
            get
            {
                return ResourceManager.GetString("HomeCenterVersionFormat", resourceCulture);
            }
        }
        public static string HomeCenterWarning
        {
            get
            {
                return ResourceManager.GetString("HomeCenterWarning", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap HomeHighlighted
        {
            get
            {
                object obj = ResourceManager.GetObject("HomeHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string HomeVelnetoLogoImageName
        {
            get
            {
                return ResourceManager.GetString("HomeVelnetoLogoImageName", resourceCulture);
            }
        }
        public static string InternetConnectionUnavailable
        {
            get
            {
                return ResourceManager.GetString("InternetConnectionUnavailable", resourceCulture);
            }
        }
        public static string InternetRequiredForUpdates
        {
            get
            {
                return ResourceManager.GetString("InternetRequiredForUpdates", resourceCulture);
            }
        }
        public static string InvalidPrinterNameWarning
        {
            get
            {
                return ResourceManager.GetString("InvalidPrinterNameWarning", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap Velneto
        {
            get
            {
                object obj = ResourceManager.GetObject("Velneto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap Velneto_Navigate
        {
            get
            {
                object obj = ResourceManager.GetObject("Velneto_Navigate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap VelnetoCloudIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("VelnetoCloudIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string VelnetoImageName
        {
            get
            {
                return ResourceManager.GetString("VelnetoImageName", resourceCulture);
            }
        }
        public static string Layout
        {
            get
            {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        public static string LearnMore
        {
            get
            {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap ListViewSelcteGrayfade
        {
            get
            {
                object obj = ResourceManager.GetObject("ListViewSelcteGrayfade", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string MaxPhoneBookEntries
        {
            get
            {
                return ResourceManager.GetString("MaxPhoneBookEntries", resourceCulture);
            }
        }
        public static string NetworkType
        {
            get
            {
                return ResourceManager.GetString("NetworkType", resourceCulture);
            }
        }
        public static string NickNameMaxCharacters
        {
            get
            {
                return ResourceManager.GetString("NickNameMaxCharacters", resourceCulture);
            }
        }
        public static string NoConnectedVelnetoPrintersTryAgain
        {
            get
            {
                return ResourceManager.GetString("NoConnectedVelnetoPrintersTryAgain", resourceCulture);
            }
        }
        public static string NoDefaultBrowser
        {
            get
            {
                return ResourceManager.GetString("NoDefaultBrowser", resourceCulture);
            }
        }
        public static string NoFaxNumbersAssociatedWith
        {
            get
            {
                return ResourceManager.GetString("NoFaxNumbersAssociatedWith", resourceCulture);
            }
        }
        public static string NoItemsSelected
        {
            get
            {
                return ResourceManager.GetString("NoItemsSelected", resourceCulture);
            }
        }
        public static string NoPrinterInstalledText
        {
            get
            {
                return ResourceManager.GetString("NoPrinterInstalledText", resourceCulture);
            }
        }
        public static string OK
        {
            get
            {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        public static string OPMTUrl
        {
            get
            {
                return ResourceManager.GetString("OPMTUrl", resourceCulture);
            }
        }
        public static string OtherPrograms
        {
            get
            {
                return ResourceManager.GetString("OtherPrograms", resourceCulture);
            }
        }
        public static string PhoneBookFaxNumberEmpty
        {
            get
            {
                return ResourceManager.GetString("PhoneBookFaxNumberEmpty", resourceCulture);
            }
        }
        public static string PhoneBookNameEmpty
        {
            get
            {
                return ResourceManager.GetString("PhoneBookNameEmpty", resourceCulture);
            }
        }
        public static string PhoneNumberNumberNumeral
        {
            get
            {
                return ResourceManager.GetString("PhoneNumberNumberNumeral", resourceCulture);
            }
        }
        public static string PictureBaseNameEmpty
        {
            get
            {
                return ResourceManager.GetString("PictureBaseNameEmpty", resourceCulture);
            }
        }
        public static string PicturePathTooLong
        {
            get
            {
                return ResourceManager.GetString("PicturePathTooLong", resourceCulture);
            }
        }
        public static string PrinterBusyTryAgainLater
        {
            get
            {
                return ResourceManager.GetString("PrinterBusyTryAgainLater", resourceCulture);
            }
        }
        public static string PrinterDriverUIProcess
        {
            get
            {
                return ResourceManager.GetString("PrinterDriverUIProcess", resourceCulture);
            }
        }
        public static string PrinterInternetConnectionUnavailable
        {
            get
            {
                return ResourceManager.GetString("PrinterInternetConnectionUnavailable", resourceCulture);
            }
        }
        public static string PrinterNameEmpty
        {
            get
            {
                return ResourceManager.GetString("PrinterNameEmpty", resourceCulture);
            }
        }
        public static string PrinterNotCloudEnabled
        {
            get
            {
                return ResourceManager.GetString("PrinterNotCloudEnabled", resourceCulture);
            }
        }
        public static string PrinterNotExsit
        {
            get
            {
                return ResourceManager.GetString("PrinterNotExsit", resourceCulture);
            }
        }
        public static string PrinterScanSettingNavigateText
        {
            get
            {
                return ResourceManager.GetString("PrinterScanSettingNavigateText", resourceCulture);
            }
        }
        public static string PrinterSettingNavigateText
        {
            get
            {
                return ResourceManager.GetString("PrinterSettingNavigateText", resourceCulture);
            }
        }
        public static string PrinterSettings
        {
            get
            {
                return ResourceManager.GetString("PrinterSettings", resourceCulture);
            }
        }
        public static string PrinterToolsAboutText
        {
            get
            {
                return ResourceManager.GetString("PrinterToolsAboutText", resourceCulture);
            }
        }
        public static string PrintTools
        {
            get
            {
                return ResourceManager.GetString("PrintTools", resourceCulture);
            }
        }
        public static string QuickdialAssigned
        {
            get
            {
                return ResourceManager.GetString("QuickdialAssigned", resourceCulture);
            }
        }
        public static string QuickDialExisitWarning
        {
            get
            {
                return ResourceManager.GetString("QuickDialExisitWarning", resourceCulture);
            }
        }
        public static string RecommendedPrograms
        {
            get
            {
                return ResourceManager.GetString("RecommendedPrograms", resourceCulture);
            }
        }
        public static string SelectItemText
        {
            get
            {
                return ResourceManager.GetString("SelectItemText", resourceCulture);
            }
        }
        public static string SelectPrinterText
        {
            get
            {
                return ResourceManager.GetString("SelectPrinterText", resourceCulture);
            }
        }
        public static string SettingsFormToolsLabel
        {
            get
            {
                return ResourceManager.GetString("SettingsFormToolsLabel", resourceCulture);
            }
        }
        public static string ShowMaintenaceError
        {
            get
            {
                return ResourceManager.GetString("ShowMaintenaceError", resourceCulture);
            }
        }
        public static string Size
        {
            get
            {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        public static string SyncTimeError
        {
            get
            {
                return ResourceManager.GetString("SyncTimeError", resourceCulture);
            }
        }
        public static string SyncTimeSuccess
        {
            get
            {
                return ResourceManager.GetString("SyncTimeSuccess", resourceCulture);
            }
        }
        public static string ThreadExceptionMessage
        {
            get
            {
                return ResourceManager.GetString("ThreadExceptionMessage", resourceCulture);
            }
        }
        public static string ToEditEntryDoubleClick
        {
            get
            {
                return ResourceManager.GetString("ToEditEntryDoubleClick", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap Tools
        {
            get
            {
                object obj = ResourceManager.GetObject("Tools", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string UnableToOpenHelp
        {
            get
            {
                return ResourceManager.GetString("UnableToOpenHelp", resourceCulture);
            }
        }
        public static string UploadDiagnosticsSuccess
        {
            get
            {
                return ResourceManager.GetString("UploadDiagnosticsSuccess", resourceCulture);
            }
        }
        public static string USBType
        {
            get
            {
                return ResourceManager.GetString("USBType", resourceCulture);
            }
        }
        public static string WABError
        {
            get
            {
                return ResourceManager.GetString("WABError", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap WebLinks
        {
            get
            {
                object obj = ResourceManager.GetObject("WebLinks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
