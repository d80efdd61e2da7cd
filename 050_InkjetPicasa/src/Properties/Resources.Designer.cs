namespace Inkjet.Picasa.Properties {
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet.Picasa.Properties.Resources", typeof(Resources).Assembly);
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
		
	    internal static string InternetConnectionUnavailable {
			get {
				return ResourceManager.GetString("InternetConnectionUnavailable", resourceCulture);
			}
		}
		
	    internal static System.Drawing.Bitmap Loading {
			get {
				object obj = ResourceManager.GetObject("Loading", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
	    internal static System.Drawing.Icon Picasa {
			get {
				object obj = ResourceManager.GetObject("Picasa", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
	    internal static string PicasaDisplayName {
			get {
				return ResourceManager.GetString("PicasaDisplayName", resourceCulture);
			}
		}
		
	    internal static System.Drawing.Bitmap PicasaIcon {
			get {
				object obj = ResourceManager.GetObject("PicasaIcon", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap PicasaIconBig {
			get {
				object obj = ResourceManager.GetObject("PicasaIconBig", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
