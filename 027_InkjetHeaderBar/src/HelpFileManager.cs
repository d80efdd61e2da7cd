/*
 * Locates and opens the help file (.chm) and the user guide (.pdf) that ship with the application.
 * GetLocalizedHelpPath builds both paths from a folder, a file prefix and the UI culture. It steps
 * through culture fallbacks and returns its last candidate whether or not that file exists, so
 * each caller checks the file itself. Help requests fall back to a default web page when the file
 * is missing or the viewer fails; the user guide throws instead. The user guide prefix comes from
 * the current printer's model, found lazily through the hardware manager, or else from the
 * configured default model.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Utilities;
using IHelpFileManager = AiOPrinterTools.IHelpFileManager;


namespace Inkjet.HeaderBar
{
    /// <summary>
    /// Open the help file in Html Help 1.x format.
    /// </summary>
    internal sealed class HelpFileManager : ObservableObject, IHelpFileManager
    {
        #region Constants
        private const string UserGuideUrlFormat = "http://www.printer-vendor.example/go/{0}ug?pq-locale={1}";
        private const string UserGuideMainPageUrlFormat = "http://www.printer-vendor.example/go/manuals?pq-locale={0}#aioprinters";
        private const string HelpFilePrefix = "AiOPrintManager_";
        private const string HelpFileRelativePath = "Help";
        private const string UserGuideFileRelativePath = "UserGuide";
        
        /// <summary>
        /// Read once from the product resources, when the type is first used. Every help fallback
        /// opens this address.
        /// </summary>
        private static readonly string DefaultHelpUrl = ProductResourceService.Instance.GetString("DefaultHelpUrl");
        #endregion

        #region Fields **************************************
        /// <summary>
        /// Filled lazily by the AiOPrinters property. It stays null while no hardware manager is
        /// registered.
        /// </summary>
        Inkjet.Hardware.AiOPrinters m_AiOPrinters;
        
        private Form m_HelpParentForm;

        #endregion Fields ***********************************

        #region Properties **********************************
        /// <summary>
        /// Owner control passed to Help.ShowHelp for both help views.
        /// </summary>
        public Control ParentControl
        {
            get;
            set;
        }

        private AiOPrinters AiOPrinters
        {
            get
            {
                // The lookup is retried on every access while the field is still null.
                if (m_AiOPrinters == null)
                {
                    InitializeConnectedPrinters();
                }
                return m_AiOPrinters;
            }
        }

        private Form HelpParentForm
        {
            get
            {
                return m_HelpParentForm;
            }
        }
        #endregion Properties *******************************

        #region Methods *************************************


        /// <summary>
        /// Shows the contents page of the localized .chm. A missing path, a missing file or an
        /// exception from the viewer each open the default web page instead.
        /// </summary>
        public void OpenHelpTableOfContent()
        {
            string chmFilePath = GetHelpPathFromModel();

            //Precondition 1: help file is not found. 
            if (string.IsNullOrEmpty(chmFilePath))
            {
                OpenDefaultHelpPage();
                return;
            }

            if (!File.Exists(chmFilePath))
            {
                OpenDefaultHelpPage();
                return;
            }

            try
            {
                Help.ShowHelp(ParentControl, chmFilePath, HelpNavigator.TableOfContents);
            }
            catch (Exception)
            {
                OpenDefaultHelpPage();
            }
        }

        /// <summary>
        /// Uses the same fallbacks as OpenHelpTableOfContent but opens the given topic id. Only an
        /// empty id is treated as a caller error and thrown.
        /// </summary>
        public void OpenHelp(string topicId)
        {
            // ---- Validate parameters
            if (string.IsNullOrEmpty(topicId))
            {
                throw new ArgumentException("Can not be null or empty.", "topicId");
            }

            string chmFilePath = GetHelpPathFromModel();

            //Precondition 1: chm file is not found. 
            if (string.IsNullOrEmpty(chmFilePath))
            {
                OpenDefaultHelpPage();
                return;
            }

            if (!File.Exists(chmFilePath))
            {
                OpenDefaultHelpPage();
                return;
            }

            try
            {
                Help.ShowHelp(ParentControl, chmFilePath, HelpNavigator.TopicId, topicId);
            }
            catch
            {
                OpenDefaultHelpPage();
            }
        }

        /// <summary>
        /// Opens the localized PDF user guide in the system's registered viewer. Unlike help, it
        /// has no web fallback, so failures reach the caller as exceptions.
        /// </summary>
        public void ShowUserGuide()
        {
            string ugFilePath = GetUserGuidePathFromModel();

            //Precondition 2: user guide file is not found. 
            if (string.IsNullOrEmpty(ugFilePath))
            {
                throw new InvalidOperationException("Can not determine which user guide file should be open.");
            }

            if (!File.Exists(ugFilePath))
            {
                throw new FileNotFoundException("The user guide file can not be found.", ugFilePath);
            }

            Process helpProcess = new Process();
            helpProcess.StartInfo.FileName = ugFilePath;
            // Outside Windows the desktop's opener (xdg-open) is the program registered for the
            // file: Mono's shell execute never starts it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The path is quoted so that a folder with spaces reaches the opener as one
                // argument.
                helpProcess.StartInfo = new ProcessStartInfo("xdg-open", "\"" + ugFilePath + "\"") { UseShellExecute = false };
            }
            // Set after the Unix swap, so it applies to whichever start info is used.
            helpProcess.StartInfo.ErrorDialog = true;
            helpProcess.Start();
        }

        #endregion Methods **********************************

        #region Private Methods

        /// <summary>
        /// Takes the printers from the hardware manager if one is registered; otherwise the field
        /// stays null.
        /// </summary>
        private void InitializeConnectedPrinters()
        {
            IHardwareManager devicesFoundInLocal = ServiceLocator.Current.GetService<IHardwareManager>();

            if (devicesFoundInLocal != null)
            {
                m_AiOPrinters = devicesFoundInLocal.AiOPrinters;
            }
        }

        private string GetUserGuidePathFromModel()
        {
            string guidePrefix = GetUserGuideFilePrefix();
            // The user guide folder is a sibling of the startup folder, unlike Help, which sits
            // inside it. The system's separator is used, as the path is handed to the viewer as it is.
            string path = Path.Combine(Application.StartupPath, "..", UserGuideFileRelativePath) + Path.DirectorySeparatorChar + guidePrefix;
            return GetLocalizedHelpPath(path, true);
        }

        private string GetUserGuideFilePrefix()
        {
            ModelMapElement modelConfig;
            // Reading the AiOPrinters property here is what fills m_AiOPrinters, which the next
            // line reads directly.
            if (AiOPrinters != null && AiOPrinters.CurrentPrinter != null)
            {
                modelConfig = m_AiOPrinters.CurrentPrinter.ModelConfiguration;
            }
            else
            {
                // With no connected printer, the default model named by the package configuration
                // is used. That name is empty if no package offers one or configuration fails.
                string defaultModelName = PackagesUtilities.DefaultModelName;
                modelConfig = ModelConfigurationHelper.GetModelConfiguration(defaultModelName);
            }

            // A model without a configuration yields an empty prefix, not null.
            string filePrefix = modelConfig != null ? modelConfig.UserGuidePrefix : string.Empty;

            return filePrefix;
        }

        private string GetHelpPathFromModel()
        {
            // Help sits in a Help folder inside the startup folder, and the culture is appended
            // after the fixed prefix.
            string path = Path.Combine(Application.StartupPath,
                "Help\\" + HelpFilePrefix);
            return GetLocalizedHelpPath(path, false);
        }

        private string GetUserGuideUrlFromModel()
        {
            // Culture names such as fr-CA become fr_CA for the query value.
            string localeStr = Thread.CurrentThread.CurrentUICulture.Name;
            localeStr = localeStr.Replace('-', '_');

            return string.Format(UserGuideMainPageUrlFormat, localeStr);
        }

        /// <summary>
        /// Tries, in order: the path plus the culture name, plus the two-letter language, plus the
        /// parent culture name, then an English default, then en-US. The parent step is skipped for
        /// neutral cultures such as fr, whose parent is invariant. Example for fr-CA and .chm:
        /// AiOPrintManager_fr-CA.chm, then _fr.chm, then _fr.chm again as the parent, then
        /// _en-GB.chm, then _en-US.chm, which is returned even if absent.
        /// </summary>
        private string GetLocalizedHelpPath(string path, bool userGuide)
        {
            string chmFilePath;
            string fileExtension = string.Empty;
            // The flag only picks the extension: .pdf for the user guide, .chm for help.
            if (userGuide)
            {
                fileExtension += ".pdf";
            }
            else
            {
                fileExtension += ".chm";
            }

            chmFilePath = path + Thread.CurrentThread.CurrentUICulture.Name + fileExtension;

            if (!File.Exists(chmFilePath))
            {
                chmFilePath = path + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + fileExtension;
            }

            if (!File.Exists(chmFilePath))
            {
                if (Thread.CurrentThread.CurrentUICulture.Parent != CultureInfo.InvariantCulture)
                {
                    chmFilePath = path + Thread.CurrentThread.CurrentUICulture.Parent.Name + fileExtension;
                }
            }

            if (!File.Exists(chmFilePath))
            {
                // We don't have a Global file so use en-GB or En-US
                string termLocale;
                // These three English cultures map to en-US. Every other culture, English or not,
                // maps to en-GB.
                switch (Thread.CurrentThread.CurrentUICulture.Name)
                {
                    case "en-US":
                    case "en-PH":
                    case "en-CA":
                        termLocale = "en-US";
                        break;

                    default:
                        termLocale = "en-GB";
                        break;
                }

                chmFilePath = path + termLocale + fileExtension;

                if (!File.Exists(chmFilePath))
                {
                    chmFilePath = path + "en-US" + fileExtension;
                }
            }
            return chmFilePath;
        }

        private void OpenDefaultHelpPage()
        {
            // Errors from opening the URL are logged and swallowed, since this method is itself
            // the last fallback of the help methods.
            try
            {
                WebUtility.OpenURL(DefaultHelpUrl);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogSeverity.Error, this);
            }
        }
        #endregion Private Methods
    }
}
