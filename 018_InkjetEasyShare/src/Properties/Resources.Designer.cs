#pragma warning disable 1591

namespace Inkjet.EasyShare.Properties {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet.EasyShare.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DefaultImageFileName {
            get {
                return ResourceManager.GetString("DefaultImageFileName", resourceCulture);
            }
        }
        
        internal static string EasyShareDisplayName {
            get {
                return ResourceManager.GetString("EasyShareDisplayName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap EasyShareIcon {
            get {
                object obj = ResourceManager.GetObject("EasyShareIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap EasyShareIconBig {
            get {
                object obj = ResourceManager.GetObject("EasyShareIconBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ErrorMsgAlbumNameAlreadyExists {
            get {
                return ResourceManager.GetString("ErrorMsgAlbumNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string ErrorMsgFileNotFound {
            get {
                return ResourceManager.GetString("ErrorMsgFileNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorMsgGetOriginalBitmapFailTrailingMsg {
            get {
                return ResourceManager.GetString("ErrorMsgGetOriginalBitmapFailTrailingMsg", resourceCulture);
            }
        }
        
        internal static string ErrorMsgLoadPictureGenericFailed {
            get {
                return ResourceManager.GetString("ErrorMsgLoadPictureGenericFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMsgLoadPictureInvalidPictureFormat {
            get {
                return ResourceManager.GetString("ErrorMsgLoadPictureInvalidPictureFormat", resourceCulture);
            }
        }
        
        internal static string ErrorMsgSendToEasyShareFailed {
            get {
                return ResourceManager.GetString("ErrorMsgSendToEasyShareFailed", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap FooterLine {
            get {
                object obj = ResourceManager.GetObject("FooterLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NotifyDestinationSendToEssSucceed {
            get {
                return ResourceManager.GetString("NotifyDestinationSendToEssSucceed", resourceCulture);
            }
        }
        
        internal static string OutofMemoryDestination {
            get {
                return ResourceManager.GetString("OutofMemoryDestination", resourceCulture);
            }
        }
        
        internal static string SendToEasyShare {
            get {
                return ResourceManager.GetString("SendToEasyShare", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SendToEasyshareIcon {
            get {
                object obj = ResourceManager.GetObject("SendToEasyshareIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SendToEasyshareIconDisabled {
            get {
                object obj = ResourceManager.GetObject("SendToEasyshareIconDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

#pragma warning restore 1591
