/*
 * A dark dialog that offers to print sample 2D/3D pages, links to an online tutorial, and lets the
 * user turn off future showings of the navigation form. When Print is pressed, it builds the
 * chosen sample images and closes itself. It then posts work to the main form's UI thread, and
 * that work opens the paper-loading dialog. Closing the form, by any route, records a sample-print
 * statistic through CollectHC3DSamplePrintData. The "do not show" checkbox writes the inverted
 * setting and saves it on every toggle.
 */
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core.Statistics;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;
using System.Collections.Generic;
using System.ComponentModel;
using Inkjet.Core;
using Inkjet.Core.Media;
using System;
using System.Drawing;
using CommonControls.Button;
using CommonControls;
using Inkjet.Core.Packages;


namespace Inkjet._3DPrinting
{
    [System.ComponentModel.DesignerCategory("form")]
    public class ThreeDPrintingAfterInstall : BlackFadeForm
    {

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_IntroductionLabel;
        private System.Windows.Forms.Label m_FirstTipFor3DPrinting;
        private System.Windows.Forms.LinkLabel m_TutorailLink;
        private CommonControls.Button.CustomButton m_PrintButton;
        private System.Windows.Forms.Label m_TipsLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CommonControls.RadioButton.CustomRadioButton m_NormalRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_3DRadioButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private CommonControls.CheckBox.CustomCheckBox m_DonotShowCheckBox;

