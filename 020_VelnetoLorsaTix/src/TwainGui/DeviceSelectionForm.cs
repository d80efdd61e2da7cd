/*
 * Shows a dialog that lists devices by name, serial number and connection. It records which row
 * the user picks and reports the choice back through SetValue and DialogCleared.
 * ReportDeviceSelection fills the rows and resets the current index to 0. The selection handler
 * keeps exactly one valid row selected. OK, double-click and Cancel all hide the form instead of
 * closing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.LorsaTix.UI.DriverForms;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.TwainGui {
    public class DeviceSelectionForm : DriverFormBase {
        private IContainer components;
        private ListView m_listview;
        private ColumnHeader name;
        private ColumnHeader serialnumber;
        private ColumnHeader connection;
        public DriverButton m_buttonOk;
        public DriverTextBox m_labelDeviceSelection;
        public DriverButton m_buttonCancel;
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceSelectionForm));
            this.m_listview = new System.Windows.Forms.ListView();
            this.name = new System.Windows.Forms.ColumnHeader();
            this.serialnumber = new System.Windows.Forms.ColumnHeader();
            this.connection = new System.Windows.Forms.ColumnHeader();
            this.m_buttonOk = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_buttonCancel = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_labelDeviceSelection = new Velneto.LorsaTix.UI.DriverForms.DriverTextBox();
            this.SuspendLayout();
            // 
            // m_listview
            // 
            this.m_listview.AutoArrange = false;
            this.m_listview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.name,
            this.serialnumber,
            this.connection});
            this.m_listview.FullRowSelect = true;
            this.m_listview.GridLines = true;
            this.m_listview.HideSelection = false;
            this.m_listview.Location = new System.Drawing.Point(17, 62);
            this.m_listview.MultiSelect = false;
            this.m_listview.Name = "m_listview";
            this.m_listview.Size = new System.Drawing.Size(420, 128);
            this.m_listview.TabIndex = 3;
            this.m_listview.UseCompatibleStateImageBehavior = false;
            this.m_listview.View = System.Windows.Forms.View.Details;
            this.m_listview.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_listview_MouseDoubleClick);
            // 
            // name
            // 
            this.name.Text = "name";
            this.name.Width = 179;
            // 
            // serialnumber
            // 
            this.serialnumber.Text = "serial number";
            this.serialnumber.Width = 114;
            // 
            // connection
            // 
            this.connection.Text = "connection";
            this.connection.Width = 123;
            // 
            // m_buttonOk
            // 
            this.m_buttonOk.Access = null;
            this.m_buttonOk.LabelName = "ok";
            this.m_buttonOk.Location = new System.Drawing.Point(244, 196);
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.SettingName = null;
            this.m_buttonOk.Size = new System.Drawing.Size(93, 23);
            this.m_buttonOk.TabIndex = 1;
            this.m_buttonOk.Text = "ok";
            this.m_buttonOk.ToolTipName = null;
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new System.EventHandler(this.m_buttonOk_Click);
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.Access = null;
            this.m_buttonCancel.LabelName = "button_cancel";
            this.m_buttonCancel.Location = new System.Drawing.Point(344, 196);
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.SettingName = null;
            this.m_buttonCancel.Size = new System.Drawing.Size(93, 23);
            this.m_buttonCancel.TabIndex = 2;
            this.m_buttonCancel.Text = "cancel";
            this.m_buttonCancel.ToolTipName = null;
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(this.m_buttonCancel_Click);
            // 
            // m_labelDeviceSelection
            // 
            this.m_labelDeviceSelection.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.m_labelDeviceSelection.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_labelDeviceSelection.Location = new System.Drawing.Point(17, 13);
            this.m_labelDeviceSelection.Multiline = true;
            this.m_labelDeviceSelection.Name = "m_labelDeviceSelection";
            this.m_labelDeviceSelection.Size = new System.Drawing.Size(420, 43);
            this.m_labelDeviceSelection.TabIndex = 4;
            this.m_labelDeviceSelection.TabStop = false;
            // 
            // DeviceSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 231);
            this.Controls.Add(this.m_labelDeviceSelection);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_buttonOk);
            this.Controls.Add(this.m_listview);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceSelectionForm";
            this.Text = "DeviceSelectionForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Re-entry guard, because setting Selected inside the selection handler raises the same
        /// event again.
        /// </summary>
        private bool blDoIt = true;
        public DeviceSelectionForm() {
            InitializeComponent();
            // Enter presses OK and Escape presses Cancel.
            CancelButton = m_buttonCancel;
            AcceptButton = m_buttonOk;
        }
        private void m_buttonOk_Click(object sender, EventArgs e) {
            Hide();
            // The chosen row index is stored before DialogCleared, so whatever handles "ok" can
            // already read it.
            SetValue("deviceselection", iIndex.ToString());
            DialogCleared("deviceselection", "ok");
        }
        private void m_buttonCancel_Click(object sender, EventArgs e) {
            Hide();
            DialogCleared("deviceselection", "cancel");
        }
        private void m_listview_MouseDoubleClick(object sender, MouseEventArgs e) {
            // A double-click takes the same path as OK and submits the current index.
            m_buttonOk_Click(new object(), new EventArgs());
        }
        protected override void OnClosing(CancelEventArgs a_canceleventargs) {
            // A close request from the window is cancelled and treated as Cancel, so the form is
            // hidden, not destroyed.
            a_canceleventargs.Cancel = true;
            m_buttonCancel_Click(new object(), new EventArgs());
        }
        public override void ShowForm(Form a_formParent) {
            // The device selection is requested before the base class shows the form.
            GetDeviceSelection();
            base.ShowForm(a_formParent);
        }
        protected override void ReportLabels(ReportLabelsArgs a_reportlabelsargs) {
            base.ReportLabels(a_reportlabelsargs);
            foreach (LabelItem label_item in a_reportlabelsargs.LabelItems) {
                switch (label_item.ID) {
                case "deviceselection_title":
                    this.Text = label_item.Text;
                    break;
                case "deviceselection_message":
                    m_labelDeviceSelection.Text = label_item.Text;
                    break;
                case "deviceselection_name":
                    name.Text = label_item.Text;
                    break;
                case "deviceselection_serialnumber":
                    serialnumber.Text = label_item.Text;
                    break;
                case "deviceselection_connection":
                    connection.Text = label_item.Text;
                    break;
                case "ok":
                    m_buttonOk.Text = label_item.Text;
                    break;
                case "button_cancel":
                    m_buttonCancel.Text = label_item.Text;
                    break;
                }
            }
        }
        protected override void ReportDeviceSelection(ReportDeviceSelectionArgs a_reportdeviceselectionargs) {
            base.ReportDeviceSelection(a_reportdeviceselectionargs);
            // The handler is unhooked during the refill, so clearing the rows and selecting the
            // first one do not change iIndex.
            m_listview.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(m_listview_ItemSelectionChanged);
            m_listview.Items.Clear();
            // The loop steps Index from 0 to Count-1 and reads Name, SerialNumber and Connection
            // at each step to build one row.
            for (a_reportdeviceselectionargs.Index = 0; a_reportdeviceselectionargs.Index < a_reportdeviceselectionargs.Count; a_reportdeviceselectionargs.Index++) {
                m_listview.Items.Add(new ListViewItem(new string[] {
                    a_reportdeviceselectionargs.Name,
                    a_reportdeviceselectionargs.SerialNumber,
                    a_reportdeviceselectionargs.Connection
                }));
            }
            // Skipped when Count is 0, since there is no row 0.
            if (m_listview.Items.Count > 0) {
                m_listview.Items[0].Selected = true;
            }
            // The current index restarts at 0 even when there are no rows.
            iIndex = 0;
            iCount = a_reportdeviceselectionargs.Count;
            m_listview.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(m_listview_ItemSelectionChanged);
        }
        private int iCount;
        private int iIndex;
        /// <summary>
        /// When a row becomes selected, the previous row is deselected and the new index is stored.
        /// When a row becomes deselected, it is re-selected and made current, so clicking blank
        /// space never leaves the list without a selection.
        /// </summary>
        private void m_listview_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
            if (blDoIt) {
                blDoIt = false;
                if (e.IsSelected) {
                    if (e.ItemIndex < iCount) {
                        m_listview.Items[iIndex].Selected = false;
                        iIndex = e.ItemIndex;
                    }
                    else {
                        m_listview.Items[iIndex].Selected = true;
                    }
                }
                else {
                    if (e.ItemIndex < iCount) {
                        iIndex = e.ItemIndex;
                        m_listview.Items[iIndex].Selected = true;
                    }
                }
                blDoIt = true;
            }
        }
    }
}
