namespace Inkjet._3DPrinting.Properties {
    /// <summary>
    ///   一個用於查詢當地語系化字串等的強類型資源類別。
    /// </summary>
    // 這個類別是自動産生的，originClass 類別透過類似 ResGen 或 Visual Studio 的工具
    // 利用 StronglyTypedResourceBuilder 根據檔案 Resources.resx 所自動産生的。
    // 若要新增或移除成員，請編輯 .ResX 檔，然後再重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkjet._3DPrinting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   多載這個類別的目前執行緒 CurrentUICulture 屬性，
        ///   對象為所有資源查閱。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap _3D_glasses {
            get {
                object obj = ResourceManager.GetObject("_3D_glasses", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap _3DCameraInstruction {
            get {
                object obj = ResourceManager.GetObject("3DCameraInstruction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Cancel) 的當地語系化字串。
        /// </summary>
        internal static string CancelText {
            get {
                return ResourceManager.GetString("CancelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Create3DPicturesfordialogs {
            get {
                object obj = ResourceManager.GetObject("Create3DPicturesfordialogs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Creating 3D image...) 的當地語系化字串。
        /// </summary>
        internal static string Creating3DPicture {
            get {
                return ResourceManager.GetString("Creating3DPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Analyzing camera shots to identify pictures...) 的當地語系化字串。
        /// </summary>
        internal static string CreatingPairs {
            get {
                return ResourceManager.GetString("CreatingPairs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Found{0} Pairs,) 的當地語系化字串。
        /// </summary>
        internal static string FoundPairsNumber {
            get {
                return ResourceManager.GetString("FoundPairsNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Please select a default Browser for opening the website.) 的當地語系化字串。
        /// </summary>
        internal static string NoDefaultBrowser {
            get {
                return ResourceManager.GetString("NoDefaultBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (No pairs found.) 的當地語系化字串。
        /// </summary>
        internal static string NoPairsFound {
            get {
                return ResourceManager.GetString("NoPairsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 ({0} Pairs, {1} No Pairs.) 的當地語系化字串。
        /// </summary>
        internal static string NumberofPairsAndNoPairs {
            get {
                return ResourceManager.GetString("NumberofPairsAndNoPairs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (OK) 的當地語系化字串。
        /// </summary>
        internal static string OKText {
            get {
                return ResourceManager.GetString("OKText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Print2DAfterInstall {
            get {
                object obj = ResourceManager.GetObject("Print2DAfterInstall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Print3DAfterInstall {
            get {
                object obj = ResourceManager.GetObject("Print3DAfterInstall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Default Printer Queue for Picture) 的當地語系化字串。
        /// </summary>
        internal static string PrintQueueDefaultNamePicture {
            get {
                return ResourceManager.GetString("PrintQueueDefaultNamePicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Processing images...{0}% Processing...) 的當地語系化字串。
        /// </summary>
        internal static string ProcessingPercentage {
            get {
                return ResourceManager.GetString("ProcessingPercentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (AiO for Inkjet multifunction Printers) 的當地語系化字串。
        /// </summary>
        internal static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 型別當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap Waiting {
            get {
                object obj = ResourceManager.GetObject("Waiting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
