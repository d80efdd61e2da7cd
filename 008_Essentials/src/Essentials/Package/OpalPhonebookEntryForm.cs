/*
 * Declares the controls of the phonebook entry dialog and lays them out from the form's localized
 * resources. The dialog's handlers read and check the name, fax number and quick-dial fields
 * through these controls.
 */
namespace Essentials.Package
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using Inkjet.DeviceSettings;
    using Inkjet.Localization;
    using CommonControls.Forms;
    using CommonControls;
    using CommonControls.ComboBox;
    using CommonControls.TextBox;

    ///-----------------------------------------------------------------------------
    /// Class	 : OpalPhonebookEntryForm
    ///
    /// <summary>
    /// This class provides phonebook entry form for editing user-name/fax-number
    /// </summary>
    ///-----------------------------------------------------------------------------
    public partial class OpalPhonebookEntryForm
    {
        #region Members
        /// <summary>
        /// Duration in milliseconds passed to ToolTip.Show for warning tooltips, so 3000 keeps a
        /// warning up for three seconds.
        /// </summary>
        private const int m_DurationTimeToolTip = 3000;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private CommonControls.TextBox.CustomTextBox m_NameTextBox;
        /// <summary>
        /// Limited to 47 characters. The constructor replaces its AllowedCharacters with 0–9, #, *,
        /// (, ), comma, hyphen and space. Its RestrictInput event shows the fax-number warning
        /// tooltip.
        /// </summary>
        private CommonControls.TextBox.CustomTextBox m_FaxNumberTextBox;
        private CommonControls.Button.CustomButton m_OkButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private System.Windows.Forms.ToolTip m_ToolTipForWarning;
        /// <summary>
        /// Its first item is a select placeholder, followed by the digits 0–9, or only 1–3 when
        /// isPuma5500 is true. GetQuickDialLocation maps any non-digit text to Location_None.
        /// </summary>
        private CustomComboBox m_QuickDialCombo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // The components container, which owns the warning tooltip, is disposed only on an
            // explicit dispose.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }

            //Unsubscrib Events
            this.UnSubscribEvents();

            // Event unsubscription has already run before this call, whether or not disposing is
            // true.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpalPhonebookEntryForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_NameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_FaxNumberTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_OkButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_ToolTipForWarning = new System.Windows.Forms.ToolTip(this.components);
            this.m_QuickDialCombo = new CustomComboBox();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.m_ToolTipForWarning.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            //
            // label2
            //
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.m_ToolTipForWarning.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            //
            // label3
            //
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.m_ToolTipForWarning.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            //
            // m_NameTextBox
            //
            this.m_NameTextBox.AccessibleDescription = null;
            this.m_NameTextBox.AccessibleName = null;
            this.m_NameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NameTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_NameTextBox, "m_NameTextBox");
            this.m_NameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_NameTextBox.BackgroundImage = null;
            this.m_NameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_NameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Alphanumeric;
            this.m_NameTextBox.MaxLength = 39;
            this.m_NameTextBox.Name = "m_NameTextBox";
            this.m_NameTextBox.PasswordChar = '\0';
            this.m_NameTextBox.ReadOnly = false;
            this.m_NameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NameTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_NameTextBox, resources.GetString("m_NameTextBox.ToolTip"));
            this.m_NameTextBox.UseSystemPasswordChar = false;
            //
            // m_FaxNumberTextBox
            //
            this.m_FaxNumberTextBox.AccessibleDescription = null;
            this.m_FaxNumberTextBox.AccessibleName = null;
            this.m_FaxNumberTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FaxNumberTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_FaxNumberTextBox, "m_FaxNumberTextBox");
            this.m_FaxNumberTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_FaxNumberTextBox.BackgroundImage = null;
            this.m_FaxNumberTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_FaxNumberTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Restricted;
            this.m_FaxNumberTextBox.MaxLength = 47;
            this.m_FaxNumberTextBox.Name = "m_FaxNumberTextBox";
            this.m_FaxNumberTextBox.PasswordChar = '\0';
            this.m_FaxNumberTextBox.ReadOnly = false;
            this.m_FaxNumberTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FaxNumberTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_FaxNumberTextBox, resources.GetString("m_FaxNumberTextBox.ToolTip"));
            this.m_FaxNumberTextBox.UseSystemPasswordChar = false;
            //
            // m_OkButton
            //
            this.m_OkButton.AccessibleDescription = null;
            this.m_OkButton.AccessibleName = null;
            resources.ApplyResources(this.m_OkButton, "m_OkButton");
            this.m_OkButton.BackgroundImage = null;
            this.m_OkButton.ButtonStyle = CommonControls.Button.ButtonStyle.VelnetoAiO2010;
            this.m_OkButton.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_OkButton.Name = "m_OkButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_OkButton, resources.GetString("m_OkButton.ToolTip"));
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            //
            // m_CancelButton
            //
            this.m_CancelButton.AccessibleDescription = null;
            this.m_CancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.BackgroundImage = null;
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.VelnetoAiO2010;
            this.m_CancelButton.DialogResult = DialogResult.Cancel;
            this.m_CancelButton.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_CancelButton, resources.GetString("m_CancelButton.ToolTip"));
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            //
            // m_QuickDialCombo
            //
            this.m_QuickDialCombo.AccessibleDescription = null;
            this.m_QuickDialCombo.AccessibleName = null;
            resources.ApplyResources(this.m_QuickDialCombo, "m_QuickDialCombo");
            this.m_QuickDialCombo.BackgroundImage = null;
            this.m_QuickDialCombo.MaxDropDownItems = 5;
            this.m_QuickDialCombo.Name = "m_QuickDialCombo";
            this.m_ToolTipForWarning.SetToolTip(this.m_QuickDialCombo, resources.GetString("m_QuickDialCombo.ToolTip"));
            this.m_QuickDialCombo.UseVisualStyleBackColor = true;
            //
            // OpalPhonebookEntryForm
            //
            this.AcceptButton = this.m_OkButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.BackgroundImage = null;
            this.CancelButton = this.m_CancelButton;
            this.Controls.Add(this.m_QuickDialCombo);
            this.Controls.Add(this.m_OkButton);
            this.Controls.Add(this.m_FaxNumberTextBox);
            this.Controls.Add(this.m_NameTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_CancelButton);
            this.ForeColor = Color.FromArgb(189, 188, 188);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpalPhonebookEntryForm";
            this.ShowInTaskbar = false;
            this.m_ToolTipForWarning.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.HelpButtonClicked += new CancelEventHandler(this.PhoneBookEntryForm_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.PhoneBookEntryForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
