using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Inkjet.HeaderBar.Winform.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("Inkjet.HeaderBar.Winform.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CancelEditingText
        {
            get { return ResourceManager.GetString("CancelEditingText", resourceCulture); }
        }

        internal static Bitmap HeadVerticalLine
        {
            get
            {
                object obj = ResourceManager.GetObject("HeadVerticalLine", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Help
        {
            get
            {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap HelpDown
        {
            get
            {
                object obj = ResourceManager.GetObject("HelpDown", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap HelpHighlighted
        {
            get
            {
                object obj = ResourceManager.GetObject("HelpHighlighted", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Home
        {
            get
            {
                object obj = ResourceManager.GetObject("Home", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string HomeCenter
        {
            get { return ResourceManager.GetString("HomeCenter", resourceCulture); }
        }

        internal static Bitmap HomeDown
        {
            get
            {
                object obj = ResourceManager.GetObject("HomeDown", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap HomeHighlighted
        {
            get
            {
                object obj = ResourceManager.GetObject("HomeHighlighted", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Velneto
        {
            get
            {
                object obj = ResourceManager.GetObject("Velneto", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Velneto_Navigate
        {
            get
            {
                object obj = ResourceManager.GetObject("Velneto_Navigate", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string VelnetoImageName
        {
            get { return ResourceManager.GetString("VelnetoImageName", resourceCulture); }
        }

        internal static string VelnetoNavigateImageName
        {
            get { return ResourceManager.GetString("VelnetoNavigateImageName", resourceCulture); }
        }
    }
}