        /// <summary>
        /// The sample type passed to the statistics call in OnClosing.
        /// </summary>
        private Print3DSampleType m_Print3DSampleType;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreeDPrintingAfterInstall));
            this.m_IntroductionLabel = new System.Windows.Forms.Label();
            this.m_FirstTipFor3DPrinting = new System.Windows.Forms.Label();
            this.m_TutorailLink = new System.Windows.Forms.LinkLabel();
            this.m_PrintButton = new CommonControls.Button.CustomButton();
            this.m_TipsLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_NormalRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_3DRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_DonotShowCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_IntroductionLabel
            // 
            this.m_IntroductionLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_IntroductionLabel, "m_IntroductionLabel");
            this.m_IntroductionLabel.Name = "m_IntroductionLabel";
            // 
            // m_FirstTipFor3DPrinting
            // 
            resources.ApplyResources(this.m_FirstTipFor3DPrinting, "m_FirstTipFor3DPrinting");
            this.m_FirstTipFor3DPrinting.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_FirstTipFor3DPrinting.Name = "m_FirstTipFor3DPrinting";
            // 
            // m_TutorailLink
            // 
            this.m_TutorailLink.ActiveLinkColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_TutorailLink, "m_TutorailLink");
            this.m_TutorailLink.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TutorailLink.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.m_TutorailLink.Name = "m_TutorailLink";
            this.m_TutorailLink.TabStop = true;
            this.m_TutorailLink.UseCompatibleTextRendering = true;
            this.m_TutorailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WizardButton_Click);
            // 
            // m_PrintButton
            // 
            this.m_PrintButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_PrintButton, "m_PrintButton");
            this.m_PrintButton.Name = "m_PrintButton";
            this.m_PrintButton.UseVisualStyleBackColor = true;
            this.m_PrintButton.Click += new System.EventHandler(this.m_PrintButton_Click);
            // 
            // m_TipsLabel
            // 
            resources.ApplyResources(this.m_TipsLabel, "m_TipsLabel");
            this.m_TipsLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TipsLabel.Name = "m_TipsLabel";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Inkjet._3DPrinting.Properties.Resources.Print2DAfterInstall;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_NormalRadioButton
            // 
            resources.ApplyResources(this.m_NormalRadioButton, "m_NormalRadioButton");
            this.m_NormalRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NormalRadioButton.Checked = true;
            this.m_NormalRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_NormalRadioButton.Name = "m_NormalRadioButton";
            this.m_NormalRadioButton.TabStop = true;
            this.m_NormalRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_3DRadioButton
            // 
            resources.ApplyResources(this.m_3DRadioButton, "m_3DRadioButton");
            this.m_3DRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_3DRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_3DRadioButton.Name = "m_3DRadioButton";
            this.m_3DRadioButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label2.Name = "label2";
            // 
            // m_DonotShowCheckBox
            // 
            resources.ApplyResources(this.m_DonotShowCheckBox, "m_DonotShowCheckBox");
            this.m_DonotShowCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_DonotShowCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_DonotShowCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_DonotShowCheckBox.Name = "m_DonotShowCheckBox";
            this.m_DonotShowCheckBox.UseVisualStyleBackColor = true;
            this.m_DonotShowCheckBox.CheckedChanged += new System.EventHandler(this.m_DonotShowCheckBox_CheckedChanged);
            // 
            // ThreeDPrintingAfterInstall
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.m_DonotShowCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_3DRadioButton);
            this.Controls.Add(this.m_NormalRadioButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_TipsLabel);
            this.Controls.Add(this.m_PrintButton);
            this.Controls.Add(this.m_TutorailLink);
            this.Controls.Add(this.m_FirstTipFor3DPrinting);
            this.Controls.Add(this.m_IntroductionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThreeDPrintingAfterInstall";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public ThreeDPrintingAfterInstall()
            : base()
        {
            this.InitializeComponent();
            // The icon is set after InitializeComponent, so it replaces whatever the designer
            // resources applied.
            Icon = CommonControls.Properties.Resources.AiO;
        }

        private void m_PrintButton_Click(object sender, System.EventArgs e)
        {
            // The main form is fetched before Close so the follow-up work can be posted to its UI
            // thread after this dialog is gone.
            var controlOfMainForm = Inkjet.Core.ServiceLocator.Current.GetService<System.Windows.Forms.Control>("MainForm");
            // Everything in this delegate runs later on the main form's thread, not inside this
            // click handler.
            MethodInvoker invoker = delegate
            {

                try
                {
                    LoadPaper3DPrinting loadPaperDlg = null;
                    var images = new List<Inkjet.Core.Media.Image>();
                    // Normal mode queues two pages, the 2D sample and then the 3D sample; the
                    // other choice queues only the 3D sample.
                    if (m_NormalRadioButton.Checked == true)
                    {
                        var twoDImage = new Inkjet.Core.Media.Image(LoadPaper3DPrinting.TwoD_Image_ID, LoadPaper3DPrinting.TwoD_Image_ID);
                        twoDImage.Bitmap = Inkjet._3DPrinting.Properties.Resources.Print2DAfterInstall;
                        images.Add(twoDImage);

                        var threeDImage = new Inkjet.Core.Media.Image(LoadPaper3DPrinting.ThreeD_Image_ID, LoadPaper3DPrinting.ThreeD_Image_ID);
                        threeDImage.Bitmap = Inkjet._3DPrinting.Properties.Resources.Print3DAfterInstall;
                        images.Add(threeDImage);
                    }
                    else
                    {
                        var threeDImage = new Inkjet.Core.Media.Image(LoadPaper3DPrinting.ThreeD_Image_ID, LoadPaper3DPrinting.ThreeD_Image_ID);
                        threeDImage.Bitmap = Inkjet._3DPrinting.Properties.Resources.Print3DAfterInstall;
                        images.Add(threeDImage);
                    }
                    loadPaperDlg = new LoadPaper3DPrinting(images);

                    // The dialog is shown only when it reports an installed printer; otherwise the
                    // images are built and nothing is displayed.
                    if (loadPaperDlg.AnyPrinterInstalled)
                    {
                        var jumpMgr = Inkjet.Core.ServiceLocator.Current.GetService<Inkjet.Core.JumpManager>();
                        if (jumpMgr != null)
                        {
                            // While the modal dialog is open, the jump manager is pointed at it
                            // and flagged as a preview. Both are cleared after ShowDialog returns.
                            jumpMgr.DialogInstance = loadPaperDlg;
                            jumpMgr.isPreviewForm = true;
                        }
                        Inkjet.Utilities.Window.ShowDialog(loadPaperDlg);
                        if (jumpMgr != null)
                        {
                            jumpMgr.DialogInstance = null;
                            jumpMgr.isPreviewForm = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while building or showing the dialog are logged only, because the
                    // originating form is already closed.
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }

            };
            // Close runs first, which also fires OnClosing and its statistics call. The invoker is
            // then queued with BeginInvoke, so the paper dialog opens after this form is gone. If
            // no "MainForm" service is registered, the null-conditional call skips it and nothing
            // is shown.
            Close();
            controlOfMainForm?.BeginInvoke(invoker);


        }

        private void WizardButton_Click(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The address is the "ThreeDPrintingUrl" configuration value, or an empty string
                // when the key is missing.
                Inkjet.Utilities.WebUtility.OpenURL(Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("ThreeDPrintingUrl", string.Empty));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                // Any failure to open the address is treated as a missing browser: it is logged
                // and the user sees that message.
                MessageForm.Show(Inkjet._3DPrinting.Properties.Resources.NoDefaultBrowser, Inkjet._3DPrinting.Properties.Resources.ProductName);
            }
        }

        private void m_DonotShowCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking "do not show" stores false, and unchecking stores true. Save runs on every
            // change, so the last toggle persists even if the form is not closed normally.
            Inkjet._3DPrinting.Properties.Settings.Default.ShowNavigationForm = !m_DonotShowCheckBox.Checked;
            Inkjet._3DPrinting.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Maps the sample type to a numeric code and records it: NotPrint gives 0, Print2DImage 1,
        /// Print3DImage 2, Print2D3DImage 3. Any other value records nothing. Errors are logged
        /// against the given owner and are not rethrown.
        /// </summary>
        public static void CollectHC3DSamplePrintData(Print3DSampleType print3DSampleType, object owner)
        {
            try
            {
                DataCollector dataCollector = new DataCollector();
                switch (print3DSampleType)
                {
                    case Print3DSampleType.NotPrint:
                        dataCollector.DumpPrint3DSampleImage(0);
                        break;
                    case Print3DSampleType.Print2DImage:
                        dataCollector.DumpPrint3DSampleImage(1);
                        break;
                    case Print3DSampleType.Print3DImage:
                        dataCollector.DumpPrint3DSampleImage(2);
                        break;
                    case Print3DSampleType.Print2D3DImage:
                        dataCollector.DumpPrint3DSampleImage(3);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, owner);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The statistic is written before base.OnClosing, so it is recorded even if a handler
            // later cancels the close.
            CollectHC3DSamplePrintData(m_Print3DSampleType, this);
            base.OnClosing(e);
        }
    }
}
