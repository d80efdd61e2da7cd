using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;

namespace AiOHostService.Scan
{
    /// <summary>
    /// SendTo destination type: File - saves the pages with the scan-to-file settings, asking for
    /// the name and folder first when the settings say so.
    /// </summary>
    public class ScanToFile : BaseScanToDestination
    {
        private SendToContext m_SendToContext;

        override public ISendToContext SendToContext
        {
            set
            {
                // Anything but a SendToContext is stored as null; SendTo needs a SendToContext set
                // here before it runs.
                m_SendToContext = value as SendToContext;
            }
            get
            {
                return m_SendToContext;
            }
        }

        override public int SendTo()
        {
            Logger.Log(typeof(ScanToFile), "SendTo In");

            ImageFormat imageFormat;
            int quality;
            OCRType ocrType;
            int resolution;
            Inkjet.Automation.ScanMode scanMode = m_SendToContext.ScanToContext.ScanToParameters.scanMode;
            ScanSettingsToFile settings = m_SendToContext.ScanToContext.ScanSettings;
            GetImageParametersFromSettings(scanMode, settings, out imageFormat, out quality, out ocrType, out resolution);

            List<Inkjet.Core.Media.Image> images = new List<Inkjet.Core.Media.Image>();
            // One image per file, in the context's order.
            foreach (string file in m_SendToContext.NorderixFiles)
            {
                images.Add(new Inkjet.Core.Media.Image(null, file));
            }
            // With no files, succeed without creating a form.
            if (images.Count == 0)
            {
                Logger.Log(typeof(ScanToFile), "No images to save, just return");
                return ScanResult.Success;
            }

            // Picture mode follows the picture setting; every other scan mode uses the document
            // one.
            bool prompt = (scanMode == Inkjet.Automation.ScanMode.Picture) ? settings.PicturePromptForFilename : settings.DocumentPromptForFilename;
            // Written inside the delegate; Invoke waits for it to finish, so the value is final
            // when read below.
            int result = ScanResult.Success;
            // The form lives on the host's main thread, whose message loop keeps a prompting dialog open.
            MainThreadForm.Instance.Invoke((MethodInvoker)delegate
            {
                ScanToFileForm form = new ScanToFileForm();
                form.ScanSettingsToFile = settings;
                form.ScanMode = scanMode;
                form.ImageFormat = imageFormat;
                form.OCRType = ocrType;
                form.Quality = quality;
                form.Resolution = resolution;
                form.ImagesToSave.AddRange(images);
                if (prompt)
                {
                    // On this path result stays Success whatever the dialog returns.
                    form.Save();
                }
                else
                {
                    form.SaveSilent();
                    // Only the silent save turns a non-OK dialog result into FailSaveToFile.
                    if (form.DialogResult != DialogResult.OK)
                    {
                        result = ScanResult.FailSaveToFile;
                    }
                }
            });

            Logger.Log(typeof(ScanToFile), "SendTo Out, return " + result);
            return result;
        }
    }
}
