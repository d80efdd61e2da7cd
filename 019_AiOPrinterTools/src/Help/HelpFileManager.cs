/*
 * Opens product help for the current printer model, either as a compiled help file's contents or
 * topic, or as a PDF user guide. The model comes from the hardware manager's current printer. When
 * there is no current printer, it comes from a configured default model. A base path built from
 * the model's prefix is turned into a language-specific file by GetLocalizedHelpPath, which tries
 * culture names in order and falls back to English. If a help file can't be found or shown, the
 * default help URL is opened instead; user guide failures throw.
 */
namespace AiOPrinterTools.Help
{
    using System;
	using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    using AiOPrinterTools.Utilities;
    using Inkjet.Configuration;
    using Inkjet.Configuration.AiO;
    using Inkjet.Core;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Hardware;
    using Inkjet.Localization;
	using Inkjet.Windows;
    using Inkjet.Utilities;

    internal sealed class HelpFileManager : IHelpFileManager
    {
        private const string HelpFileRelativePath = @"Help";
        private const string UserGuideFileRelativePath = @"UserGuide";

        /// <summary>
        /// Filled lazily by the AiOPrinters property. It stays null when no hardware manager is
        /// registered, so each later access retries the lookup.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Filled lazily by the HelpParentForm property from the window manager's main form.
        /// </summary>
        private Form m_HelpParentForm;

        public HelpFileManager()
        {
        }

        private AiOPrinters AiOPrinters
        {
            get
            {
                if (m_AiOPrinters == null)
                {
                    this.InitializeConnectedPrinters();
                }
                return m_AiOPrinters;
            }
        }
        private Form HelpParentForm
        {
            get
            {
                if (m_HelpParentForm == null)
                {
                    IWindowManager windowManager = ServiceLocator.Current.GetService<IWindowManager>();
                    if (windowManager != null)
                    {
                        m_HelpParentForm = windowManager.MainForm;
                    }
                }
                return m_HelpParentForm;
            }
        }
        #region IHelpFileManager Members

        /// <summary>
        /// Open a table of contents for the help file of current printer model.
        /// </summary>
        public void OpenHelpTableOfContent()
        {
            string helpPath = this.GetHelpPathFromModel();

            if (string.IsNullOrEmpty(helpPath))
            {
                LoggerManager.Write("Help path is empty. Opening default help page.", LogSeverity.Error, LogCategory.Application, this);

                this.OpenDefaultHelpPage();
                return;
            }

            // The localizer's last candidate is returned without an existence check, so a missing
            // file is caught here and the web page is used.
            if (!File.Exists(helpPath))
            {
                string warningMessage = string.Format("Help file does not exist [{0}]. Opening default help page.", helpPath);
                LoggerManager.Write(warningMessage, LogSeverity.Error, LogCategory.Application, this);

                this.OpenDefaultHelpPage();
                return;
            }

            // Any exception from ShowHelp is logged and handled like a missing file.
            try
            {
                Help.ShowHelp(m_HelpParentForm, helpPath, HelpNavigator.TableOfContents);

            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Error occurs when opening help file.", LogSeverity.Error, this);

                this.OpenDefaultHelpPage();
            } 
        }

        public void OpenHelp(string topicId)
        {
            // Only an empty topic throws. Every other failure here falls back to the default web
            // page.
            if (string.IsNullOrEmpty(topicId))
            {
                throw new ArgumentException("Can not be null or empty.", "topicId");
            }

            string helpPath = this.GetHelpPathFromModel();

            if (string.IsNullOrEmpty(helpPath))
            {
                LoggerManager.Write("Help path is empty. Opening default help page.", LogSeverity.Error, LogCategory.Application, this);

                this.OpenDefaultHelpPage();
                return;
            }

            if (!File.Exists(helpPath))
            {
                string warningMessage = string.Format("Help file does not exist [{0}]. Opening default help page.", helpPath);
                LoggerManager.Write(warningMessage, LogSeverity.Error, LogCategory.Application, this);
               
                this.OpenDefaultHelpPage();
                return;
            }

            try
            {
                Help.ShowHelp(m_HelpParentForm, helpPath, HelpNavigator.TopicId, topicId);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Error occurs when opening help file.", LogSeverity.Error, this);

                this.OpenDefaultHelpPage();
            }
        }

