namespace Inkjet.Editing.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Inkjet.Diagnostics.Logging;
    using Inkjet.Editing.Winform.Properties;

    [DesignerCategory("Form")]
    public partial class ChooseFontForm
    {
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label m_FontLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private CommonControls.TextBox.CustomTextBox m_FontTextBox;
        private CommonControls.TextBox.CustomTextBox m_SizeTextBox;
        private CommonControls.ListBox.CustomListBox m_FontListBox;
        private CommonControls.ListBox.CustomListBox m_SizeListBox;
        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.Button.CustomButton m_OKButton;
        private System.Windows.Forms.Label label3;
        private CommonControls.RadioButton.BitmapRadioButton m_LeftAlignRadioButton;
        private CommonControls.RadioButton.BitmapRadioButton m_CenterAlignRadioButton;
        private CommonControls.RadioButton.BitmapRadioButton m_RightAlignRadioButton;
        private CommonControls.CheckBox.BitmapCheckBox m_TextBoldCheckBox;
        private CommonControls.CheckBox.BitmapCheckBox m_TextItalicCheckBox;
        private CommonControls.CheckBox.BitmapCheckBox m_TextUnderlineCheckBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFontForm));
            this.m_FontLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_FontTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_SizeTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_FontListBox = new CommonControls.ListBox.CustomListBox();
            this.m_SizeListBox = new CommonControls.ListBox.CustomListBox();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.label3 = new System.Windows.Forms.Label();
            this.m_LeftAlignRadioButton = new CommonControls.RadioButton.BitmapRadioButton();
            this.m_CenterAlignRadioButton = new CommonControls.RadioButton.BitmapRadioButton();
            this.m_RightAlignRadioButton = new CommonControls.RadioButton.BitmapRadioButton();
            this.m_TextBoldCheckBox = new CommonControls.CheckBox.BitmapCheckBox();
            this.m_TextItalicCheckBox = new CommonControls.CheckBox.BitmapCheckBox();
            this.m_TextUnderlineCheckBox = new CommonControls.CheckBox.BitmapCheckBox();
            this.SuspendLayout();
            // 
            // m_FontLabel
            // 
            resources.ApplyResources(this.m_FontLabel, "m_FontLabel");
            this.m_FontLabel.Name = "m_FontLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_FontTextBox
            // 
            this.m_FontTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FontTextBox.AllowedCharacters")));
            this.m_FontTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_FontTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_FontTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.CharactersCustom;
            resources.ApplyResources(this.m_FontTextBox, "m_FontTextBox");
            this.m_FontTextBox.ForeColor = System.Drawing.Color.Black;
            this.m_FontTextBox.MaxLength = 512;
            this.m_FontTextBox.Name = "m_FontTextBox";
            this.m_FontTextBox.PasswordChar = '\0';
            this.m_FontTextBox.ReadOnly = true;
            this.m_FontTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FontTextBox.RestrictedCharacters")));
            this.m_FontTextBox.UseSystemPasswordChar = false;
            // 
            // m_SizeTextBox
            // 
            this.m_SizeTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_SizeTextBox.AllowedCharacters")));
            this.m_SizeTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SizeTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_SizeTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.CharactersCustom;
            resources.ApplyResources(this.m_SizeTextBox, "m_SizeTextBox");
            this.m_SizeTextBox.ForeColor = System.Drawing.Color.Black;
            this.m_SizeTextBox.MaxLength = 2;
            this.m_SizeTextBox.Name = "m_SizeTextBox";
            this.m_SizeTextBox.PasswordChar = '\0';
            this.m_SizeTextBox.ReadOnly = true;
            this.m_SizeTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_SizeTextBox.RestrictedCharacters")));
            this.m_SizeTextBox.UseSystemPasswordChar = false;
            // 
            // m_FontListBox
            // 
            this.m_FontListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.m_FontListBox.DrawStyle = CommonControls.ListBox.ListBoxStyle.OwnerDrawText;
            this.m_FontListBox.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_FontListBox, "m_FontListBox");
            this.m_FontListBox.MultiSelect = true;
            this.m_FontListBox.Name = "m_FontListBox";
            this.m_FontListBox.TextStartPoint = new System.Drawing.Point(10, 2);
            this.m_FontListBox.TopItem = null;
            this.m_FontListBox.SelectedIndexChanged += new System.EventHandler(this.m_FontListBox_SelectedIndexChanged);
            // 
            // m_SizeListBox
            // 
            this.m_SizeListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.m_SizeListBox.DrawStyle = CommonControls.ListBox.ListBoxStyle.OwnerDrawText;
            this.m_SizeListBox.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_SizeListBox, "m_SizeListBox");
            this.m_SizeListBox.MultiSelect = true;
            this.m_SizeListBox.Name = "m_SizeListBox";
            this.m_SizeListBox.TextStartPoint = new System.Drawing.Point(10, 2);
            this.m_SizeListBox.TopItem = null;
            this.m_SizeListBox.SelectedIndexChanged += new System.EventHandler(this.m_SizeListBox_SelectedIndexChanged);
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.BlueButton;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_OKButton
            // 
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.BlueButton;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_LeftAlignRadioButton
            // 
            this.m_LeftAlignRadioButton.Checked = true;
            this.m_LeftAlignRadioButton.CheckedBitmap = Resources.leftalignselected;
            this.m_LeftAlignRadioButton.CheckedHighlightBitmap = Resources.leftalignselectedmouseover;
            this.m_LeftAlignRadioButton.CheckedPressedBitmap = Resources.leftalignselectedmousedown;
            resources.ApplyResources(this.m_LeftAlignRadioButton, "m_LeftAlignRadioButton");
            this.m_LeftAlignRadioButton.Name = "m_LeftAlignRadioButton";
            this.m_LeftAlignRadioButton.ShowTooltip = true;
            this.m_LeftAlignRadioButton.TabStop = true;
            this.m_LeftAlignRadioButton.UncheckedBitmap = Resources.leftalign;
            this.m_LeftAlignRadioButton.UncheckedHighlightBitmap = Resources.leftalignmouseover;
            this.m_LeftAlignRadioButton.UncheckedPressedBitmap = Resources.leftalignmousedown;
            this.m_LeftAlignRadioButton.UseVisualStyleBackColor = true;
            this.m_LeftAlignRadioButton.CheckedChanged += new System.EventHandler(this.m_ParagraphStyleRadioButton_CheckedChanged);
            // 
            // m_CenterAlignRadioButton
            // 
            this.m_CenterAlignRadioButton.CheckedBitmap = Resources.centeralignselected;
            this.m_CenterAlignRadioButton.CheckedHighlightBitmap = Resources.centeralignselectedmouseover;
            this.m_CenterAlignRadioButton.CheckedPressedBitmap = Resources.centeralignselectedmousedown;
            resources.ApplyResources(this.m_CenterAlignRadioButton, "m_CenterAlignRadioButton");
            this.m_CenterAlignRadioButton.Name = "m_CenterAlignRadioButton";
            this.m_CenterAlignRadioButton.ShowTooltip = true;
            this.m_CenterAlignRadioButton.UncheckedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("m_CenterAlignRadioButton.UncheckedBitmap")));
            this.m_CenterAlignRadioButton.UncheckedHighlightBitmap = ((System.Drawing.Bitmap)(resources.GetObject("m_CenterAlignRadioButton.UncheckedHighlightBitmap")));
            this.m_CenterAlignRadioButton.UncheckedPressedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("m_CenterAlignRadioButton.UncheckedPressedBitmap")));
            this.m_CenterAlignRadioButton.UseVisualStyleBackColor = true;
            this.m_CenterAlignRadioButton.CheckedChanged += new System.EventHandler(this.m_ParagraphStyleRadioButton_CheckedChanged);
            // 
            // m_RightAlignRadioButton
            // 
            this.m_RightAlignRadioButton.CheckedBitmap = Resources.rightalignselected;
            this.m_RightAlignRadioButton.CheckedHighlightBitmap = Resources.rightalignselectedmouseover;
            this.m_RightAlignRadioButton.CheckedPressedBitmap = Resources.rightalignselectedmousedown;
            resources.ApplyResources(this.m_RightAlignRadioButton, "m_RightAlignRadioButton");
            this.m_RightAlignRadioButton.Name = "m_RightAlignRadioButton";
            this.m_RightAlignRadioButton.ShowTooltip = true;
            this.m_RightAlignRadioButton.UncheckedBitmap = Resources.rightalign;
            this.m_RightAlignRadioButton.UncheckedHighlightBitmap = Resources.rightalignmouseover;
            this.m_RightAlignRadioButton.UncheckedPressedBitmap = Resources.rightalignmousedown;
            this.m_RightAlignRadioButton.UseVisualStyleBackColor = true;
            this.m_RightAlignRadioButton.CheckedChanged += new System.EventHandler(this.m_ParagraphStyleRadioButton_CheckedChanged);
            // 
            // m_TextBoldCheckBox
            // 
            this.m_TextBoldCheckBox.CheckedBitmap = Resources.boldselected;
            this.m_TextBoldCheckBox.CheckedHighlightBitmap = Resources.boldselectedmouseover;
            this.m_TextBoldCheckBox.CheckedPressedBitmap = Resources.boldselectedmousedown;
            resources.ApplyResources(this.m_TextBoldCheckBox, "m_TextBoldCheckBox");
            this.m_TextBoldCheckBox.Name = "m_TextBoldCheckBox";
            this.m_TextBoldCheckBox.ShowTooltip = true;
            this.m_TextBoldCheckBox.UncheckedBitmap = Resources.bold1;
            this.m_TextBoldCheckBox.UncheckedHighlightBitmap = Resources.boldmouseover;
            this.m_TextBoldCheckBox.UncheckedPressedBitmap = Resources.boldmousedown;
            this.m_TextBoldCheckBox.UseVisualStyleBackColor = true;
            this.m_TextBoldCheckBox.CheckedChanged += new System.EventHandler(this.m_TextBoldCheckBox_CheckedChanged);
            // 
            // m_TextItalicCheckBox
            // 
            this.m_TextItalicCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_TextItalicCheckBox.CheckedBitmap = Resources.italicselected;
            this.m_TextItalicCheckBox.CheckedHighlightBitmap = Resources.italicselectedmouseover;
            this.m_TextItalicCheckBox.CheckedPressedBitmap = Resources.italicmousedown;
            resources.ApplyResources(this.m_TextItalicCheckBox, "m_TextItalicCheckBox");
            this.m_TextItalicCheckBox.Name = "m_TextItalicCheckBox";
            this.m_TextItalicCheckBox.ShowTooltip = true;
            this.m_TextItalicCheckBox.UncheckedBitmap = Resources.italic1;
            this.m_TextItalicCheckBox.UncheckedHighlightBitmap = Resources.italicmouseover;
            this.m_TextItalicCheckBox.UncheckedPressedBitmap = Resources.italicmousedown;
            this.m_TextItalicCheckBox.UseVisualStyleBackColor = true;
            this.m_TextItalicCheckBox.CheckedChanged += new System.EventHandler(this.m_TextItalicCheckBox_CheckedChanged);
            // 
            // m_TextUnderlineCheckBox
            // 
            this.m_TextUnderlineCheckBox.CheckedBitmap = Resources.underlinedselected;
            this.m_TextUnderlineCheckBox.CheckedHighlightBitmap = Resources.underlinedselectedmouseover;
            this.m_TextUnderlineCheckBox.CheckedPressedBitmap = Resources.underlinedselectedmousedown;
            resources.ApplyResources(this.m_TextUnderlineCheckBox, "m_TextUnderlineCheckBox");
            this.m_TextUnderlineCheckBox.Name = "m_TextUnderlineCheckBox";
            this.m_TextUnderlineCheckBox.ShowTooltip = true;
            this.m_TextUnderlineCheckBox.UncheckedBitmap = Resources.underlined;
            this.m_TextUnderlineCheckBox.UncheckedHighlightBitmap = Resources.underlinedmouseover;
            this.m_TextUnderlineCheckBox.UncheckedPressedBitmap = Resources.italicmousedown;
            this.m_TextUnderlineCheckBox.UseVisualStyleBackColor = true;
            this.m_TextUnderlineCheckBox.CheckedChanged += new System.EventHandler(this.m_TextUnderlineCheckBox_CheckedChanged);
            // 
            // ChooseFontForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_TextUnderlineCheckBox);
            this.Controls.Add(this.m_TextItalicCheckBox);
            this.Controls.Add(this.m_TextBoldCheckBox);
            this.Controls.Add(this.m_RightAlignRadioButton);
            this.Controls.Add(this.m_CenterAlignRadioButton);
            this.Controls.Add(this.m_LeftAlignRadioButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_SizeListBox);
            this.Controls.Add(this.m_FontListBox);
            this.Controls.Add(this.m_SizeTextBox);
            this.Controls.Add(this.m_FontTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_FontLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseFontForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
