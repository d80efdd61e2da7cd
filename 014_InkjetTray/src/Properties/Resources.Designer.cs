namespace Inkjet.Tray.Properties {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet.Tray.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Bitmap FooterLine {
            get {
                object obj = ResourceManager.GetObject("FooterLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LeftArrowDisabled {
            get {
                object obj = ResourceManager.GetObject("LeftArrowDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LeftArrowHighlighted {
            get {
                object obj = ResourceManager.GetObject("LeftArrowHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LeftArrowNormal {
            get {
                object obj = ResourceManager.GetObject("LeftArrowNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RedCheckMark {
            get {
                object obj = ResourceManager.GetObject("RedCheckMark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RightArrowDisabled {
            get {
                object obj = ResourceManager.GetObject("RightArrowDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RightArrowHighlighted {
            get {
                object obj = ResourceManager.GetObject("RightArrowHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RightArrowNormal {
            get {
                object obj = ResourceManager.GetObject("RightArrowNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string RemoveAllText {
            get {
                return ResourceManager.GetString("RemoveAllText", resourceCulture);
            }
        }

        internal static string RemoveEditedPictureConfirm {
            get {
                return ResourceManager.GetString("RemoveEditedPictureConfirm", resourceCulture);
            }
        }

        internal static string RemoveSelectedText {
            get {
                return ResourceManager.GetString("RemoveSelectedText", resourceCulture);
            }
        }
    }
}
