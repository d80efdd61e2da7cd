namespace AiOHostService.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AiOHostService.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Icon PrinterTools {
            get {
                object obj = ResourceManager.GetObject("PrinterTools", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string BaseName {
            get {
                return ResourceManager.GetString("BaseName", resourceCulture);
            }
        }
        
        internal static string DefaultImageFileName {
            get {
                return ResourceManager.GetString("DefaultImageFileName", resourceCulture);
            }
        }
        
        internal static string ErrorMsgCannotCreateDirectory {
            get {
                return ResourceManager.GetString("ErrorMsgCannotCreateDirectory", resourceCulture);
            }
        }
        
        internal static string ErrorMsgDirReadOnly {
            get {
                return ResourceManager.GetString("ErrorMsgDirReadOnly", resourceCulture);
            }
        }
        
        internal static string ErrorMsgFileLoadFail {
            get {
                return ResourceManager.GetString("ErrorMsgFileLoadFail", resourceCulture);
            }
        }
        
        internal static string ErrorMsgFileNameInvalid {
            get {
                return ResourceManager.GetString("ErrorMsgFileNameInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorMsgFileNotFound {
            get {
                return ResourceManager.GetString("ErrorMsgFileNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorMsgFilePathInvalid {
            get {
                return ResourceManager.GetString("ErrorMsgFilePathInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorMsgHasNoWritePermission {
            get {
                return ResourceManager.GetString("ErrorMsgHasNoWritePermission", resourceCulture);
            }
        }
        
        internal static string ErrorMsgOutOfMemory {
            get {
                return ResourceManager.GetString("ErrorMsgOutOfMemory", resourceCulture);
            }
        }
        
        internal static string ErrorMsgPathOrNameTooLong {
            get {
                return ResourceManager.GetString("ErrorMsgPathOrNameTooLong", resourceCulture);
            }
        }
        
        internal static string ErrorMsgSaveToFileFailed {
            get {
                return ResourceManager.GetString("ErrorMsgSaveToFileFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMsgTwainDriverNotInstalled {
            get {
                return ResourceManager.GetString("ErrorMsgTwainDriverNotInstalled", resourceCulture);
            }
        }
        
        internal static string ErrorMsgUACRestrictionOnCDriverRoot {
            get {
                return ResourceManager.GetString("ErrorMsgUACRestrictionOnCDriverRoot", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string FinishEditingText {
            get {
                return ResourceManager.GetString("FinishEditingText", resourceCulture);
            }
        }
        
        internal static string NotifyDestinationSavedFilesAsDocument {
            get {
                return ResourceManager.GetString("NotifyDestinationSavedFilesAsDocument", resourceCulture);
            }
        }
        
        internal static string NotifyDestinationSavedFilesAsPicture {
            get {
                return ResourceManager.GetString("NotifyDestinationSavedFilesAsPicture", resourceCulture);
            }
        }
        
        internal static string SaveDocumentTitleText {
            get {
                return ResourceManager.GetString("SaveDocumentTitleText", resourceCulture);
            }
        }
        
        internal static string SavePictureTitleText {
            get {
                return ResourceManager.GetString("SavePictureTitleText", resourceCulture);
            }
        }
        
        internal static string TransferStartButtonText {
            get {
                return ResourceManager.GetString("TransferStartButtonText", resourceCulture);
            }
        }
    }
}
