/*
 * Collects a file name, folder, optional dated subfolder and output format for scanned images,
 * writes them through SaveToFileAction, deletes their source files and stores the choices back
 * into ScanSettingsToFile. ScanSettingsToFile must be set before either path runs. Save fills the
 * controls from those settings and shows the form, and m_SaveBtn_Click does the work. SaveSilent
 * instead takes name and folder straight from the settings and format values from fields set by
 * the caller. Images pending a save live in m_ImagesToSave, while m_MoreImagesToSave holds images
 * that arrive while the save handler runs. FormClosing uses m_bFormClosingBySave to choose between
 * asking the user and refusing to close while images remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using AiOHostService;

using AiOHostService.Properties;
using CommonControls.Forms;
using Inkjet.Automation;
using Inkjet.Core.Media;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;
using Inkjet.IO.Destination;
using Inkjet.Localization;
using Inkjet.Utilities;
using AiOHostService.SendTo;
using ErrorHandler = Inkjet.Destination.ErrorHandler;
using Exceptions = Inkjet.Destination.IO.Exceptions;
using ExceptionInvalidFolderPath = Inkjet.Destination.IO.ExceptionInvalidFolderPath;
using ExceptionFolderIsReadonly = Inkjet.Destination.IO.ExceptionFolderIsReadonly;
using ExceptionNoWritePermission = Inkjet.Destination.IO.ExceptionNoWritePermission;
using ExceptionInvalidFileName = Inkjet.Destination.IO.ExceptionInvalidFileName;
using ExceptionFullPathTooLong = Inkjet.Destination.IO.ExceptionFullPathTooLong;
using FileOperator = Inkjet.Destination.IO.FileOperator;

namespace AiOHostService.Scan
{
    /// <summary>
    /// The window is created TopMost by InitializeComponent and drops TopMost on Deactivate. Its
    /// Save button is the AcceptButton and its Cancel button is the CancelButton, so Enter and
    /// Escape reach the same handlers as clicks.
    /// </summary>
    [DesignerCategory("form")]
    public class ScanToFileForm : CommonControls.Forms.BlackFadeForm
    {
        private CommonControls.Button.CustomButton m_SaveBtn;
        private CommonControls.Button.CustomButton m_CancelBtn;
        private ToolTip m_ToolTip;
        private IContainer components;
        /// <summary>
        /// Used as the ToolTip AutoPopDelay, in milliseconds.
        /// </summary>
        private const int m_DurationTimeToolTip = 3000;

        private Label m_ScanToFileLabel;
        private Panel m_PanelCombinePage;
        private Panel m_SingleFilePanel;
        private CommonControls.TextBox.CustomTextBox m_TextBoxFileName;
        private Label m_SingleFileTitleLabel;
        private Label m_FilenameLabel;
        private Label m_TitleLabel;
        private CommonControls.CheckBox.CustomCheckBox m_CheckBoxCombinePage;
        private CommonControls.ComboBox.CustomComboBox m_ComboBoxFileFormat;
        private Label m_SaveAsLabel;
        private Panel m_PanelFileNameNotice;

        private TableLayoutPanel m_MainLayoutPanel;
        private Panel m_SaveLocationPanel;
        private CommonControls.CheckBox.CustomCheckBox m_CheckBoxNewDateAsFolder;
        private CommonControls.Button.CustomButton m_ButtonBrowse;
        private Label m_SingleLocationLabel;
        private CommonControls.TextBox.CustomTextBox m_TextBoxLocation;
        private Panel m_DummyPanel;

        /// <summary>
        /// When true, the ImageFormat and OCRType getters return the backing fields instead of the
        /// combo box selection, and SaveInternal always combines pages. SaveSilent sets it to true
        /// and Save sets it back to false.
        /// </summary>
        private bool m_bSilent = false;
        /// <summary>
        /// True only while m_SaveBtn_Click runs. During that time AddMoreToSaveImages routes new
        /// images to m_MoreImagesToSave, and RefreshControls counts only those images.
        /// </summary>
        private bool m_bSaveButtonClickedProcessInProgress = false;

        /// <summary>
        /// Images written by the next SaveInternal call. DeleteImages empties it after each
        /// successful save.
        /// </summary>
        List<Inkjet.Core.Media.Image> m_ImagesToSave;
        /// <summary>
        /// Images added during a save. Each pass of the save loop moves them into m_ImagesToSave
        /// before saving.
        /// </summary>
        List<Inkjet.Core.Media.Image> m_MoreImagesToSave;

        /// <summary>
        /// Returns the list itself, not a copy, so callers see and can change the pending images.
        /// </summary>
        public List<Inkjet.Core.Media.Image> ImagesToSave
        {
            get { return m_ImagesToSave; }
        }

        /// <summary>
        /// The lists are created before InitializeComponent so that handlers fired during setup
        /// find them. Reading Handle for the log forces the window handle to be created here.
        /// </summary>
        public ScanToFileForm()
        {
            m_ImagesToSave = new List<Inkjet.Core.Media.Image>();
            m_MoreImagesToSave = new List<Inkjet.Core.Media.Image>();
            InitializeComponent();
            LoggerManager.Default.WriteLog("Form Handle:" + Handle, LogLevel.INF, LogCategory.FORM_SHOW_HIDE, this);
            Icon = CommonControls.Properties.Resources.AiO;
        }

        /// <summary>
        /// Stays null until a caller sets it. Save, SaveSilent, SetupImageFormatItems and the save
        /// handler all dereference it.
        /// </summary>
        Inkjet.DeviceSettings.ScanSettingsToFile m_ScanSettingsToFile = null;
        public Inkjet.DeviceSettings.ScanSettingsToFile ScanSettingsToFile
        {
            get
            {
                return m_ScanSettingsToFile;
            }
            set
            {
                m_ScanSettingsToFile = value;
            }
        }

        /// <summary>
        /// Chooses between the Picture* and Document* settings, the title text, the format list and
        /// the confirmation message.
        /// </summary>
        private Inkjet.Automation.ScanMode m_ScanMode = ScanMode.SCAN_PICTURE;
        public Inkjet.Automation.ScanMode ScanMode
        {
            get
            {
                return m_ScanMode;
            }
            set
            {
                m_ScanMode = value;
            }
        }

        /// <summary>
        /// In interactive mode the getter reads the ImageFormatItem behind the selected combo item,
        /// so the combo box must have a selection before it is read. The setter only writes the
        /// field, and that field is used just in silent mode.
        /// </summary>
        private System.Drawing.Imaging.ImageFormat m_ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
        public System.Drawing.Imaging.ImageFormat ImageFormat
        {
            private get
            {
                if (!m_bSilent)
                {
                    return ((ImageFormatItem)((Inkjet.Localization.Item)m_ComboBoxFileFormat.SelectedItem).Value).ImageFormat;
                }
                else
                {
                    return m_ImageFormat;
                }
            }
            set
            {
                m_ImageFormat = value;
            }
        }

        /// <summary>
        /// Follows the same rule as ImageFormat: the combo box selection in interactive mode, the
        /// field set by the caller in silent mode.
        /// </summary>
        private Inkjet.DeviceSettings.OCRType m_OCRType = Inkjet.DeviceSettings.OCRType.OCR_JPG;
        public Inkjet.DeviceSettings.OCRType OCRType
        {
            private get
            {
                if (!m_bSilent)
                {
                    return ((ImageFormatItem)((Inkjet.Localization.Item)m_ComboBoxFileFormat.SelectedItem).Value).OCROutput;
                }
                else
                {
                    return m_OCRType;
                }
            }
            set
            {
                m_OCRType = value;
            }
        }

        /// <summary>
        /// Passed to SaveToFileAction as Compression.
        /// </summary>
        private int m_Quality = 50;
        public int Quality
        {
            get { return m_Quality; }
            set { m_Quality = value; }
        }

        /// <summary>
        /// Passed unchanged to SaveToFileAction.Resolution.
        /// </summary>
        private int m_Resolution = 150;
        public int Resolution
        {
            get { return m_Resolution; }
            set { m_Resolution = value; }
        }

        /// <summary>
        /// These accessors return the controls themselves, so callers can read or preset the file
        /// name, the folder and the date-folder option.
        /// </summary>
        public CommonControls.TextBox.CustomTextBox TextBoxFileName
        {
            get { return m_TextBoxFileName; }
        }

        public CommonControls.TextBox.CustomTextBox TextBoxFolder
        {
            get { return m_TextBoxLocation; }
        }

        public CommonControls.CheckBox.CustomCheckBox CheckBoxDateAsFolder
        {
            get { return m_CheckBoxNewDateAsFolder; }
        }

        #region Log

        /// <summary>
        /// Each overload forwards to Logger with this form's type as the source.
        /// </summary>
        public static void Log(Exception ex)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(ScanToFileForm), ex);
        }

        public static void Log(string message)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(ScanToFileForm), message);
        }

        /// <summary>
        /// succ is passed through unchanged.
        /// </summary>
        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(ScanToFileForm), message, succ);
        }

        #endregion

        #region UI
        /// <summary>
        /// Takes a point 5 pixels right of and 5 pixels below the control's bottom-left corner in
        /// parent coordinates, maps it to the screen through the parent, and then maps it back to
        /// this form's client coordinates. For example, a control at (10,20) with height 30 gives
        /// (15,55) in parent space.
        /// </summary>
        private Point GetControlTooltipPoint(Control control)
        {
            Point controlLeftBottom = new Point(control.Location.X + 5, control.Location.Y + control.Height + 5);
            return this.PointToClient(control.Parent.PointToScreen(controlLeftBottom));
        }

        /// <summary>
        /// Null or empty messages are silently skipped.
        /// </summary>
        private void NotifyUser(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                MessageForm.Show(this, message, "<<ProductName>>");
            }
        }

        /// <summary>
        /// Creates the folder if needed, and also the dated subfolder when that option is checked;
        /// without a dated subfolder it probes write access with a temporary file. It then
        /// validates the path and name and saves in a loop, deleting the source images and
        /// confirming each pass. Finally it stores the choices in the device settings. Each typed
        /// exception maps to a user message. The finally block removes a folder this call created
        /// if the save failed, clears the in-progress flag and restores the current directory.
        /// </summary>
        private void m_SaveBtn_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            // Saved here and restored in finally, so any change to the process current directory
            // during the save does not outlive this call.
            string workingDirectory = Environment.CurrentDirectory;

            bool bSuccess = false;
            // When a folder was created and the save failed, finally deletes only FullPathString,
            // using a non-recursive delete whose failure is ignored.
            bool bDirectoryCreated = false;

            string ParentPath = TextBoxFolder.Text;
            string FileName = TextBoxFileName.Text;
            // Starts as the user's folder and gains the date subfolder when that option is
            // checked. This is the folder the files go to.
            string FullPathString = ParentPath;

            try
            {
                // Set before any saving, so images that arrive during this handler are queued in
                // m_MoreImagesToSave instead of joining the batch being written.
                m_bSaveButtonClickedProcessInProgress = true;
                
                try
                {
                    if (!Directory.Exists(ParentPath))
                    {
                        Directory.CreateDirectory(ParentPath);
                        bDirectoryCreated = true;
                    }
                }
                catch (PathTooLongException)
                {
                    // Converted to the typed exception so the outer catch shows the path-too-long
                    // message. Any other failure becomes ExceptionInvalidFolderPath.
                    throw new ExceptionFullPathTooLong();
                }
                catch
                {
                    throw new ExceptionInvalidFolderPath();
                }

                if (CheckBoxDateAsFolder.Checked)
                {
                    // The date string is joined with a backslash, so the subfolder sits directly
                    // under the chosen folder.
                    FullPathString = FullPathString + @"\" + Inkjet.Localization.Localization.GetShortDateStringWithDashes();
                    try
                    {
                        if (!Directory.Exists(FullPathString))
                        {
                            Directory.CreateDirectory(FullPathString);
                            bDirectoryCreated = true;
                        }
                    }
                    catch (PathTooLongException)
                    {
                        throw new ExceptionFullPathTooLong();
                    }
                    catch
                    {
                        throw new ExceptionInvalidFolderPath();
                    }
                }
                else
                {
                    // The write-access probe runs only when no dated subfolder was made. It
                    // creates and then deletes an empty .tmp file in the target folder.
                    string TmpFilePath = string.Empty;

                    try
                    {
                        string filename = FileName;
                        // Appends "1" until the name is free. For example, if "scan.tmp" exists it
                        // tries "scan1.tmp", then "scan11.tmp", so an existing file is never
                        // overwritten.
                        TmpFilePath = System.IO.Path.Combine(FullPathString, filename + ".tmp");
                        while (string.IsNullOrEmpty(TmpFilePath) || System.IO.File.Exists(TmpFilePath))
                        {
                            filename += "1";
                            TmpFilePath = System.IO.Path.Combine(FullPathString, filename + ".tmp");
                        }
                        // Creating and closing the file proves the folder is writable. On failure
                        // the catch returns, both finally blocks still run, and Close at the end
                        // is skipped, so the form stays open.
                        FileStream fs = new FileStream(TmpFilePath, FileMode.Create);
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        ScanToFileForm.Log(ex);
                        NotifyUser(Resources.ErrorMsgHasNoWritePermission);
                        return;
                    }
                    finally
                    {
                        // Runs on success and failure alike. It waits 100 ms and then removes the
                        // probe file if it exists.
                        System.Threading.Thread.Sleep(100);
                        if (System.IO.File.Exists(TmpFilePath))
                        {
                            System.IO.File.Delete(TmpFilePath);
                        }
                    }
                }

                // Throws the typed exceptions caught below for a bad folder, file name or length.
                // SaveInternal repeats this check on every pass.
                FileOperator.ValidateSaveFilePathAndName(FullPathString, FileName, 3);

                // Repeats while images arrived during the previous pass, for example while the
                // confirmation form was showing. Each pass writes a separate batch with the same
                // name and folder.
                do
                {
                    m_ImagesToSave.AddRange(m_MoreImagesToSave);
                    m_MoreImagesToSave.Clear();
                    SaveInternal(FileName, FullPathString);
                    // Disposes each image, deletes its source file and clears m_ImagesToSave, so
                    // the next pass starts with only the late images.
                    DeleteImages(m_ImagesToSave);

                    if (m_ScanMode == ScanMode.SCAN_PICTURE)
                    {
                        ConfirmForm.Show(this, Resources.NotifyDestinationSavedFilesAsPicture, FullPathString, "<<ProductName>>", MessageBoxButtons.OK);
                    }
                    else
                    {
                        ConfirmForm.Show(this, Resources.NotifyDestinationSavedFilesAsDocument, FullPathString, "<<ProductName>>", MessageBoxButtons.OK);
                    }
                }
                while (m_MoreImagesToSave.Count > 0);

                // Stores what the user typed, meaning the chosen folder and not the dated path.
                // ImageFormat and OCRType come from the combo box here because m_bSilent is false.
                if (m_ScanMode == ScanMode.SCAN_PICTURE)
                {
                    m_ScanSettingsToFile.PictureBaseName = this.m_TextBoxFileName.Text;
                    m_ScanSettingsToFile.PictureLocation = this.m_TextBoxLocation.Text;
                    m_ScanSettingsToFile.PictureSaveInNewFolder = this.m_CheckBoxNewDateAsFolder.Checked;
                    m_ScanSettingsToFile.PictureFileType = GetPicEnumFromImageFormat(ImageFormat, OCRType);
                }
                else
                {
                    m_ScanSettingsToFile.DocumentBaseName = this.m_TextBoxFileName.Text;
                    m_ScanSettingsToFile.DocumentLocation = this.m_TextBoxLocation.Text;
                    m_ScanSettingsToFile.DocumentSaveInNewFolder = this.m_CheckBoxNewDateAsFolder.Checked;
                    m_ScanSettingsToFile.DocumentFileType = GetDocEnumFromImageFormat(ImageFormat, OCRType);
                    m_ScanSettingsToFile.DocumentOcrType = OCRType;
                }

                // bSuccess becomes true only after the settings are stored. Any earlier exception
                // makes finally try to remove a folder this call created.
                DeviceSettings.SetScanSettings(m_ScanSettingsToFile);
                bSuccess = true;
                this.DialogResult = DialogResult.OK;
            }
            catch (ExceptionInvalidFolderPath)
            {
                // The typed folder and file-name exceptions come from the folder creation above or
                // from ValidateSaveFilePathAndName, and each maps to its own resource message.
                NotifyUser(Resources.ErrorMsgCannotCreateDirectory);
            }
            catch (ExceptionFolderIsReadonly)
            {
                NotifyUser(Resources.ErrorMsgDirReadOnly);
            }
            catch (ExceptionNoWritePermission)
            {
                NotifyUser(Resources.ErrorMsgHasNoWritePermission);
            }
            catch (ExceptionInvalidFileName )
            {
                NotifyUser(Resources.ErrorMsgFileNameInvalid);
            }
            catch (ExceptionFullPathTooLong)
            {
                NotifyUser(Resources.ErrorMsgPathOrNameTooLong);
            }
            catch (ExceptionUACSettingOnCRootFolder)
            {
                NotifyUser(Resources.ErrorMsgUACRestrictionOnCDriverRoot);
            }
            catch (Inkjet.Core.Media.GetImageBitmapException ex)
            {
                string msg;
                ErrorCode errorCode;

                try
                {
                    // Rethrowing the wrapped exception lets the catch clauses below sort it by
                    // type. If InnerExp is null, throw raises NullReferenceException, which falls
                    // to the generic save-failed message.
                    throw ex.InnerExp;
                }
                catch (FileLoadException)
                {
                    msg = Resources.ErrorMsgFileLoadFail;
                    errorCode = ErrorCode.FAIL_FILE_LOAD;
                }
                catch (FileNotFoundException)
                {
                    msg = Resources.ErrorMsgFileNotFound;
                    errorCode = ErrorCode.FAIL_FILE_NOT_FOUND;
                }
                catch (OutOfMemoryException)
                {
                    msg = Resources.ErrorMsgOutOfMemory;
                    errorCode = ErrorCode.FAIL_OUT_OF_MEMORY;
                }
                catch (Exception)
                {
                    msg = Resources.ErrorMsgSaveToFileFailed;
                    errorCode = ErrorCode.FAIL_SAVE_TO_FILE;
                }
                // The user sees the chosen message. The log then records the message with its
                // code, the inner exception and the wrapper.
                ErrorHandler.Handle(this, errorCode, msg);
                Log(msg + "error code:" + errorCode);
                Log(ex.InnerExp);
                Log(ex as Exception);
            }
            catch (OutOfMemoryException ex)
            {
                ErrorHandler.Handle(this, ErrorCode.FAIL_OUT_OF_MEMORY, Resources.ErrorMsgOutOfMemory);
                Log(ex as Exception);
            }
            catch (Exceptions ex)
            {
                // These exceptions carry their own error code and message, which are shown as they
                // are.
                ErrorHandler.Handle(this, ex.ErrorCode, ex.ErrorMessage);
                Log(ex as Exception);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.FAIL_SAVE_TO_FILE, Resources.ErrorMsgSaveToFileFailed);
                Log(ex);
            }
            finally
            {
                // Only failed saves clean up, and only when this call created a folder.
                if (!bSuccess)
                {
                    if (bDirectoryCreated)
                    {
                        try
                        {
                            System.IO.Directory.Delete(FullPathString);
                        }
                        catch
                        {
                        }
                    }
                }
                m_bSaveButtonClickedProcessInProgress = false;
                // Set even when the save failed, so FormClosing refuses to close while images
                // remain in either list. A failed save therefore leaves the form open with its
                // images. After a success both lists are empty and the form closes.
                m_bFormClosingBySave = true;

                this.Cursor = Cursors.Default;
                Environment.CurrentDirectory = workingDirectory; 
            }
            // Reached after every handled exception as well. Whether the window really closes is
            // decided in ScanToFileForm_FormClosing.
            Close();
        }

        /// <summary>
        /// The folder dialog runs on a new STA thread, and Join blocks the UI thread until the
        /// dialog returns. The dialog opens at the current folder only if that folder exists. Any
        /// failure is only logged.
        /// </summary>
        private void m_BrowserBtn_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();

                if (Directory.Exists(TextBoxFolder.Text))
                {
                    dlg.SelectedPath = TextBoxFolder.Text;
                }

                DialogResult ret = DialogResult.None;
                System.Threading.ThreadStart threadstart = new System.Threading.ThreadStart(
                    delegate()
                    {
                        ret = dlg.ShowDialog(this);
                    }
                );

                System.Threading.Thread currThread = new System.Threading.Thread(threadstart);
                currThread.SetApartmentState(System.Threading.ApartmentState.STA);
                currThread.Start();
                currThread.Join();

                // Only OK changes the folder text. A failure setting the text shows the
                // invalid-path message.
                if (ret == DialogResult.OK)
                {
                    try
                    {
                        TextBoxFolder.Text = dlg.SelectedPath;
                    }
                    catch (Exception)
                    {
                        NotifyUser(Resources.ErrorMsgFilePathInvalid);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Images added while the save handler runs go to the late list so the current batch is not
        /// altered. Either way the labels and panels are refreshed for the new count.
        /// </summary>
        public void AddMoreToSaveImages(List<Inkjet.Core.Media.Image> images)
        {
            if (m_bSaveButtonClickedProcessInProgress)
            {
                m_MoreImagesToSave.AddRange(images);
            }
            else
            {
                m_ImagesToSave.AddRange(images);
            }
            
            RefreshControls();
        }

        /// <summary>
        /// Sets the labels and panel visibility from the number of images the next save will
        /// handle. During a save that number is only the late images. Otherwise it is both lists;
        /// for example, one pending and one late image give 2, which counts as multiple and shows
        /// the base-name label.
        /// </summary>
        public void RefreshControls()
        {
            int totalImageCount;
            if (m_bSaveButtonClickedProcessInProgress)
            {
                totalImageCount = m_MoreImagesToSave.Count;
            }
            else
            {
                totalImageCount = m_MoreImagesToSave.Count + m_ImagesToSave.Count;
            }

            bool bMultiple = (totalImageCount > 1);

            m_FilenameLabel.Text = bMultiple ? Resources.BaseName : Resources.FileName;

            switch (m_ScanMode)
            {
                case ScanMode.SCAN_PICTURE:
                    m_TitleLabel.Text = Resources.SavePictureTitleText;
                    break;
                case ScanMode.SCAN_DOCUMENT:
                    m_TitleLabel.Text = Resources.SaveDocumentTitleText;
                    break;
                default:
                    m_TitleLabel.Text = Resources.SavePictureTitleText;
                    break;
            }

            

            // For several images: when the selected OCR output is not OCR_JPG, the combine option
            // is shown and the name notice appears only while combining is off; with OCR_JPG the
            // combine option is hidden and the notice always shows. A single image hides both
            // panels.
            if (bMultiple)
            {
                if (OCRType != OCRType.OCR_JPG)
                {
                    m_PanelCombinePage.Visible = true;
                    m_PanelFileNameNotice.Visible = !(m_CheckBoxCombinePage.Checked);
                }
                else
                {
                    m_PanelCombinePage.Visible = false;
                    m_PanelFileNameNotice.Visible = true;
                }
            }
            else
            {
                m_PanelCombinePage.Visible = false;
                m_PanelFileNameNotice.Visible = false;
            }

            // The spacer panel in the layout table is visible exactly when the notice is hidden.
            m_DummyPanel.Visible = !m_PanelFileNameNotice.Visible;
        }

        /// <summary>
        /// Builds the picture list in a fixed order: jpg, bmp, tif. defaultItem is the index of the
        /// stored format, so FORMAT_BMP gives 1 and any unlisted value leaves 0.
        /// </summary>
        public static List<Inkjet.Localization.Item> SetupImageFormatItemsForPicture(FileFormatPicEnum format, ref int defaultItem)
        {
            List<Inkjet.Localization.Item> items = new List<Inkjet.Localization.Item>();

            ImageFormatItem imageFormatItem = new ImageFormatItem("jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

            imageFormatItem = new ImageFormatItem("bmp", System.Drawing.Imaging.ImageFormat.Bmp);
            items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

            imageFormatItem = new ImageFormatItem("tif", System.Drawing.Imaging.ImageFormat.Tiff);
            items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

            defaultItem = 0;

            switch (format)
            {
                case FileFormatPicEnum.FORMAT_JPG:
                    defaultItem = 0;
                    break;
                case FileFormatPicEnum.FORMAT_BMP:
                    defaultItem = 1;
                    break;
                case FileFormatPicEnum.FORMAT_TIF:
                    defaultItem = 2;
                    break;
                default:
                    break;
            }
            return items;
        }

        /// <summary>
        /// Maps the selected format back to the stored picture type. A format other than Jpeg, Bmp
        /// or Tiff is stored as FORMAT_JPG.
        /// </summary>
        private Inkjet.DeviceSettings.FileFormatPicEnum GetPicEnumFromImageFormat(System.Drawing.Imaging.ImageFormat imageFormat, Inkjet.DeviceSettings.OCRType ocrType)
        {
            if (imageFormat == ImageFormat.Jpeg)
            {
                return Inkjet.DeviceSettings.FileFormatPicEnum.FORMAT_JPG;
            }
            else if (imageFormat == ImageFormat.Bmp)
            {
                return Inkjet.DeviceSettings.FileFormatPicEnum.FORMAT_BMP;
            }
            else if (imageFormat == ImageFormat.Tiff)
            {
                return Inkjet.DeviceSettings.FileFormatPicEnum.FORMAT_TIF;
            }
            return Inkjet.DeviceSettings.FileFormatPicEnum.FORMAT_JPG; // Default
        }

        /// <summary>
        /// Jpeg maps to FORMAT_JPG. Tiff is split by OCR output: OCR_JPG gives TIF, OCR_RTF gives
        /// RTF and OCR_PDF gives PDF. Anything else becomes FORMAT_PDF. For example, the "rtf" item
        /// (Tiff with OCR_RTF) is stored as FORMAT_RTF and maps back to index 1 in the OCR list.
        /// </summary>
        private Inkjet.DeviceSettings.FileFormatDocEnum GetDocEnumFromImageFormat(System.Drawing.Imaging.ImageFormat imageFormat, Inkjet.DeviceSettings.OCRType ocrType)
        {
            if (imageFormat == ImageFormat.Jpeg)
            {
                return Inkjet.DeviceSettings.FileFormatDocEnum.FORMAT_JPG;
            }
            else if (imageFormat == ImageFormat.Tiff)
            {
                if (ocrType == OCRType.OCR_JPG)
                {
                    return Inkjet.DeviceSettings.FileFormatDocEnum.FORMAT_TIF;
                }
                else if (ocrType == OCRType.OCR_RTF)
                {
                    return Inkjet.DeviceSettings.FileFormatDocEnum.FORMAT_RTF;
                }
                else if (ocrType == OCRType.OCR_PDF)
                {
                    return Inkjet.DeviceSettings.FileFormatDocEnum.FORMAT_PDF;
                }
            }
            return Inkjet.DeviceSettings.FileFormatDocEnum.FORMAT_PDF; // Default
        }

        /// <summary>
        /// With OCR installed the list is pdf, rtf, tif, jpg at indices 0 to 3. Without OCR it is
        /// only jpg and tif, so a stored RTF or PDF falls back to index 0, which is jpg. Every
        /// branch assigns defaultItem.
        /// </summary>
        public static List<Inkjet.Localization.Item> SetupImageFormatItemsForDocument(FileFormatDocEnum format, ref int defaultItem)
        {
            List<Inkjet.Localization.Item> items = new List<Inkjet.Localization.Item>();

            if (Installed.Ocr() == true)
            {
                ImageFormatItem imageFormatItem = new ImageFormatItem("pdf", ImageFormat.Tiff, OCRType.OCR_PDF);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                imageFormatItem = new ImageFormatItem("rtf", ImageFormat.Tiff, OCRType.OCR_RTF);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                imageFormatItem = new ImageFormatItem("tif", ImageFormat.Tiff, OCRType.OCR_JPG);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                imageFormatItem = new ImageFormatItem("jpg", ImageFormat.Jpeg, OCRType.OCR_JPG);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                switch (format)
                {
                    case FileFormatDocEnum.FORMAT_JPG:
                        defaultItem = 3;
                        break;
                    case FileFormatDocEnum.FORMAT_TIF:
                        defaultItem = 2;
                        break;
                    case FileFormatDocEnum.FORMAT_RTF:
                        defaultItem = 1;
                        break;
                    case FileFormatDocEnum.FORMAT_PDF:
                        defaultItem = 0;
                        break;
                    default:
                        defaultItem = 0;
                        break;
                }
            }
            else
            {
                ImageFormatItem imageFormatItem = new ImageFormatItem("jpg", ImageFormat.Jpeg, OCRType.OCR_JPG);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                imageFormatItem = new ImageFormatItem("tif", ImageFormat.Tiff, OCRType.OCR_JPG);
                items.Add(new Inkjet.Localization.Item() { Value = imageFormatItem, FriendlyName = imageFormatItem.ToString() });

                switch (format)
                {
                    case FileFormatDocEnum.FORMAT_JPG:
                        defaultItem = 0;
                        break;
                    case FileFormatDocEnum.FORMAT_TIF:
                        defaultItem = 1;
                        break;
                    default:
                        defaultItem = 0;
                        break;
                }
            }
            return items;
        }

        /// <summary>
        /// Reads the stored type from m_ScanSettingsToFile, so that property must be set first.
        /// </summary>
        private List<Inkjet.Localization.Item> SetupImageFormatItems(ScanMode scanMode, ref int defaultItem)
        {
            if (scanMode == ScanMode.SCAN_PICTURE)
            {
                return SetupImageFormatItemsForPicture(m_ScanSettingsToFile.PictureFileType, ref defaultItem);
            }
            else
            {
                return SetupImageFormatItemsForDocument(m_ScanSettingsToFile.DocumentFileType, ref defaultItem);
            }
        }

        /// <summary>
        /// Loads the controls from the stored settings for the current mode, fills and selects the
        /// format list, then shows the form without blocking. The writing itself happens in
        /// m_SaveBtn_Click.
        /// </summary>
        public void Save()
        {
            m_bSilent = false;

            if (m_ScanMode == ScanMode.SCAN_PICTURE)
            {
                m_TextBoxFileName.Text = m_ScanSettingsToFile.PictureBaseName;
                m_TextBoxLocation.Text = m_ScanSettingsToFile.PictureLocation;
                m_CheckBoxNewDateAsFolder.Checked = m_ScanSettingsToFile.PictureSaveInNewFolder;
            }
            else
            {
                m_TextBoxFileName.Text = m_ScanSettingsToFile.DocumentBaseName;
                m_TextBoxLocation.Text = m_ScanSettingsToFile.DocumentLocation;
                m_CheckBoxNewDateAsFolder.Checked = m_ScanSettingsToFile.DocumentSaveInNewFolder;
            }

            int defaultItem = 0;
            m_ComboBoxFileFormat.Items.Clear();
            m_ComboBoxFileFormat.Items.AddRange(SetupImageFormatItems(m_ScanMode, ref defaultItem));
            // The selection must exist before RefreshControls, because RefreshControls reads
            // OCRType from the selected item in interactive mode.
            m_ComboBoxFileFormat.SelectedIndex = defaultItem;

            RefreshControls();

            Show();
        }

        /// <summary>
        /// Saves with no user interaction, using names from the settings and the format fields set
        /// by the caller. Pages are always combined. m_bSilent is left true afterwards. The form is
        /// neither shown nor closed here.
        /// </summary>
        public void SaveSilent()
        {
            Cursor = Cursors.WaitCursor;

            string workingDirectory = Environment.CurrentDirectory;

            m_bSilent = true;

            string dir = string.Empty;
            string filename = null;

            bool bDirectoryCreated = false;
            
            try
            {
                // The outputs stay null for a ScanMode that is neither picture nor document.
                AutomaticSaveGetFileNameAndDirectory(m_ScanSettingsToFile, m_ScanMode, out filename, out dir);

                try
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                        bDirectoryCreated = true;
                    }
                }
                catch (System.IO.IOException ex)
                {
                    Log(ex);
                    // Caught by the Exceptions clause below, which reports FAIL_CREATE_DIRECTORY.
                    // Other creation errors are only logged, and the save then goes on.
                    throw new Exceptions(null, Resources.ErrorMsgSaveToFileFailed, ErrorCode.FAIL_CREATE_DIRECTORY);
                }
                catch (Exception ex)
                {
                    Log(ex);
                }

                SaveInternal(filename, dir);
                
                // Source images are deleted only after SaveInternal returns without throwing.
                DeleteImages(m_ImagesToSave);

                DialogResult = DialogResult.OK;
            }
            catch (Exceptions ex)
            {
                Log(ex);
                ErrorHandler.Handle(this, ex.ErrorCode, ex.ErrorMessage);
            }
            catch (Exception ex)
            {
                Log(ex);
                try
                {
                    if (bDirectoryCreated && Directory.Exists(dir))
                    {
                        // A recursive delete, so files already written into the new folder are
                        // removed with it. The Exceptions path above does not do this cleanup.
                        Directory.Delete(dir, true);
                    }
                }
                catch (Exception exp)
                {
                    Log(exp);
                }
                ErrorHandler.Handle(this, ErrorCode.FAIL_SAVE_TO_FILE, Resources.ErrorMsgSaveToFileFailed);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                Environment.CurrentDirectory = workingDirectory;
            }
        }

        /// <summary>
        /// Disposes each image before deleting its file. If either step fails, it creates a marker
        /// named after the file with ".succeed" added, so "page.bmp" gives "page.bmp.succeed". The
        /// list is cleared even when some deletions failed.
        /// </summary>
        private void DeleteImages(List<Inkjet.Core.Media.Image> images)
        {
            foreach (Inkjet.Core.Media.Image image in images)
            {
                string filePath = image.FullName;
                try
                {
                    image.Dispose();
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    Log(ex);
                    try
                    {
                        string path = filePath + ".succeed";
                        var fs = File.Create(path);
                        fs.Close();
                    }
                    catch (Exception exp)
                    {
                        Log(exp);
                    }
                }
            }
            images.Clear();
        }

        /// <summary>
        /// Validates the target again, then writes m_ImagesToSave with the current quality, format,
        /// OCR type and resolution. Combining is forced on in silent mode and follows the checkbox
        /// otherwise. It returns the number of images whose Sent flag is set after Execute.
        /// </summary>
        private int SaveInternal(string filename, string folder)
        {
            FileOperator.ValidateSaveFilePathAndName(folder, filename, 3);

            new SaveToFileAction()
            {
                Compression = m_Quality,
                FileName = filename,
                Folder = folder,
                ImageFormat = this.ImageFormat,
                OCRType = this.OCRType,
                CombineMultiplePages = (m_bSilent ? true : m_CheckBoxCombinePage.Checked),
                Resolution = m_Resolution,
            }.Execute(m_ImagesToSave);

            int count = 0;
            foreach (Inkjet.Core.Media.Image image in m_ImagesToSave)
            {
                if (image.Sent)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// With the new-folder option the directory is the stored location plus a backslash and the
        /// short date string. Otherwise it is the stored location as is. The file name is always
        /// the stored base name for the mode.
        /// </summary>
        private static void AutomaticSaveGetFileNameAndDirectory(Inkjet.DeviceSettings.ScanSettingsToFile scanSettings, ScanMode scanMode, out string fileName, out string fileDirectory)
        {
            string currentDate = Localization.GetShortDateStringWithDashes();
            fileName = null;
            fileDirectory = null;
            if (scanMode == ScanMode.SCAN_PICTURE)
            {
                if (scanSettings.PictureSaveInNewFolder)
                {
                    fileDirectory = scanSettings.PictureLocation + @"\" + currentDate;
                    fileName = scanSettings.PictureBaseName;
                }
                else
                {
                    fileDirectory = scanSettings.PictureLocation;
                    fileName = scanSettings.PictureBaseName;
                }
            }
            else if (scanMode == ScanMode.SCAN_DOCUMENT)
            {
                if (scanSettings.DocumentSaveInNewFolder)
                {
                    fileDirectory = scanSettings.DocumentLocation + @"\" + currentDate;
                    fileName = scanSettings.DocumentBaseName;
                }
                else
                {
                    fileDirectory = scanSettings.DocumentLocation;
                    fileName = scanSettings.DocumentBaseName;
                }
            }
        }
        
        /// <summary>
        /// Set to true in the save handler's finally block and to false only by the Cancel button.
        /// </summary>
        private bool m_bFormClosingBySave;
        /// <summary>
        /// When the close does not follow a save, pending images prompt the user: No cancels the
        /// close, and Yes deletes the images. After a save attempt the close is refused while
        /// either list holds images. Because the flag stays true until Cancel is clicked, later
        /// close requests also take that branch.
        /// </summary>
        private void ScanToFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_bFormClosingBySave)
            {
                if (m_ImagesToSave.Count > 0)
                {
                    if (MessageForm.Show(Resources.FinishEditingText, "<<ProductName>>", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        DeleteImages(m_ImagesToSave);
                    }
                }

                return;
            }
            
            if (m_bFormClosingBySave)
            {
                if (m_ImagesToSave.Count > 0 || m_MoreImagesToSave.Count > 0)
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Clearing the flag makes the close ask about pending images instead of refusing silently.
        /// </summary>
        private void m_CancelBtn_Click(object sender, EventArgs e)
        {
            m_bFormClosingBySave = false;
            Close();
        }

        /// <summary>
        /// The notice panel depends on the checkbox state, so the layout is recalculated.
        /// </summary>
        private void m_CheckBoxCombinePage_CheckedChanged(object sender, EventArgs e)
        {
            RefreshControls();
        }

        /// <summary>
        /// The combine option and the notice depend on the OCR output of the newly selected item.
        /// </summary>
        private void m_ComboBoxFileFormat_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            RefreshControls();
        }
#endregion

        /// <summary>
        /// Removes the TopMost state set at creation, so other windows can cover the form once it
        /// loses focus.
        /// </summary>
        private void ScanToFileForm_Deactivate(object sender, EventArgs e)
        {
            TopMost = false;
        }

        /// <summary>
        /// Reading Handle here logs the handle value after the base close logic has run.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            LoggerManager.Default.WriteLog("Closed form handle :" + Handle, LogLevel.INF, LogCategory.FORM_SHOW_HIDE, this);
        }

        /// <summary>
        /// Clears every tooltip before the base disposal, whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            m_ToolTip.RemoveAll();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. In the layout table the combine option takes row 0, the file name
        /// row 1, the notice row 2, the spacer row 3 and the save location row 5. The file name
        /// text box allows up to 255 characters and the folder text box 247. Combining starts
        /// checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanToFileForm));
            this.m_SaveBtn = new CommonControls.Button.CustomButton();
            this.m_CancelBtn = new CommonControls.Button.CustomButton();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ScanToFileLabel = new System.Windows.Forms.Label();
            this.m_PanelCombinePage = new System.Windows.Forms.Panel();
            this.m_CheckBoxCombinePage = new CommonControls.CheckBox.CustomCheckBox();
            this.m_SingleFilePanel = new System.Windows.Forms.Panel();
            this.m_TextBoxFileName = new CommonControls.TextBox.CustomTextBox();
            this.m_FilenameLabel = new System.Windows.Forms.Label();
            this.m_PanelFileNameNotice = new System.Windows.Forms.Panel();
            this.m_SingleFileTitleLabel = new System.Windows.Forms.Label();
            this.m_TitleLabel = new System.Windows.Forms.Label();
            this.m_ComboBoxFileFormat = new CommonControls.ComboBox.CustomComboBox();
            this.m_SaveAsLabel = new System.Windows.Forms.Label();
            this.m_MainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_SaveLocationPanel = new System.Windows.Forms.Panel();
            this.m_CheckBoxNewDateAsFolder = new CommonControls.CheckBox.CustomCheckBox();
            this.m_ButtonBrowse = new CommonControls.Button.CustomButton();
            this.m_SingleLocationLabel = new System.Windows.Forms.Label();
            this.m_TextBoxLocation = new CommonControls.TextBox.CustomTextBox();
            this.m_DummyPanel = new System.Windows.Forms.Panel();
            this.m_PanelCombinePage.SuspendLayout();
            this.m_SingleFilePanel.SuspendLayout();
            this.m_PanelFileNameNotice.SuspendLayout();
            this.m_MainLayoutPanel.SuspendLayout();
            this.m_SaveLocationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SaveBtn
            // 
            resources.ApplyResources(this.m_SaveBtn, "m_SaveBtn");
            this.m_SaveBtn.ButtonStyle = CommonControls.Button.ButtonStyle.Common;
            this.m_SaveBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_SaveBtn.Name = "m_SaveBtn";
            this.m_SaveBtn.UseVisualStyleBackColor = true;
            this.m_SaveBtn.Click += new System.EventHandler(this.m_SaveBtn_Click);
            // 
            // m_CancelBtn
            // 
            resources.ApplyResources(this.m_CancelBtn, "m_CancelBtn");
            this.m_CancelBtn.ButtonStyle = CommonControls.Button.ButtonStyle.Common;
            this.m_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBtn.Name = "m_CancelBtn";
            this.m_CancelBtn.UseVisualStyleBackColor = true;
            this.m_CancelBtn.Click += new System.EventHandler(this.m_CancelBtn_Click);
            // 
            // m_ToolTip
            // 
            this.m_ToolTip.AutoPopDelay = ScanToFileForm.m_DurationTimeToolTip;
            this.m_ToolTip.InitialDelay = 500;
            this.m_ToolTip.ReshowDelay = 100;
            // 
            // m_ScanToFileLabel
            // 
            resources.ApplyResources(this.m_ScanToFileLabel, "m_ScanToFileLabel");
            this.m_ScanToFileLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_ScanToFileLabel.ForeColor = System.Drawing.Color.White;
            this.m_ScanToFileLabel.Name = "m_ScanToFileLabel";
            // 
            // m_PanelCombinePage
            // 
            this.m_PanelCombinePage.Controls.Add(this.m_CheckBoxCombinePage);
            resources.ApplyResources(this.m_PanelCombinePage, "m_PanelCombinePage");
            this.m_PanelCombinePage.Name = "m_PanelCombinePage";
            // 
            // m_CheckBoxCombinePage
            // 
            resources.ApplyResources(this.m_CheckBoxCombinePage, "m_CheckBoxCombinePage");
            this.m_CheckBoxCombinePage.BackColor = System.Drawing.Color.Transparent;
            this.m_CheckBoxCombinePage.Checked = true;
            this.m_CheckBoxCombinePage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_CheckBoxCombinePage.ForeColor = System.Drawing.Color.FromArgb(189,188,188);
            this.m_CheckBoxCombinePage.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_CheckBoxCombinePage.Name = "m_CheckBoxCombinePage";
            this.m_CheckBoxCombinePage.UseVisualStyleBackColor = true;
            this.m_CheckBoxCombinePage.CheckedChanged += new System.EventHandler(this.m_CheckBoxCombinePage_CheckedChanged);
            // 
            // m_SingleFilePanel
            // 
            this.m_SingleFilePanel.Controls.Add(this.m_TextBoxFileName);
            this.m_SingleFilePanel.Controls.Add(this.m_FilenameLabel);
            resources.ApplyResources(this.m_SingleFilePanel, "m_SingleFilePanel");
            this.m_SingleFilePanel.Name = "m_SingleFilePanel";
            // 
            // m_TextBoxFileName
            // 
            this.m_TextBoxFileName.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_TextBoxFileName.AllowedCharacters")));
            this.m_TextBoxFileName.BackColor = System.Drawing.Color.Transparent;
            this.m_TextBoxFileName.BeepIfMaximumLengthExceeded = true;
            this.m_TextBoxFileName.CharactersToUse = CommonControls.TextBox.CharacterSet.Full;
            resources.ApplyResources(this.m_TextBoxFileName, "m_TextBoxFileName");
            this.m_TextBoxFileName.MaxLength = 255;
            this.m_TextBoxFileName.Name = "m_TextBoxFileName";
            this.m_TextBoxFileName.PasswordChar = '\0';
            this.m_TextBoxFileName.ReadOnly = false;
            this.m_TextBoxFileName.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_TextBoxFileName.RestrictedCharacters")));
            this.m_TextBoxFileName.UseSystemPasswordChar = false;
            // 
            // m_FilenameLabel
            // 
            resources.ApplyResources(this.m_FilenameLabel, "m_FilenameLabel");
            this.m_FilenameLabel.Name = "m_FilenameLabel";
            // 
            // m_PanelFileNameNotice
            // 
            this.m_PanelFileNameNotice.Controls.Add(this.m_SingleFileTitleLabel);
            resources.ApplyResources(this.m_PanelFileNameNotice, "m_PanelFileNameNotice");
            this.m_PanelFileNameNotice.Name = "m_PanelFileNameNotice";
            // 
            // m_SingleFileTitleLabel
            // 
            resources.ApplyResources(this.m_SingleFileTitleLabel, "m_SingleFileTitleLabel");
            this.m_SingleFileTitleLabel.Name = "m_SingleFileTitleLabel";
            // 
            // m_TitleLabel
            // 
            resources.ApplyResources(this.m_TitleLabel, "m_TitleLabel");
            this.m_TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_TitleLabel.Name = "m_TitleLabel";
            // 
            // m_ComboBoxFileFormat
            // 
            resources.ApplyResources(this.m_ComboBoxFileFormat, "m_ComboBoxFileFormat");
            this.m_ComboBoxFileFormat.MaxDropDownItems = 8;
            this.m_ComboBoxFileFormat.Name = "m_ComboBoxFileFormat";
            this.m_ComboBoxFileFormat.UseVisualStyleBackColor = false;
            this.m_ComboBoxFileFormat.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_ComboBoxFileFormat_SelectedIndexChanged);
            // 
            // m_SaveAsLabel
            // 
            this.m_SaveAsLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_SaveAsLabel, "m_SaveAsLabel");
            this.m_SaveAsLabel.Name = "m_SaveAsLabel";
            // 
            // m_MainLayoutPanel
            // 
            resources.ApplyResources(this.m_MainLayoutPanel, "m_MainLayoutPanel");
            this.m_MainLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_MainLayoutPanel.Controls.Add(this.m_PanelFileNameNotice, 0, 2);
            this.m_MainLayoutPanel.Controls.Add(this.m_SingleFilePanel, 0, 1);
            this.m_MainLayoutPanel.Controls.Add(this.m_PanelCombinePage, 0, 0);
            this.m_MainLayoutPanel.Controls.Add(this.m_SaveLocationPanel, 0, 5);
            this.m_MainLayoutPanel.Controls.Add(this.m_DummyPanel, 0, 3);
            this.m_MainLayoutPanel.Name = "m_MainLayoutPanel";
            // 
            // m_SaveLocationPanel
            // 
            this.m_SaveLocationPanel.Controls.Add(this.m_CheckBoxNewDateAsFolder);
            this.m_SaveLocationPanel.Controls.Add(this.m_ButtonBrowse);
            this.m_SaveLocationPanel.Controls.Add(this.m_SingleLocationLabel);
            this.m_SaveLocationPanel.Controls.Add(this.m_TextBoxLocation);
            resources.ApplyResources(this.m_SaveLocationPanel, "m_SaveLocationPanel");
            this.m_SaveLocationPanel.Name = "m_SaveLocationPanel";
            // 
            // m_CheckBoxNewDateAsFolder
            // 
            resources.ApplyResources(this.m_CheckBoxNewDateAsFolder, "m_CheckBoxNewDateAsFolder");
            this.m_CheckBoxNewDateAsFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_CheckBoxNewDateAsFolder.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_CheckBoxNewDateAsFolder.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_CheckBoxNewDateAsFolder.Name = "m_CheckBoxNewDateAsFolder";
            this.m_CheckBoxNewDateAsFolder.UseVisualStyleBackColor = true;
            // 
            // m_ButtonBrowse
            // 
            resources.ApplyResources(this.m_ButtonBrowse, "m_ButtonBrowse");
            this.m_ButtonBrowse.Name = "m_ButtonBrowse";
            this.m_ButtonBrowse.UseVisualStyleBackColor = true;
            this.m_ButtonBrowse.Click += new System.EventHandler(this.m_BrowserBtn_Click);
            // 
            // m_SingleLocationLabel
            // 
            resources.ApplyResources(this.m_SingleLocationLabel, "m_SingleLocationLabel");
            this.m_SingleLocationLabel.Name = "m_SingleLocationLabel";
            // 
            // m_TextBoxLocation
            // 
            this.m_TextBoxLocation.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_TextBoxLocation.AllowedCharacters")));
            this.m_TextBoxLocation.BackColor = System.Drawing.Color.Transparent;
            this.m_TextBoxLocation.BeepIfMaximumLengthExceeded = true;
            this.m_TextBoxLocation.CharactersToUse = CommonControls.TextBox.CharacterSet.Full;
            resources.ApplyResources(this.m_TextBoxLocation, "m_TextBoxLocation");
            this.m_TextBoxLocation.MaxLength = 247;
            this.m_TextBoxLocation.Name = "m_TextBoxLocation";
            this.m_TextBoxLocation.PasswordChar = '\0';
            this.m_TextBoxLocation.ReadOnly = false;
            this.m_TextBoxLocation.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_TextBoxLocation.RestrictedCharacters")));
            this.m_TextBoxLocation.UseSystemPasswordChar = false;
            // 
            // m_DummyPanel
            // 
            resources.ApplyResources(this.m_DummyPanel, "m_DummyPanel");
            this.m_DummyPanel.Name = "m_DummyPanel";
            // 
            // ScanToFileForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.m_SaveBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_CancelBtn;
            this.Controls.Add(this.m_SaveAsLabel);
            this.Controls.Add(this.m_ComboBoxFileFormat);
            this.Controls.Add(this.m_TitleLabel);
            this.Controls.Add(this.m_ScanToFileLabel);
            this.Controls.Add(this.m_CancelBtn);
            this.Controls.Add(this.m_SaveBtn);
            this.Controls.Add(this.m_MainLayoutPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanToFileForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.ScanToFileForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScanToFileForm_FormClosing);
            this.m_PanelCombinePage.ResumeLayout(false);
            this.m_PanelCombinePage.PerformLayout();
            this.m_SingleFilePanel.ResumeLayout(false);
            this.m_PanelFileNameNotice.ResumeLayout(false);
            this.m_PanelFileNameNotice.PerformLayout();
            this.m_MainLayoutPanel.ResumeLayout(false);
            this.m_SaveLocationPanel.ResumeLayout(false);
            this.m_SaveLocationPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
