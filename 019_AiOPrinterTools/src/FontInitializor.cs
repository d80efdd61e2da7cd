/*
 * Checks at start-up that an Arial font can be created at 16 pixels. If construction throws, it
 * shows an error dialog with the error code string and help URL looked up through ErrorManager,
 * logs to the start-up category and returns false so that start-up stops.
 */
using System;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace AiOPrinterTools
{
    class FontInitializor : IInitializor
    {
        #region IInitializor Members

        public bool Initialize()
        {
            try
            {
                // Font Arial
                System.Drawing.FontFamily fFamily = new System.Drawing.FontFamily("Arial");
                System.Drawing.Font f = new System.Drawing.Font(fFamily, 16f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                // ErrorManager.Default and LoggerManager are set up by earlier steps in the
                // start-up chain, so this step has to run after them.
                ErrorCode errorcode = ErrorCode.InvaildArgString;
                string strErrorCode = ErrorManager.Default.GetErrorCodeStr((int)errorcode);
                string strURL = ErrorManager.Default.GetErrorURL((int)errorcode);
                CommonControls.Forms.SysDefaultFontErrorMessageForm.ShowErrorMessage(
                    Properties.Resources.ArialFontErrorMessage, //Arial Font is missing or broken
                    "<<ProductName>>",
                    strErrorCode,
                    strURL,
                    Properties.Resources.AiO);

                LoggerManager.Write("Arial Font is missing or broken.", LogLevel.Error, LogCategory.Startup, this);
                return false;
            }
            return true;
        }
        #endregion
    }
}