        public void ShowUserGuide()
        {
            // Unlike the help methods, user guide failures surface as exceptions rather than the
            // web fallback.
            string filePath = this.GetUserGuidePathFromModel();

            if (string.IsNullOrEmpty(filePath))
            {
                throw new InvalidOperationException("Can not determine which user guide file should be open.");
            }

            if (File.Exists(filePath))
            {               
                // Outside Windows the desktop's opener (xdg-open) is the program registered for the
                // file: Mono's shell execute never starts it.
                ProcessStartInfo startInfo = Environment.OSVersion.Platform == PlatformID.Unix
                    ? new ProcessStartInfo("xdg-open", "\"" + filePath + "\"") { UseShellExecute = false }
                    : new ProcessStartInfo(filePath);
                // Requests an error dialog if the viewer can't be started.
                startInfo.ErrorDialog = true;

                Process.Start(startInfo);
            }
            else
            {
                throw new FileNotFoundException("The user guide file can not be found.", filePath);
            }
        }

        #endregion
        private void InitializeConnectedPrinters()
        {
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();            
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
            }
        }

        private string GetHelpPathFromModel()
        {
            ModelMapElement model;
            // The default model name here comes from ModelConfigurationService, while the user
            // guide uses PackagesUtilities.DefaultModelName.
            if (this.AiOPrinters == null || this.AiOPrinters.CurrentPrinter == null)
            {
                string modelName = ModelConfigurationService.Instance.DefaultModle;
                model = ModelConfigurationHelper.GetModelConfiguration(modelName);
            }
            else
            {
                model = m_AiOPrinters.CurrentPrinter.ModelConfiguration;
            }
         
            // A null model gives an empty prefix, so the base path becomes just the Help folder
            // plus the culture suffix.
            string helpFileName = (model != null) ? model.HelpFilePrefix : string.Empty;

            // The culture and extension are appended with no separator. For example, prefix
            // ESP_PrinterTools and culture de-DE give <startup>\Help\ESP_PrinterToolsde-DE.chm.
            string tentativePath = Application.StartupPath + "\\" + HelpFileRelativePath + "\\" + helpFileName;

            // find localized help path
            string helpPath = this.GetLocalizedHelpPath(tentativePath, false);
                       
            return helpPath;
        }

        private string GetHelpFilePrefix()
        {
            // Maps each recognised help prefix to a short lowercase name. A null model, a null
            // prefix or an unknown prefix yields an empty string.
            ModelMapElement model;
            if (this.AiOPrinters == null || this.AiOPrinters.CurrentPrinter == null)
            {
                string modelName = PackagesUtilities.DefaultModelName;
                model = ModelConfigurationHelper.GetModelConfiguration(modelName);
            }
            else
            {
                model = m_AiOPrinters.CurrentPrinter.ModelConfiguration;
            }

            string prefix = string.Empty;
            if (model != null && model.HelpFilePrefix != null)
            {
                switch (model.HelpFilePrefix)
                {
                    case "GOYA_PrinterTools":
                        prefix = "goya";
                        break;
                    case "ESP_PrinterTools":
                        prefix = "esp";
                        break;
                    case "CBOLT_PrinterTools":
                        prefix = "cbol";
                        break;
                    default:
                        prefix = string.Empty;
                        break;
                }
            }

            return prefix.ToLower();
        }

        private string GetLocalization()
        {
            string code = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            
            return code;
        }

        private string GetUserGuidePathFromModel()
        {
            string prefix = this.GetUserGuideFilePrefix();

            // The user guide folder is a sibling of the startup folder, not a child of it. The
            // system's separator is used, as the path is handed to the viewer as it is.
            string tentativePath = System.IO.Path.Combine(Application.StartupPath, "..", UserGuideFileRelativePath) + System.IO.Path.DirectorySeparatorChar + prefix;

            // With prefix P and culture en-US, the first candidate is
            // <startup>/../UserGuide/Pen-US.pdf.
            string userGuidePath = this.GetLocalizedHelpPath(tentativePath, true);

            return userGuidePath;
        }

        private string GetUserGuideFilePrefix()
        {
            // Uses the same current-or-default model choice as the help path, with the default
            // taken from PackagesUtilities.
            ModelMapElement model;
            if (this.AiOPrinters != null && this.AiOPrinters.CurrentPrinter != null)
            {
                model = m_AiOPrinters.CurrentPrinter.ModelConfiguration;
            }
            else
            {
                string modelName = PackagesUtilities.DefaultModelName;
                model = ModelConfigurationHelper.GetModelConfiguration(modelName);                
            }

            string prefix = (model != null) ? model.UserGuidePrefix : string.Empty;
           
            return prefix;
        }

