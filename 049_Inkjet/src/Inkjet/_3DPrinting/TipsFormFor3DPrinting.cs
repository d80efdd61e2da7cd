/*
 * A fixed-size dialog that cannot be maximized or minimized, showing 3D printing tips with a
 * camera instruction picture, a tutorial link, a do-not-show checkbox and an OK button. Layout and
 * most text are applied from the form's resources. The constructor then creates a
 * TipsFor3DPrintingModel and sets the window title and icon. The link runs the model's more-info
 * command, the checkbox writes the inverse of its state to the model's CanOpen3DPrintingTipsForm
 * flag, and OK only closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommonControls.Button;
using CommonControls.CheckBox;
using CommonControls.Forms;

using Inkjet._3DPrinting.Models;
using Inkjet._3DPrinting.Properties;

namespace Inkjet._3DPrinting
{
    [DesignerCategory("form")]
    public class TipsFormFor3DPrinting : BlackFadeForm
    {
        #region UI    
        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose skips
        /// straight to the base call.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label m_IntroductionLabel;
        private Label m_FirstTipFor3DPrinting;
        private Label m_SecondTipFor3DPrints;
        private Label m_TutorailLinkFor3DPrints;
        private LinkLabel m_TutorailLink;
        private CustomCheckBox m_DonotShowCheckBox;
        private CustomButton m_OKButton;

        private TipsFor3DPrintingModel m_TipsModel;
        private Label m_TipsLabel;
        private PictureBox m_3DCameraInstructionPicture;
        private Label m_FirstPictureLabel;
        private Label m_SecondPictureLabel;
        #endregion

        #region Override Functions
        /// <summary> 
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region UI
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TipsFormFor3DPrinting));
            this.m_IntroductionLabel = new System.Windows.Forms.Label();
            this.m_FirstTipFor3DPrinting = new System.Windows.Forms.Label();
            this.m_SecondTipFor3DPrints = new System.Windows.Forms.Label();
            this.m_TutorailLinkFor3DPrints = new System.Windows.Forms.Label();
            this.m_TutorailLink = new System.Windows.Forms.LinkLabel();
            this.m_DonotShowCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_TipsLabel = new System.Windows.Forms.Label();
            this.m_3DCameraInstructionPicture = new System.Windows.Forms.PictureBox();
            this.m_FirstPictureLabel = new System.Windows.Forms.Label();
            this.m_SecondPictureLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_3DCameraInstructionPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_IntroductionLabel
            // 
            resources.ApplyResources(this.m_IntroductionLabel, "m_IntroductionLabel");
            this.m_IntroductionLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_IntroductionLabel.Name = "m_IntroductionLabel";
            // 
            // m_FirstTipFor3DPrinting
            // 
            resources.ApplyResources(this.m_FirstTipFor3DPrinting, "m_FirstTipFor3DPrinting");
            this.m_FirstTipFor3DPrinting.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_FirstTipFor3DPrinting.Name = "m_FirstTipFor3DPrinting";
            // 
            // m_SecondTipFor3DPrints
            // 
            this.m_SecondTipFor3DPrints.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            resources.ApplyResources(this.m_SecondTipFor3DPrints, "m_SecondTipFor3DPrints");
            this.m_SecondTipFor3DPrints.Name = "m_SecondTipFor3DPrints";
            // 
            // m_TutorailLinkFor3DPrints
            // 
            resources.ApplyResources(this.m_TutorailLinkFor3DPrints, "m_TutorailLinkFor3DPrints");
            this.m_TutorailLinkFor3DPrints.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_TutorailLinkFor3DPrints.Name = "m_TutorailLinkFor3DPrints";
            // 
            // m_TutorailLink
            // 
            this.m_TutorailLink.ActiveLinkColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_TutorailLink, "m_TutorailLink");
            this.m_TutorailLink.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.m_TutorailLink.Name = "m_TutorailLink";
            this.m_TutorailLink.TabStop = true;
            this.m_TutorailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_TutorailLink_LinkClicked);
            // 
            // m_DonotShowCheckBox
            // 
            resources.ApplyResources(this.m_DonotShowCheckBox, "m_DonotShowCheckBox");
            this.m_DonotShowCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_DonotShowCheckBox.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_DonotShowCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_DonotShowCheckBox.Name = "m_DonotShowCheckBox";
            this.m_DonotShowCheckBox.UseVisualStyleBackColor = true;
            this.m_DonotShowCheckBox.CheckedChanged += new System.EventHandler(this.m_DonotShowCheckBox_CheckedChanged);
            // 
            // m_OKButton
            // 
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.OK;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_TipsLabel
            // 
            resources.ApplyResources(this.m_TipsLabel, "m_TipsLabel");
            this.m_TipsLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_TipsLabel.Name = "m_TipsLabel";
            // 
            // m_3DCameraInstructionPicture
            // 
            this.m_3DCameraInstructionPicture.Image = global::Inkjet._3DPrinting.Properties.Resources._3DCameraInstruction;
            resources.ApplyResources(this.m_3DCameraInstructionPicture, "m_3DCameraInstructionPicture");
            this.m_3DCameraInstructionPicture.Name = "m_3DCameraInstructionPicture";
            this.m_3DCameraInstructionPicture.TabStop = false;
            // 
            // m_FirstPictureLabel
            // 
            resources.ApplyResources(this.m_FirstPictureLabel, "m_FirstPictureLabel");
            this.m_FirstPictureLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_FirstPictureLabel.Name = "m_FirstPictureLabel";
            // 
            // m_SecondPictureLabel
            // 
            resources.ApplyResources(this.m_SecondPictureLabel, "m_SecondPictureLabel");
            this.m_SecondPictureLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_SecondPictureLabel.Name = "m_SecondPictureLabel";
            // 
            // TipsFormFor3DPrinting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.m_SecondPictureLabel);
            this.Controls.Add(this.m_FirstPictureLabel);
            this.Controls.Add(this.m_3DCameraInstructionPicture);
            this.Controls.Add(this.m_TipsLabel);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_DonotShowCheckBox);
            this.Controls.Add(this.m_TutorailLink);
            this.Controls.Add(this.m_TutorailLinkFor3DPrints);
            this.Controls.Add(this.m_SecondTipFor3DPrints);
            this.Controls.Add(this.m_FirstTipFor3DPrinting);
            this.Controls.Add(this.m_IntroductionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TipsFormFor3DPrinting";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.m_3DCameraInstructionPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region constructor
        public TipsFormFor3DPrinting()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the model exists before the user can click
            // the link or the checkbox.
            Initial();

            this.Icon = CommonControls.Properties.Resources.AiO;
        }
        #endregion

        #region private Function
        private void Initial()
        {
            m_TipsModel = new TipsFor3DPrintingModel();
            this.Text = Resources.ProductName;
        }

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_TutorailLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_TipsModel != null)
            {
                m_TipsModel.OpenMoreInfoURLCommand.Execute(null);
            }
        }
        #endregion

        private void m_DonotShowCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_TipsModel != null)
            {
                // A ticked box gives false, so the tips form is marked not to open again, and
                // unticking it sets the flag back to true.
                m_TipsModel.CanOpen3DPrintingTipsForm = !m_DonotShowCheckBox.Checked;
            }
        }

    }

    
}
