namespace Inkjet.Editing.Winform.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet.Editing.Winform.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AllPicturesInPictureTrayUnavailableNotBrowsing {
            get {
                return ResourceManager.GetString("AllPicturesInPictureTrayUnavailableNotBrowsing", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap AttentionTriangle {
            get {
                object obj = ResourceManager.GetObject("AttentionTriangle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BlackAndWhite {
            get {
                return ResourceManager.GetString("BlackAndWhite", resourceCulture);
            }
        }
        
        internal static string Bold {
            get {
                return ResourceManager.GetString("Bold", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap bold1 {
            get {
                object obj = ResourceManager.GetObject("bold1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BoldItalic {
            get {
                return ResourceManager.GetString("BoldItalic", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap boldmousedown {
            get {
                object obj = ResourceManager.GetObject("boldmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap boldmouseover {
            get {
                object obj = ResourceManager.GetObject("boldmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap boldselected {
            get {
                object obj = ResourceManager.GetObject("boldselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap boldselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("boldselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap boldselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("boldselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralign {
            get {
                object obj = ResourceManager.GetObject("centeralign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralignmousedown {
            get {
                object obj = ResourceManager.GetObject("centeralignmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralignmouseover {
            get {
                object obj = ResourceManager.GetObject("centeralignmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralignselected {
            get {
                object obj = ResourceManager.GetObject("centeralignselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralignselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("centeralignselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap centeralignselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("centeralignselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CropChangedPromption {
            get {
                return ResourceManager.GetString("CropChangedPromption", resourceCulture);
            }
        }
        
        internal static string EditNavigateText {
            get {
                return ResourceManager.GetString("EditNavigateText", resourceCulture);
            }
        }
        
        internal static string ErrorMsgLoadPictureGenericFailed {
            get {
                return ResourceManager.GetString("ErrorMsgLoadPictureGenericFailed", resourceCulture);
            }
        }
        
        internal static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        internal static string Italic {
            get {
                return ResourceManager.GetString("Italic", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap italic1 {
            get {
                object obj = ResourceManager.GetObject("italic1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap italicmousedown {
            get {
                object obj = ResourceManager.GetObject("italicmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap italicmouseover {
            get {
                object obj = ResourceManager.GetObject("italicmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap italicselected {
            get {
                object obj = ResourceManager.GetObject("italicselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap italicselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("italicselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap italicselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("italicselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VelnetoPerfectTouch {
            get {
                object obj = ResourceManager.GetObject("VelnetoPerfectTouch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalign {
            get {
                object obj = ResourceManager.GetObject("leftalign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalignmousedown {
            get {
                object obj = ResourceManager.GetObject("leftalignmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalignmouseover {
            get {
                object obj = ResourceManager.GetObject("leftalignmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalignselected {
            get {
                object obj = ResourceManager.GetObject("leftalignselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalignselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("leftalignselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftalignselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("leftalignselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        internal static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        
        internal static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        internal static string MediumRecommended {
            get {
                return ResourceManager.GetString("MediumRecommended", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string Regular {
            get {
                return ResourceManager.GetString("Regular", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap rightalign {
            get {
                object obj = ResourceManager.GetObject("rightalign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightalignmousedown {
            get {
                object obj = ResourceManager.GetObject("rightalignmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightalignmouseover {
            get {
                object obj = ResourceManager.GetObject("rightalignmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightalignselected {
            get {
                object obj = ResourceManager.GetObject("rightalignselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightalignselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("rightalignselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightalignselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("rightalignselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateLeft {
            get {
                object obj = ResourceManager.GetObject("RotateLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateLeftDisabled {
            get {
                object obj = ResourceManager.GetObject("RotateLeftDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateRight {
            get {
                object obj = ResourceManager.GetObject("RotateRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RotateRightDisabled {
            get {
                object obj = ResourceManager.GetObject("RotateRightDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Sepia {
            get {
                return ResourceManager.GetString("Sepia", resourceCulture);
            }
        }
        
        internal static string SomePicturesInPictureTrayUnavailable {
            get {
                return ResourceManager.GetString("SomePicturesInPictureTrayUnavailable", resourceCulture);
            }
        }
        
        internal static string TooSmallCropSizePromption {
            get {
                return ResourceManager.GetString("TooSmallCropSizePromption", resourceCulture);
            }
        }
        
        internal static string TrayStatusTextFormat {
            get {
                return ResourceManager.GetString("TrayStatusTextFormat", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap underlined {
            get {
                object obj = ResourceManager.GetObject("underlined", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap underlinedmousedown {
            get {
                object obj = ResourceManager.GetObject("underlinedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap underlinedmouseover {
            get {
                object obj = ResourceManager.GetObject("underlinedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap underlinedselected {
            get {
                object obj = ResourceManager.GetObject("underlinedselected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap underlinedselectedmousedown {
            get {
                object obj = ResourceManager.GetObject("underlinedselectedmousedown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap underlinedselectedmouseover {
            get {
                object obj = ResourceManager.GetObject("underlinedselectedmouseover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomIn {
            get {
                object obj = ResourceManager.GetObject("ZoomIn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomInDisabled {
            get {
                object obj = ResourceManager.GetObject("ZoomInDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomOut {
            get {
                object obj = ResourceManager.GetObject("ZoomOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomOutDisabled {
            get {
                object obj = ResourceManager.GetObject("ZoomOutDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
