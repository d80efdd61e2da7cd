using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Media;
using AiOHostService.SendTo;

namespace AiOHostService.Scan
{
    /// <summary>
    /// SendTo destination type: Other program - save file by SendTo action.
    /// </summary>
	public class ScanToOtherProgram : BaseScanToDestination
	{
        private SendToContext m_SendToContext;

        /// <summary>
        /// SendToContext
        /// </summary>
        override public ISendToContext SendToContext
        {
            set
            {
                // The "as" cast stores null for any context that is not a SendToContext, and
                // SendTo then fails with a NullReferenceException that is caught and reported as
                // -16.
                m_SendToContext = value as SendToContext;
            }
            get
            {
                return m_SendToContext;
            }
        }

#region <ToPrivateMethods>
        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="ex"></param>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(ScanToOtherProgram), ex);
        }
        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="message"></param>
        public static void Log(String message)
        {
            Logger.Log(typeof(ScanToOtherProgram), message);
        }
        /// <summary>
        /// Log  error code
        /// </summary>
        /// <param name="message"></param>
        /// <param name="succ"></param>
        static public void Log(string message, int succ)
        {
            Logger.Log(typeof(ScanToOtherProgram), message, succ);
        }
#endregion

        /// <summary>
        /// SendToContext to process the ScanTo method
        /// </summary>
        /// <returns></returns>
        override public int SendTo()
        {
            try
            {
                Log("SendTo In");

                ImageFormat imageFormat;
                int quality;
                OCRType ocrType;
                int resolution;

                #region <Get image format, quality and resolution setting settings to variables >
                GetImageParametersFromSettings(
                    m_SendToContext.ScanToContext.ScanToParameters.scanMode,
                    m_SendToContext.ScanToContext.ScanSettings,
                    out imageFormat,
                    out quality,
                    out ocrType,
                    out resolution
                    );
                #endregion

                #region <Refine ImageSend to CmdLine img lst>
                // Each entry in NorderixFiles becomes one Image, in the same order, so page order
                // follows the file list.
                List<Inkjet.Core.Media.Image> images = new List<Inkjet.Core.Media.Image>();
                for(int i = 0; i < m_SendToContext.NorderixFiles.Count; i++ )
                {
                    Inkjet.Core.Media.Image image = new Inkjet.Core.Media.Image(null, m_SendToContext.NorderixFiles[i]);
                    images.Add(image);
                }

                // An empty file list counts as success (0); without this check the action's
                // PrepareExecute would throw ArgumentNullException.
                if (images.Count == 0)
                {
                    Log("No images to send, just return");
                    return 0;
                }
                #endregion

                Inkjet.Automation.ScanTo scanTo;
                string destinationApp = null;
                int retVal;

                // A nonzero result from the index translation is passed straight back as this
                // method's return code, and destinationApp is only used on success.
                if ((retVal = BaseScanToManager.
                    TranslateScanToIndexToEnum(m_SendToContext.ScanToContext.
                        ScanToParameters.deviceID, m_SendToContext.ScanToContext.
                        ScanToParameters.scanTo, m_SendToContext.ScanToContext.
                        ScanToParameters.index, out scanTo, out destinationApp))
                    != 0)
                {
                    return retVal;
                }

                #region <Otherwise call SendTo process logic as action>
                // Resolution is read from the settings but not passed to the action; only
                // compression, format and OCR type reach it.
                AbstractDestinationAction sendAction = new OpenByApplicationAction()
                                                                                                    {
                                                                                                        Compression     = quality,
                                                                                                        ImageFormat     = imageFormat,
                                                                                                        OCRType = ocrType,
                                                                                                        ApplicationPath = destinationApp,

                                                                                                    };
                sendAction.Execute(images);
                #endregion

                return 0;
            }
            catch (Exception ex)
            {
                Log(ex);
                // Any exception, including one from the action, is logged and turned into -16, so
                // callers only see a code.
                return -16;
            }
            finally
            {
                Log("SendTo Out");
            }
        }
	}
}
