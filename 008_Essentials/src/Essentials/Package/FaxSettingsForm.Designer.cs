using System;
using System.Drawing;
using System.Windows.Forms;

using CommonControls;
using CommonControls.Button;
using CommonControls.CheckBox;
using CommonControls.ComboBox;
using CommonControls.TextBox;
using CommonControls.ListView;
using CommonControls.Forms;
using Inkjet.Configuration;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using Inkjet.Hardware;
using Inkjet.Core;
using Inkjet.Localization;
using Inkjet.Windows.Action;
using Inkjet.Utilities;
using Essentials.Package.Properties;

namespace Essentials.Package
{
    partial class FaxSettingsForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (m_AiOPrinters != null)
            {
                m_AiOPrinters.CurrentPrinterChanged -= Connection_CurrentFamilyPrinterChanged;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaxSettingsForm));
            this.m_PhoneBookContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_FaxSettingsTabControl = new CommonControls.TabControlPanel();
            this.m_FaxSettingsTabPage = new CommonControls.TabPages();
            this.m_FaxSettingLine1 = new System.Windows.Forms.PictureBox();
            this.m_DataPanel = new System.Windows.Forms.Panel();
            this.m_ErrorCorrectionCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_FaxModeComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.m_DataLabel = new System.Windows.Forms.Label();
            this.m_SendingReceivingPanel = new System.Windows.Forms.Panel();
            this.m_RingsToAnswerUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_BusyRedialAttemptUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_DialingComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_SpeedComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_AnswerMachineCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_NoAnswerRedialCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintConfirmCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_AudibleSignalCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_DisableCallWaitingCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_FaxSettingLine2 = new System.Windows.Forms.Label();
            this.m_FaxNumberTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_PhoneNumberTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_SendersNameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_PrintDateCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_OpalPhoneBookTabPage = new CommonControls.TabPages();
            this.m_PhoneBookImportButton = new CommonControls.Button.CustomButton();
            this.m_OpalDeleteButton = new CommonControls.Button.CustomButton();
            this.m_OpalAddButton = new CommonControls.Button.CustomButton();
            this.label11 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_OpalPhonebookListView = new CommonControls.ListView.BlackFadeListView();
            this.m_OpalNameHeader = new CommonControls.ListView.CustomColumn();
            this.m_OpalFaxNumHeader = new CommonControls.ListView.CustomColumn();
            this.m_OpalQuickDialHeader = new CommonControls.ListView.CustomColumn();
            this.m_NameHeader = new CommonControls.ListView.CustomColumn();
            this.m_FaxNumberHeader = new CommonControls.ListView.CustomColumn();
            this.m_ToolTipForWarning = new System.Windows.Forms.ToolTip(this.components);
            this.m_FaxSettingsTabControl.SuspendLayout();
            this.m_FaxSettingsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FaxSettingLine1)).BeginInit();
            this.m_DataPanel.SuspendLayout();
            this.m_SendingReceivingPanel.SuspendLayout();
            this.m_OpalPhoneBookTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PhoneBookContextMenuStrip
            // 
            this.m_PhoneBookContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.m_PhoneBookContextMenuStrip, "m_PhoneBookContextMenuStrip");
            // 
            // m_FaxSettingsTabControl
            // 
            resources.ApplyResources(this.m_FaxSettingsTabControl, "m_FaxSettingsTabControl");
            this.m_FaxSettingsTabControl.Controls.Add(this.m_FaxSettingsTabPage);
            this.m_FaxSettingsTabControl.Controls.Add(this.m_OpalPhoneBookTabPage);
            this.m_FaxSettingsTabControl.Name = "m_FaxSettingsTabControl";
            this.m_FaxSettingsTabControl.ScrollButtonStyle = CommonControls.ScrollButtonStyle.Classic;
            this.m_FaxSettingsTabControl.TabControlStyle = CommonControls.TabControlStyle.Aio;
            this.m_FaxSettingsTabControl.TabDockStyle = System.Windows.Forms.DockStyle.Left;
            this.m_FaxSettingsTabControl.TabStop = false;
            this.m_FaxSettingsTabControl.TabStyle = CommonControls.TabStyle.Style2;
            this.m_FaxSettingsTabControl.TabChanged += new System.EventHandler(this.m_FaxSettingsTabControl_SelectedIndexChanged);
            // 
            // m_FaxSettingsTabPage
            // 
            resources.ApplyResources(this.m_FaxSettingsTabPage, "m_FaxSettingsTabPage");
            this.m_FaxSettingsTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_FaxSettingsTabPage.Controls.Add(this.m_FaxSettingLine1);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_DataPanel);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_SendingReceivingPanel);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_FaxSettingLine2);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_FaxNumberTextBox);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_PhoneNumberTextBox);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_SendersNameTextBox);
            this.m_FaxSettingsTabPage.Controls.Add(this.m_PrintDateCheckBox);
            this.m_FaxSettingsTabPage.Controls.Add(this.label4);
            this.m_FaxSettingsTabPage.Controls.Add(this.label3);
            this.m_FaxSettingsTabPage.Controls.Add(this.label2);
            this.m_FaxSettingsTabPage.Controls.Add(this.label1);
            this.m_FaxSettingsTabPage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_FaxSettingsTabPage.Image = null;
            this.m_FaxSettingsTabPage.Name = "m_FaxSettingsTabPage";
            this.m_FaxSettingsTabPage.ToolTipText = null;
            // 
            // m_FaxSettingLine1
            // 
            resources.ApplyResources(this.m_FaxSettingLine1, "m_FaxSettingLine1");
            this.m_FaxSettingLine1.Name = "m_FaxSettingLine1";
            this.m_FaxSettingLine1.TabStop = false;
            // 
            // m_DataPanel
            // 
            resources.ApplyResources(this.m_DataPanel, "m_DataPanel");
            this.m_DataPanel.Controls.Add(this.m_ErrorCorrectionCheckBox);
            this.m_DataPanel.Controls.Add(this.m_FaxModeComboBox);
            this.m_DataPanel.Controls.Add(this.label12);
            this.m_DataPanel.Controls.Add(this.m_DataLabel);
            this.m_DataPanel.Name = "m_DataPanel";
            // 
            // m_ErrorCorrectionCheckBox
            // 
            resources.ApplyResources(this.m_ErrorCorrectionCheckBox, "m_ErrorCorrectionCheckBox");
            this.m_ErrorCorrectionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_ErrorCorrectionCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ErrorCorrectionCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_ErrorCorrectionCheckBox.Name = "m_ErrorCorrectionCheckBox";
            this.m_ErrorCorrectionCheckBox.UseVisualStyleBackColor = true;
            this.m_ErrorCorrectionCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_FaxModeComboBox
            // 
            resources.ApplyResources(this.m_FaxModeComboBox, "m_FaxModeComboBox");
            this.m_FaxModeComboBox.MaxDropDownItems = 8;
            this.m_FaxModeComboBox.Name = "m_FaxModeComboBox";
            this.m_FaxModeComboBox.UseVisualStyleBackColor = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // m_DataLabel
            // 
            resources.ApplyResources(this.m_DataLabel, "m_DataLabel");
            this.m_DataLabel.Name = "m_DataLabel";
            // 
            // m_SendingReceivingPanel
            // 
            resources.ApplyResources(this.m_SendingReceivingPanel, "m_SendingReceivingPanel");
            this.m_SendingReceivingPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_SendingReceivingPanel.Controls.Add(this.m_RingsToAnswerUpDown);
            this.m_SendingReceivingPanel.Controls.Add(this.m_BusyRedialAttemptUpDown);
            this.m_SendingReceivingPanel.Controls.Add(this.m_DialingComboBox);
            this.m_SendingReceivingPanel.Controls.Add(this.label10);
            this.m_SendingReceivingPanel.Controls.Add(this.m_SpeedComboBox);
            this.m_SendingReceivingPanel.Controls.Add(this.label9);
            this.m_SendingReceivingPanel.Controls.Add(this.m_AnswerMachineCheckBox);
            this.m_SendingReceivingPanel.Controls.Add(this.label8);
            this.m_SendingReceivingPanel.Controls.Add(this.label7);
            this.m_SendingReceivingPanel.Controls.Add(this.m_NoAnswerRedialCheckBox);
            this.m_SendingReceivingPanel.Controls.Add(this.m_PrintConfirmCheckBox);
            this.m_SendingReceivingPanel.Controls.Add(this.m_AudibleSignalCheckBox);
            this.m_SendingReceivingPanel.Controls.Add(this.m_DisableCallWaitingCheckBox);
            this.m_SendingReceivingPanel.Controls.Add(this.label6);
            this.m_SendingReceivingPanel.Name = "m_SendingReceivingPanel";
            // 
            // m_RingsToAnswerUpDown
            // 
            this.m_RingsToAnswerUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_RingsToAnswerUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_RingsToAnswerUpDown.DownButtonRectangle = new System.Drawing.Rectangle(33, 10, 17, 8);
            this.m_RingsToAnswerUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_RingsToAnswerUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.m_RingsToAnswerUpDown, "m_RingsToAnswerUpDown");
            this.m_RingsToAnswerUpDown.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_RingsToAnswerUpDown.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_RingsToAnswerUpDown.Name = "m_RingsToAnswerUpDown";
            this.m_RingsToAnswerUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_RingsToAnswerUpDown.UpButtonRectangle = new System.Drawing.Rectangle(33, 0, 17, 9);
            this.m_RingsToAnswerUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.m_RingsToAnswerUpDown.ValueChanged += new System.EventHandler(this.NumericUpDown_ValueChanged);
            // 
            // m_BusyRedialAttemptUpDown
            // 
            this.m_BusyRedialAttemptUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_BusyRedialAttemptUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_BusyRedialAttemptUpDown.DownButtonRectangle = new System.Drawing.Rectangle(33, 10, 17, 8);
            this.m_BusyRedialAttemptUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_BusyRedialAttemptUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.m_BusyRedialAttemptUpDown, "m_BusyRedialAttemptUpDown");
            this.m_BusyRedialAttemptUpDown.MaxValue = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.m_BusyRedialAttemptUpDown.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.m_BusyRedialAttemptUpDown.Name = "m_BusyRedialAttemptUpDown";
            this.m_BusyRedialAttemptUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_BusyRedialAttemptUpDown.UpButtonRectangle = new System.Drawing.Rectangle(33, 0, 17, 9);
            this.m_BusyRedialAttemptUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.m_BusyRedialAttemptUpDown.ValueChanged += new System.EventHandler(this.NumericUpDown_ValueChanged);
            // 
            // m_DialingComboBox
            // 
            resources.ApplyResources(this.m_DialingComboBox, "m_DialingComboBox");
            this.m_DialingComboBox.MaxDropDownItems = 8;
            this.m_DialingComboBox.Name = "m_DialingComboBox";
            this.m_DialingComboBox.UseVisualStyleBackColor = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // m_SpeedComboBox
            // 
            resources.ApplyResources(this.m_SpeedComboBox, "m_SpeedComboBox");
            this.m_SpeedComboBox.MaxDropDownItems = 8;
            this.m_SpeedComboBox.Name = "m_SpeedComboBox";
            this.m_SpeedComboBox.UseVisualStyleBackColor = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // m_AnswerMachineCheckBox
            // 
            resources.ApplyResources(this.m_AnswerMachineCheckBox, "m_AnswerMachineCheckBox");
            this.m_AnswerMachineCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AnswerMachineCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_AnswerMachineCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_AnswerMachineCheckBox.Name = "m_AnswerMachineCheckBox";
            this.m_AnswerMachineCheckBox.UseVisualStyleBackColor = true;
            this.m_AnswerMachineCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_NoAnswerRedialCheckBox
            // 
            resources.ApplyResources(this.m_NoAnswerRedialCheckBox, "m_NoAnswerRedialCheckBox");
            this.m_NoAnswerRedialCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_NoAnswerRedialCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NoAnswerRedialCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_NoAnswerRedialCheckBox.Name = "m_NoAnswerRedialCheckBox";
            this.m_NoAnswerRedialCheckBox.UseVisualStyleBackColor = true;
            this.m_NoAnswerRedialCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_PrintConfirmCheckBox
            // 
            resources.ApplyResources(this.m_PrintConfirmCheckBox, "m_PrintConfirmCheckBox");
            this.m_PrintConfirmCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintConfirmCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintConfirmCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_PrintConfirmCheckBox.Name = "m_PrintConfirmCheckBox";
            this.m_PrintConfirmCheckBox.UseVisualStyleBackColor = true;
            this.m_PrintConfirmCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_AudibleSignalCheckBox
            // 
            resources.ApplyResources(this.m_AudibleSignalCheckBox, "m_AudibleSignalCheckBox");
            this.m_AudibleSignalCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AudibleSignalCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_AudibleSignalCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_AudibleSignalCheckBox.Name = "m_AudibleSignalCheckBox";
            this.m_AudibleSignalCheckBox.UseVisualStyleBackColor = true;
            this.m_AudibleSignalCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_DisableCallWaitingCheckBox
            // 
            resources.ApplyResources(this.m_DisableCallWaitingCheckBox, "m_DisableCallWaitingCheckBox");
            this.m_DisableCallWaitingCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_DisableCallWaitingCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_DisableCallWaitingCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_DisableCallWaitingCheckBox.Name = "m_DisableCallWaitingCheckBox";
            this.m_DisableCallWaitingCheckBox.UseVisualStyleBackColor = true;
            this.m_DisableCallWaitingCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_FaxSettingLine2
            // 
            resources.ApplyResources(this.m_FaxSettingLine2, "m_FaxSettingLine2");
            this.m_FaxSettingLine2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(82)))), ((int)(((byte)(83)))));
            this.m_FaxSettingLine2.Name = "m_FaxSettingLine2";
            // 
            // m_FaxNumberTextBox
            // 
            this.m_FaxNumberTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FaxNumberTextBox.AllowedCharacters")));
            this.m_FaxNumberTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_FaxNumberTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_FaxNumberTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.AllowListOnly;
            resources.ApplyResources(this.m_FaxNumberTextBox, "m_FaxNumberTextBox");
            this.m_FaxNumberTextBox.MaxLength = 20;
            this.m_FaxNumberTextBox.Name = "m_FaxNumberTextBox";
            this.m_FaxNumberTextBox.PasswordChar = '\0';
            this.m_FaxNumberTextBox.ReadOnly = false;
            this.m_FaxNumberTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FaxNumberTextBox.RestrictedCharacters")));
            this.m_FaxNumberTextBox.UseSystemPasswordChar = false;
            this.m_FaxNumberTextBox.TextChanged += new System.EventHandler(this.m_FaxNumberTextBox_TextChanged);
            // 
            // m_PhoneNumberTextBox
            // 
            this.m_PhoneNumberTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PhoneNumberTextBox.AllowedCharacters")));
            this.m_PhoneNumberTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PhoneNumberTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_PhoneNumberTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.AllowListOnly;
            resources.ApplyResources(this.m_PhoneNumberTextBox, "m_PhoneNumberTextBox");
            this.m_PhoneNumberTextBox.MaxLength = 20;
            this.m_PhoneNumberTextBox.Name = "m_PhoneNumberTextBox";
            this.m_PhoneNumberTextBox.PasswordChar = '\0';
            this.m_PhoneNumberTextBox.ReadOnly = false;
            this.m_PhoneNumberTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PhoneNumberTextBox.RestrictedCharacters")));
            this.m_PhoneNumberTextBox.UseSystemPasswordChar = false;
            this.m_PhoneNumberTextBox.TextChanged += new System.EventHandler(this.m_PhoneNumberTextBox_TextChanged);
            // 
            // m_SendersNameTextBox
            // 
            this.m_SendersNameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_SendersNameTextBox.AllowedCharacters")));
            this.m_SendersNameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SendersNameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_SendersNameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.AllCharacters;
            resources.ApplyResources(this.m_SendersNameTextBox, "m_SendersNameTextBox");
            this.m_SendersNameTextBox.MaxLength = 24;
            this.m_SendersNameTextBox.Name = "m_SendersNameTextBox";
            this.m_SendersNameTextBox.PasswordChar = '\0';
            this.m_SendersNameTextBox.ReadOnly = false;
            this.m_SendersNameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_SendersNameTextBox.RestrictedCharacters")));
            this.m_SendersNameTextBox.UseSystemPasswordChar = false;
            this.m_SendersNameTextBox.TextChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_PrintDateCheckBox
            // 
            resources.ApplyResources(this.m_PrintDateCheckBox, "m_PrintDateCheckBox");
            this.m_PrintDateCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintDateCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintDateCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_PrintDateCheckBox.Name = "m_PrintDateCheckBox";
            this.m_PrintDateCheckBox.UseVisualStyleBackColor = true;
            this.m_PrintDateCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            // 
            // m_OpalPhoneBookTabPage
            // 
            resources.ApplyResources(this.m_OpalPhoneBookTabPage, "m_OpalPhoneBookTabPage");
            this.m_OpalPhoneBookTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_OpalPhoneBookTabPage.Controls.Add(this.m_PhoneBookImportButton);
            this.m_OpalPhoneBookTabPage.Controls.Add(this.m_OpalDeleteButton);
            this.m_OpalPhoneBookTabPage.Controls.Add(this.m_OpalAddButton);
            this.m_OpalPhoneBookTabPage.Controls.Add(this.label11);
            this.m_OpalPhoneBookTabPage.Controls.Add(this.label5);
            this.m_OpalPhoneBookTabPage.Controls.Add(this.m_OpalPhonebookListView);
            this.m_OpalPhoneBookTabPage.Image = null;
            this.m_OpalPhoneBookTabPage.Name = "m_OpalPhoneBookTabPage";
            this.m_OpalPhoneBookTabPage.SequenceId = 2;
            this.m_OpalPhoneBookTabPage.ToolTipText = null;
            // 
            // m_PhoneBookImportButton
            // 
            resources.ApplyResources(this.m_PhoneBookImportButton, "m_PhoneBookImportButton");
            this.m_PhoneBookImportButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PhoneBookImportButton.Name = "m_PhoneBookImportButton";
            this.m_PhoneBookImportButton.UseVisualStyleBackColor = true;
            this.m_PhoneBookImportButton.Click += new System.EventHandler(this.m_PhoneBookImportButton_Click_1);
            // 
            // m_OpalDeleteButton
            // 
            resources.ApplyResources(this.m_OpalDeleteButton, "m_OpalDeleteButton");
            this.m_OpalDeleteButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpalDeleteButton.Name = "m_OpalDeleteButton";
            this.m_OpalDeleteButton.UseVisualStyleBackColor = true;
            this.m_OpalDeleteButton.Click += new System.EventHandler(this.m_OpalDeleteButton_Click);
            // 
            // m_OpalAddButton
            // 
            resources.ApplyResources(this.m_OpalAddButton, "m_OpalAddButton");
            this.m_OpalAddButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpalAddButton.Name = "m_OpalAddButton";
            this.m_OpalAddButton.UseVisualStyleBackColor = true;
            this.m_OpalAddButton.Click += new System.EventHandler(this.m_OpalAddButton_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_OpalPhonebookListView
            // 
            this.m_OpalPhonebookListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.m_OpalPhonebookListView.BoderColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.m_OpalPhonebookListView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(47)))), ((int)(((byte)(47)))));
            this.m_OpalPhonebookListView.HeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(186)))), ((int)(((byte)(186)))));
            this.m_OpalPhonebookListView.HeaderBackImage = null;
            this.m_OpalPhonebookListView.HeaderBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(186)))), ((int)(((byte)(186)))));
            this.m_OpalPhonebookListView.HeaderFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.m_OpalPhonebookListView.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(47)))), ((int)(((byte)(47)))));
            this.m_OpalPhonebookListView.ImageList = null;
            this.m_OpalPhonebookListView.IncreaseHeaderHeight = 4;
            resources.ApplyResources(this.m_OpalPhonebookListView, "m_OpalPhonebookListView");
            this.m_OpalPhonebookListView.MutiSelect = false;
            this.m_OpalPhonebookListView.Name = "m_OpalPhonebookListView";
            this.m_OpalPhonebookListView.OwnerDrawHeader = true;
            this.m_OpalPhonebookListView.RowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.m_OpalPhonebookListView.RowFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_OpalPhonebookListView.RowForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(47)))), ((int)(((byte)(47)))));
            this.m_OpalPhonebookListView.RowHeight = 20;
            this.m_OpalPhonebookListView.SelectRowBackColor = System.Drawing.Color.LightSkyBlue;
            this.m_OpalPhonebookListView.SelectRowBackImage = ((System.Drawing.Image)(resources.GetObject("m_OpalPhonebookListView.SelectRowBackImage")));
            this.m_OpalPhonebookListView.ShowHGrid = true;
            this.m_OpalPhonebookListView.ShowVGrid = true;
            this.m_OpalPhonebookListView.Style = System.Windows.Forms.View.Details;
            this.m_OpalPhonebookListView.TextShiftRightLength = 10;
            this.m_OpalPhonebookListView.ClientSizeChanged += new System.EventHandler(this.m_PhonebookOpalListView_ClientSizeChanged);
            this.m_OpalPhonebookListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_PhoneBookListView_DragDrop);
            this.m_OpalPhonebookListView.DoubleClick += new System.EventHandler(this.m_OpalPhonebookListView_DoubleClick);
            this.m_OpalPhonebookListView.SelectedIndexChanged += new System.EventHandler(this.m_OpalPhonebookListView_SelectedIndexChanged);
            this.m_OpalPhonebookListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_PhoneBookListView_DragEnter);
            this.m_OpalPhonebookListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_PhonebookOpalListView_KeyDown);
            // 
            // m_OpalNameHeader
            // 
            resources.ApplyResources(this.m_OpalNameHeader, "m_OpalNameHeader");
            // 
            // m_OpalFaxNumHeader
            // 
            resources.ApplyResources(this.m_OpalFaxNumHeader, "m_OpalFaxNumHeader");
            // 
            // m_OpalQuickDialHeader
            // 
            resources.ApplyResources(this.m_OpalQuickDialHeader, "m_OpalQuickDialHeader");
            // 
            // m_NameHeader
            // 
            resources.ApplyResources(this.m_NameHeader, "m_NameHeader");
            // 
            // m_FaxNumberHeader
            // 
            resources.ApplyResources(this.m_FaxNumberHeader, "m_FaxNumberHeader");
            // 
            // FaxSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_FaxSettingsTabControl);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "FaxSettingsForm";
            this.m_FaxSettingsTabControl.ResumeLayout(false);
            this.m_FaxSettingsTabPage.ResumeLayout(false);
            this.m_FaxSettingsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FaxSettingLine1)).EndInit();
            this.m_DataPanel.ResumeLayout(false);
            this.m_DataPanel.PerformLayout();
            this.m_SendingReceivingPanel.ResumeLayout(false);
            this.m_SendingReceivingPanel.PerformLayout();
            this.m_OpalPhoneBookTabPage.ResumeLayout(false);
            this.m_OpalPhoneBookTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
         
        private TabControlPanel m_FaxSettingsTabControl;
        private TabPages m_FaxSettingsTabPage;
        private CustomTextBox m_FaxNumberTextBox;
        private CustomTextBox m_PhoneNumberTextBox;
        private CustomTextBox m_SendersNameTextBox;
        private CustomCheckBox m_PrintDateCheckBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components;
        private CustomColumn m_NameHeader;
        private CustomColumn m_FaxNumberHeader;
        private ContextMenuStrip m_PhoneBookContextMenuStrip;
        private Label m_FaxSettingLine2;
        private Panel m_SendingReceivingPanel;
        private CustomComboBox m_DialingComboBox;
        private System.Windows.Forms.Label label10;
        private CustomComboBox m_SpeedComboBox;
        private System.Windows.Forms.Label label9;
        private CustomCheckBox m_AnswerMachineCheckBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private CustomCheckBox m_NoAnswerRedialCheckBox;
        private CustomCheckBox m_PrintConfirmCheckBox;
        private CustomCheckBox m_AudibleSignalCheckBox;
        private CustomCheckBox m_DisableCallWaitingCheckBox;
        private System.Windows.Forms.Label label6;
        private Panel m_DataPanel;
        private CustomCheckBox m_ErrorCorrectionCheckBox;
        private CustomComboBox m_FaxModeComboBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label m_DataLabel;        
        private TabPages m_OpalPhoneBookTabPage;
        private Label label11;
        private Label label5;
        private BlackFadeListView m_OpalPhonebookListView;
        private CustomColumn m_OpalNameHeader;
        private CustomColumn m_OpalFaxNumHeader;
        private CustomColumn m_OpalQuickDialHeader;
        private CustomButton m_OpalAddButton;
        private CustomButton m_OpalDeleteButton;
        private CustomNumericUpDown m_BusyRedialAttemptUpDown;
        private CustomNumericUpDown m_RingsToAnswerUpDown;
        private System.Windows.Forms.ToolTip m_ToolTipForWarning;
        private System.Windows.Forms.PictureBox m_FaxSettingLine1;

        private CustomButton m_PhoneBookImportButton;
    }
}
