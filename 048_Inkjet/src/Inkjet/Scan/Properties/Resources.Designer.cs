namespace Inkjet.Scan.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet.Scan.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap AddSelection {
            get {
                object obj = ResourceManager.GetObject("AddSelection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AddSelectionGray {
            get {
                object obj = ResourceManager.GetObject("AddSelectionGray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BlackWhitePhoto {
            get {
                object obj = ResourceManager.GetObject("BlackWhitePhoto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ColorDocument {
            get {
                object obj = ResourceManager.GetObject("ColorDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ColorPhoto {
            get {
                object obj = ResourceManager.GetObject("ColorPhoto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteSelection {
            get {
                object obj = ResourceManager.GetObject("DeleteSelection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteSelectionDisabled {
            get {
                object obj = ResourceManager.GetObject("DeleteSelectionDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GrayScaleDocument {
            get {
                object obj = ResourceManager.GetObject("GrayScaleDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateSelectionRight {
            get {
                object obj = ResourceManager.GetObject("RotateSelectionRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateSelectionRightDisabled {
            get {
                object obj = ResourceManager.GetObject("RotateSelectionRightDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FreeformFrameSize {
            get {
                return ResourceManager.GetString("FreeformFrameSize", resourceCulture);
            }
        }
        
        internal static string HighResolutionOKWarningContent {
            get {
                return ResourceManager.GetString("HighResolutionOKWarningContent", resourceCulture);
            }
        }
        
        internal static string ImageFoundLabel {
            get {
                return ResourceManager.GetString("ImageFoundLabel", resourceCulture);
            }
        }
        
        internal static string ImagesFoundLabel {
            get {
                return ResourceManager.GetString("ImagesFoundLabel", resourceCulture);
            }
        }
        
        internal static string PrinterNotInstalled {
            get {
                return ResourceManager.GetString("PrinterNotInstalled", resourceCulture);
            }
        }
        
        internal static string ScanWarningContent {
            get {
                return ResourceManager.GetString("ScanWarningContent", resourceCulture);
            }
        }
    }
}