        private string GetUserGuideUrlFromModel()
        {
            string mainPageUrl = ProductResourceService.Instance.GetString("UserGuideMainPageUrl");
            // Falls back to the main page URL when there is no current printer, or when its model
            // has no user guide prefix.
            if (this.AiOPrinters == null || this.AiOPrinters.CurrentPrinter == null)
            {
                return mainPageUrl;
            }

            ModelMapElement model = m_AiOPrinters.CurrentPrinter.ModelConfiguration;
            string prefix = (model != null) ? model.UserGuidePrefix : string.Empty;
            if (string.IsNullOrEmpty(prefix))
            {
                return mainPageUrl;
            }

            string urlFormat = ProductResourceService.Instance.GetString("UserGuideUrlFormat");

            // The prefix is format argument 0 of the configured URL format.
            string url = string.Format(urlFormat, prefix);

            return url;
        }

        /// <summary>
        /// Appends culture names plus .pdf or .chm to the base path and keeps the first candidate
        /// that exists. For UI culture de-AT on a non-USA model, the order is de-AT, de, the parent
        /// de again, then en-GB, and finally en-US. The en-US path is returned even if it does not
        /// exist.
        /// </summary>
        private string GetLocalizedHelpPath(string path, bool userGuide)
        {
            string helpPath;
            string ext = string.Empty;
            if (userGuide)
            {
                ext += ".pdf";
            }
            else
            {
                ext += ".chm";
            }

            // Reads the field directly, so it relies on the AiOPrinters property having been read
            // first. Both callers' path builders do that before calling here.
            bool usaOnly = m_AiOPrinters != null
                           && m_AiOPrinters.CurrentPrinter != null
                           && m_AiOPrinters.CurrentPrinter.ModelConfiguration != null
                           && m_AiOPrinters.CurrentPrinter.ModelConfiguration.USAOnly;


            // USA-only models ignore the UI culture except fr-CA, which gets fr-CA or fr; every
            // other culture gets en-US or en.
            if (usaOnly)
            {
                if (Thread.CurrentThread.CurrentUICulture.Name == "fr-CA")
                {
                    helpPath = path + "fr-CA" + ext;
                    if (!File.Exists(helpPath))   // Use French if French-Canadian is not available
                    {
                        helpPath = path + "fr" + ext;
                    }

                }
                else // USA only printers force English.
                {
                    helpPath = path + "en-US" + ext;
                    if (!File.Exists(helpPath))
                    {
                        helpPath = path + "en" + ext;
                    }
                }
            }
            else	// EMEAI
            {
                helpPath = path + Thread.CurrentThread.CurrentUICulture.Name + ext;

                if (!File.Exists(helpPath))
                {
                    helpPath = path + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + ext;
                }

                // Skipped when the parent is the invariant culture, as it is for a neutral culture
                // such as de.
                if (!File.Exists(helpPath) && Thread.CurrentThread.CurrentUICulture.Parent != System.Globalization.CultureInfo.InvariantCulture)
                {
                    helpPath = path + Thread.CurrentThread.CurrentUICulture.Parent.Name + ext;
                }
            }

            // In case that the help file does not exist, use the default help file.
            if (!File.Exists(helpPath))
            {
                string name;
                // en-US, en-PH and en-CA map to en-US. Every other culture, including non-English
                // ones, tries en-GB first.
                switch (Thread.CurrentThread.CurrentUICulture.Name)
                {
                    case "en-US":
                    case "en-PH":
                    case "en-CA":
                        name = "en-US";
                        break;
                    default:
                        name = "en-GB";
                        break;
                }
                helpPath = path + name + ext;

                if(!File.Exists(helpPath))
                {
                    helpPath = path + "en-US" + ext;
                }
            }           

            return helpPath;
        }
        
        private void OpenDefaultHelpPage()
        {
            // Errors while opening the URL are only logged, so a failed fallback shows the user
            // nothing.
            try
            {
				WebUtility.OpenURL(DefaultHelpUrl);               
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogSeverity.Error, this);
            }
        }

        /// <summary>
        /// Read once per process from the product resources.
        /// </summary>
        private static readonly string DefaultHelpUrl = ProductResourceService.Instance.GetString("DefaultHelpUrl");
    }
}
