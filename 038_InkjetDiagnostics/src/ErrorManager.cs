/*
 * Formats error codes as "subcomponent-code" strings and picks a vendor support page for the
 * current UI language. One lazily created instance is reached through Default or
 * CreateSharedInstance. Its constructor reads a language code from the local-machine registry,
 * under a path taken from product configuration, and falls back to 1033. Initialize should be
 * called before GetErrorCodeStr, otherwise the sub-component ID stays "1". GetErrorURL reads no
 * instance state and switches only on the calling thread's UI culture.
 */
using Microsoft.Win32;
using Inkjet.Configuration;
using System.Globalization;
using System.Threading;

namespace Inkjet.Diagnostics
{
    /// <summary>
    /// 错误发送管理类，主要用于错误代码的格式化以及错误URl的获取
    /// </summary>
    public class ErrorManager
    {
		/// <summary>
		/// User error report URL.
		/// </summary>
		private static readonly string ErrorURL
			= ProductConfigService.Instance.GetStringValue("ErrorReportURL", string.Empty);

		/// <summary>
		/// Language registry path.
		/// </summary>
		private static readonly string LanguageRegistryPath
			= ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);

        private const string ErrorCodeFormat = "{0}-{1}";

        /// <summary>
        /// Holds the shared instance, which Default creates on first read.
        /// </summary>
        private static ErrorManager m_ErrorManager;

        /// <summary>
        /// Prefix used by GetErrorCodeStr until Initialize supplies a non-empty ID.
        /// </summary>
        private string m_SubComponentID = "1";
        private string m_LangaugeCode = "1033";


        /// <summary>
        /// 错误管理类的构造函数(为了让类不能通过new而创建成功，对Construct进行了private限定)
        /// </summary>
        private ErrorManager()
        {
            m_LangaugeCode = GetLanguageCodeFromRegistry();
        }

		/// <summary>
		/// Creates the instance on first access, which reads the registry; once the field is set,
		/// later calls return that same object.
		/// </summary>
		public static ErrorManager Default
		{
            get 
			{
                if (m_ErrorManager == null)
                {
                    m_ErrorManager = new ErrorManager();
                }
                return m_ErrorManager;
            }
        }

        /// <summary>
        /// Creates the shared instance for a program that registers its error service.
        /// </summary>
        public static ErrorManager CreateSharedInstance(object service)
        {
            // The service argument is not read; the result is the object Default returns.
            return Default;
        }

        /// <summary>
        /// 初始化函数，设置子组件代号
        /// </summary>
        /// <param name="subComponentID">子组件代号</param>
        public void Initialize(string subComponentID)
        {
            // A null or empty ID is ignored and the previous ID, initially "1", is kept.
            if (string.IsNullOrEmpty(subComponentID))
            {
                return;
            }
            m_SubComponentID = subComponentID;
        }

        /// <summary>
        /// 获得错误报告的URL
        /// </summary>
        /// <param name="errorCode">错误代码</param>
        /// <returns>返回与当前界面语言对应的支持页面URL</returns>
        public string GetErrorURL(int errorCode)
        {
            string url= string.Empty;
            CultureInfo curCulture = Thread.CurrentThread.CurrentUICulture;
            // Only the two-letter ISO code is compared, so en-US and en-GB both select the "en"
            // page and fr-CA selects the "fr" page.
            string language = curCulture.TwoLetterISOLanguageName;

            switch (language)
            {
                case "en":
                    url = "http://www.vendor.example/uk/support/download/supportDownloadMain.do";
                    break;
                case "fr":
                    url = "http://www.vendor.example/fr/support/download/supportDownloadMain.do";
                    break;
                case "es":
                    url = "http://www.vendor.example/es/support/download/supportDownloadMain.do";
                    break;
                case "it":
                    url = "http://www.vendor.example/it/support/download/supportDownloadMain.do";
                    break;
                case "de":
                    url = "http://de.vendor.example/de/support/downloads.aspx"; 
                    break;
                // Any other language, including the invariant culture's "iv", gets the same page
                // as "en".
                default:
                    url = "http://www.vendor.example/uk/support/download/supportDownloadMain.do";
                    break;
            }
            return url;
        }

        /// <summary>
        /// 将错误代码进行格式化为 “001-002” 格式，子组件代号-错误码
        /// </summary>
        /// <param name="errorCode">错误码</param>
        /// <returns>返回已经格式化的字符串</returns>
        public string GetErrorCodeStr(int errorCode)
        {
            // With ID "7" and errorCode 42 this yields "7-42"; the code is not padded, so 5 gives
            // "7-5".
            return string.Format(ErrorCodeFormat, m_SubComponentID, errorCode);
        }

        /// <summary>
        /// 通过注册表获取当前所设置的语言
        /// </summary>
        /// <returns>返回当前注册表中的语言，否则默认为英语语言environment</returns>
        private static string GetLanguageCodeFromRegistry()
        {
            // Returned unchanged when the key is missing.
            string code = "1033"; //Set the default language to English.

            string path = LanguageRegistryPath;
            // OpenSubKey returns null for a missing key, which the next check handles; the using
            // block closes the key on every path.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                if (key == null)
                {
                    return code;
                }
				// Passing code as the default makes a missing Language value yield "1033"; a
				// stored value of any type is converted with ToString.
				object record = key.GetValue("Language", code);
				if (record != null)
				{
                    code = record.ToString();
				}
			}
			return code;
        }
    }
}
