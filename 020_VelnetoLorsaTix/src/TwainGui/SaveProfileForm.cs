/*
 * Shows a fixed-size dialog that asks for a name for saving the current settings as a shortcut.
 * Save closes it with OK and Cancel closes it with Cancel. Each edit strips leading spaces and
 * tabs and enables Save only while some text remains. ProfileText reads the trimmed name or
 * presets one. SetLabel swaps the caption, prompt and button texts using label items whose IDs
 * match the four names the constructor puts in LabelNames.
 */
namespace Velneto.LorsaTix.TwainGui {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Velneto.LorsaTix.OS;
    using Velneto.LorsaTix.OS.Logging;
    using Velneto.LorsaTix.OS.XmlTaskInterface;
    using Velneto.LorsaTix.UI.DriverForms;

	public class SaveProfileForm : DriverFormBase {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private Label m_labelPrompt;
		private TextBox m_textboxProfileName;
		public DriverButton m_buttonSave;
		public DriverButton m_buttonCancel;
        //---------------------LabelHandling Foundation------------------
        private ArrayList m_arraylistLabels = null;
        /// <summary>
        ///     Validates the passed-in LabelItem to ensure that it's for 
        ///     this control.  If it is for this control, it is assigned 
        ///     to this control.
        /// </summary>
        /// <param name="a_labelitem">LabelItem to assign to this 
        ///     control</param>
        public void SetLabel(LabelItem a_labelitem) {
            if (a_labelitem == null) {
                Log.WriteMessage("Null argument: a_labelitem");
                throw new ArgumentNullException();
            }
            // Each known ID replaces exactly one text. Any other ID that is not in LabelNames is
            // logged and ignored, so unknown labels never throw.
            switch (a_labelitem.ID) {
                case "profiles_saveform":
                    this.Text = a_labelitem.Text;
                    break;
                case "profiles_saveprompt":
                    this.m_labelPrompt.Text = a_labelitem.Text;
                    break;
                case "shortcutsave":
                    this.m_buttonSave.Text = a_labelitem.Text;
                    break;
                case "button_cancel":
                    this.m_buttonCancel.Text = a_labelitem.Text;
                    break;
                default:
                    //if node is not in table
                    if (!this.LabelNames.Contains(a_labelitem.ID)) {
                        Log.WriteMessage("Value " + a_labelitem.ID +
                            " is not for control " + this.Name);
                        return;
                    }
                    //if node is in table
                    break;
            }
        }
        /// <summary>
        ///     Provides a list of valid label names for setting labels on 
        ///     this control
        /// </summary>
        [ Browsable( false )]
        public ArrayList LabelNames {
            get { 
                return this.m_arraylistLabels; 
            }
        }
        //---------------------LabelHandling Foundation------------------
        /// <summary>
        /// What did the user type for a profile name?
        /// </summary>
		public string ProfileText
		{
			get
			{
				// The trim is written back into the box, so reading this property can change the
				// box and raise TextChanged. For example, "  scan" becomes "scan".
				m_textboxProfileName.Text = m_textboxProfileName.Text.TrimStart( new char[2] {' ', '\t'} );
				return m_textboxProfileName.Text;
			}
			set
			{
				m_textboxProfileName.Text = value;
				// Selecting everything lets the user's first keystroke replace a preset name
				// instead of appending to it.
				m_textboxProfileName.SelectAll();
			}
		}

		public SaveProfileForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            //---------------------LabelHandling Foundation------------------
            this.m_arraylistLabels = new ArrayList();
            //Build ArrayList for Labels not in a table
            this.m_arraylistLabels.Add("profiles_saveform");
            this.m_arraylistLabels.Add("profiles_saveprompt");
            this.m_arraylistLabels.Add("shortcutsave");
            this.m_arraylistLabels.Add("button_cancel");
            //---------------------LabelHandling Foundation------------------
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
					components = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveProfileForm));
			this.m_labelPrompt = new System.Windows.Forms.Label();
			this.m_textboxProfileName = new System.Windows.Forms.TextBox();
			this.m_buttonSave = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
			this.m_buttonCancel = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
			this.SuspendLayout();
			// 
			// m_labelPrompt
			// 
			this.m_labelPrompt.Location = new System.Drawing.Point(3, 8);
			this.m_labelPrompt.Name = "m_labelPrompt";
			this.m_labelPrompt.Size = new System.Drawing.Size(364, 33);
			this.m_labelPrompt.TabIndex = 0;
			this.m_labelPrompt.Text = "To save the current settings as a shortcut, type a name in the text box";
			// 
			// m_textboxProfileName
			// 
			this.m_textboxProfileName.Location = new System.Drawing.Point(4, 40);
			this.m_textboxProfileName.MaxLength = 40;
			this.m_textboxProfileName.Name = "m_textboxProfileName";
			this.m_textboxProfileName.Size = new System.Drawing.Size(362, 20);
			this.m_textboxProfileName.TabIndex = 1;
			this.m_textboxProfileName.TextChanged += new System.EventHandler(this.m_textboxProfileName_TextChanged);
			// 
			// m_buttonSave
			// 
			this.m_buttonSave.Access = null;
			this.m_buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_buttonSave.LabelName = "yes";
			this.m_buttonSave.Location = new System.Drawing.Point(208, 66);
			this.m_buttonSave.Name = "m_buttonSave";
			this.m_buttonSave.SettingName = null;
			this.m_buttonSave.Size = new System.Drawing.Size(75, 23);
			this.m_buttonSave.TabIndex = 2;
			this.m_buttonSave.Text = "Save";
			this.m_buttonSave.ToolTipName = null;
			// 
			// m_buttonCancel
			// 
			this.m_buttonCancel.Access = null;
			this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_buttonCancel.LabelName = "no";
			this.m_buttonCancel.Location = new System.Drawing.Point(292, 66);
			this.m_buttonCancel.Name = "m_buttonCancel";
			this.m_buttonCancel.SettingName = null;
			this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.m_buttonCancel.TabIndex = 3;
			this.m_buttonCancel.Text = "Cancel";
			this.m_buttonCancel.ToolTipName = null;
			// 
			// SaveProfileForm
			// 
			this.AcceptButton = this.m_buttonSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_buttonCancel;
			this.ClientSize = new System.Drawing.Size(374, 95);
			this.Controls.Add(this.m_buttonCancel);
			this.Controls.Add(this.m_buttonSave);
			this.Controls.Add(this.m_textboxProfileName);
			this.Controls.Add(this.m_labelPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveProfileForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Settings as Shortcut";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void m_textboxProfileName_TextChanged(object sender, System.EventArgs e)
		{
			// Only leading spaces and tabs are removed, so a name like "scan 1 " keeps its
			// trailing space.
			string text = m_textboxProfileName.Text.TrimStart( new char[2] {' ', '\t'} );
			if ( text != m_textboxProfileName.Text )
			{
				// Writing back raises TextChanged once more. That second pass sees already-trimmed
				// text, so it skips this branch and does not loop.
				m_textboxProfileName.Text = text;
			} // if 
			// Whitespace-only input such as "\t " trims to an empty string and disables Save.
			m_buttonSave.Enabled = text.Length > 0;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// The base call runs first so VisibleChanged handlers fire. Focus then moves to Cancel
			// every time visibility changes, so pressing a key right away does not save by
			// accident.
			base.OnVisibleChanged (e);
			//Set Focus on "No" (in the input file)
			this.ActiveControl = m_buttonCancel;
		}
	}
}
