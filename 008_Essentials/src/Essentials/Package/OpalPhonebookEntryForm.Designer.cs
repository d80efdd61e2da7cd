namespace Essentials.Package
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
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
    [DesignerCategory("form")]
    public partial class OpalPhonebookEntryForm : BlackFadeForm
    {
        #region Constructors
        public OpalPhonebookEntryForm(string title, FaxEntry faxEntry, bool isPuma5500)
        {
            InitializeComponent();

            // entry digit chars or strings
            for (int i = 0; i < 10; i++)
            {
                m_DigitCharList.Add(Convert.ToChar(i.ToString()));
                if (!isPuma5500)
                {
                    m_DigitStringList.Add(i.ToString());
                }
                else if (i <= 3 && i != 0)
                {
                    m_DigitStringList.Add(i.ToString());
                }
            }
            m_DigitCharList.Add(Convert.ToChar("#"));
            m_DigitCharList.Add(Convert.ToChar("*"));
            m_DigitCharList.Add(Convert.ToChar("("));
            m_DigitCharList.Add(Convert.ToChar(")"));
            m_DigitCharList.Add(Convert.ToChar(","));
            m_DigitCharList.Add(Convert.ToChar("-"));
            m_DigitCharList.Add(Convert.ToChar(" "));

            // assign values
            this.Text = title;
            this.m_NameTextBox.Text = faxEntry.Name;
            this.m_QuickDialCombo.Items.Add(Properties.Resources.SelectItemText);
            this.m_QuickDialCombo.Items.AddRange(m_DigitStringList);
            this.m_FaxNumberTextBox.Text = faxEntry.FaxNumber;
            this.m_QuickDialCombo.SelectedItem = GetQuickDialNumber(faxEntry.QuickDialLocation);
            m_FaxEntry = faxEntry;

            this.m_FaxNumberTextBox.AllowedCharacters = m_DigitCharList;

            //Subscrib Events
            this.m_FaxNumberTextBox.RestrictInput += this.m_FaxNumberTextBox_RestrictPasted;

            this.Icon = Properties.Resources.AiO;
        }
        #endregion

        #region Fields
        private FaxEntry m_FaxEntry = new FaxEntry();
        private List<char> m_DigitCharList = new List<char>();
        private List<string> m_DigitStringList = new List<string>();
        private List<FaxEntry> m_ExistFaxEntries = new List<FaxEntry>();
        #endregion

        #region Properties
        /// <summary>
        /// Gets current faxEntry
        /// </summary>
        /// <value>faxEntry</value>
        public FaxEntry FaxEntry
        {
            get
            {
                this.m_FaxEntry.Name = this.m_NameTextBox.Text;
                this.m_FaxEntry.FaxNumber = this.m_FaxNumberTextBox.Text;
                this.m_FaxEntry.QuickDialLocation = GetQuickDialLocation(m_QuickDialCombo.SelectedItem.ToString());
                return m_FaxEntry;
            }
        }

        /// <summary>
        /// Gets or sets Title of form
        /// </summary>
        /// <value>Title of form</value>
        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets UserName of this fax entry
        /// </summary>
        /// <value>UserName of this fax entry</value>
        public string UserName
        {
            get
            {
                return this.m_NameTextBox.Text;
            }
            set
            {
                this.m_NameTextBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets FaxNumber of fax entry
        /// </summary>
        /// <value>FaxNumber of this fax entry</value>
        public string FaxNumber
        {
            get
            {
                return this.m_FaxNumberTextBox.Text;
            }
            set
            {
                this.m_FaxNumberTextBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets QuickDialNumber of fax entry
        /// </summary>
        /// <value>QuickDialNumber of this fax entry</value>
        public string QuickDialNumber
        {
            get
            {
                return this.m_QuickDialCombo.SelectedItem.ToString();
            }
            set
            {
                this.m_QuickDialCombo.SelectedItem = value;
            }
        }

        public List<FaxEntry> ExsitFaxEntries
        {
            set
            {
                this.m_ExistFaxEntries = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets QuickDial location by specifying a QuickDial number
        /// </summary>
        /// <param name="quickDialNumber">QuickDial number</param>
        /// <returns>Quick-Dial location</returns>
        public static FaxEntry.QuickDialValue GetQuickDialLocation(string quickDialNumber)
        {
            FaxEntry.QuickDialValue quickDial;

            switch (quickDialNumber)
            {
                case "0":
                    quickDial = FaxEntry.QuickDialValue.Location_0;
                    break;

                case "1":
                    quickDial = FaxEntry.QuickDialValue.Location_1;
                    break;

                case "2":
                    quickDial = FaxEntry.QuickDialValue.Location_2;
                    break;

                case "3":
                    quickDial = FaxEntry.QuickDialValue.Location_3;
                    break;

                case "4":
                    quickDial = FaxEntry.QuickDialValue.Location_4;
                    break;

                case "5":
                    quickDial = FaxEntry.QuickDialValue.Location_5;
                    break;

                case "6":
                    quickDial = FaxEntry.QuickDialValue.Location_6;
                    break;

                case "7":
                    quickDial = FaxEntry.QuickDialValue.Location_7;
                    break;

                case "8":
                    quickDial = FaxEntry.QuickDialValue.Location_8;
                    break;

                case "9":
                    quickDial = FaxEntry.QuickDialValue.Location_9;
                    break;

                default:
                    quickDial = FaxEntry.QuickDialValue.Location_None;
                    break;
            }

            return quickDial;
        }

        /// <summary>
        /// Gets QuickDialNumber number by specifying a QuickDial location
        /// </summary>
        /// <param name="quickDialValue">QuickDial location</param>
        /// <returns>QuickDial number</returns>
        public static string GetQuickDialNumber(FaxEntry.QuickDialValue quickDialValue)
        {
            string quickDialNumber = string.Empty;

            switch (quickDialValue)
            {
                case FaxEntry.QuickDialValue.Location_0:
                    quickDialNumber = "0";
                    break;

                case FaxEntry.QuickDialValue.Location_1:
                    quickDialNumber = "1";
                    break;

                case FaxEntry.QuickDialValue.Location_2:
                    quickDialNumber = "2";
                    break;

                case FaxEntry.QuickDialValue.Location_3:
                    quickDialNumber = "3";
                    break;

                case FaxEntry.QuickDialValue.Location_4:
                    quickDialNumber = "4";
                    break;

                case FaxEntry.QuickDialValue.Location_5:
                    quickDialNumber = "5";
                    break;

                case FaxEntry.QuickDialValue.Location_6:
                    quickDialNumber = "6";
                    break;

                case FaxEntry.QuickDialValue.Location_7:
                    quickDialNumber = "7";
                    break;

                case FaxEntry.QuickDialValue.Location_8:
                    quickDialNumber = "8";
                    break;

                case FaxEntry.QuickDialValue.Location_9:
                    quickDialNumber = "9";
                    break;

                case FaxEntry.QuickDialValue.Location_None:
                    quickDialNumber = string.Empty;
                    break;

                default:
                    break;
            }

            return quickDialNumber;
        }

        /// <summary>
        /// Find if QuickDialNumber is used
        /// </summary>
        /// <param name="quickNumber">QuickDial number to be checked</param>
        /// <returns>True | False</returns>
        private bool CheckQuickNumberExist(string quickNumber)
        {
            if (string.IsNullOrEmpty(quickNumber))
            {
                return false;
            }

            foreach (FaxEntry faxEntry in m_ExistFaxEntries)
            {
                string faxNumber = GetQuickDialNumber(faxEntry.QuickDialLocation);
                if (!string.IsNullOrEmpty(faxNumber) && faxNumber.Equals(quickNumber))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Notify user with tooltip
        /// </summary>
        /// <param name="message">Message to show</param>
        /// <param name="point">Location of the tooltip</param>
        private void NotifyUserWithToolTip(string message, Point point)
        {
            if (!string.IsNullOrEmpty(message))
            {
                this.m_ToolTipForWarning.Show(message, this, point, m_DurationTimeToolTip);
            }
        }

        /// <summary>
        /// Gets relative point according to specified control
        /// </summary>
        /// <param name="control">Control</param>
        /// <returns>Relative point</returns>
        private Point GetControlTooltipPoint(Control control)
        {
            Point loc = new Point(control.Location.X + 5, control.Location.Y + control.Height + 32);
            return this.PointToClient(control.Parent.PointToScreen(loc));
        }

        /// <summary>
        /// Unsubscrib Events for dispose
        /// </summary>
        private void UnSubscribEvents()
        {
            this.m_FaxNumberTextBox.RestrictInput -= this.m_FaxNumberTextBox_RestrictPasted;
        }

        /// <summary>
        /// Restrict paste-in for faxNumber
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Parameter</param>
        private void m_FaxNumberTextBox_RestrictPasted(object sender, EventArgs e)
        {
            NotifyUserWithToolTip(Properties.Resources.FaxShallBeNumberWarning, GetControlTooltipPoint(this.m_FaxNumberTextBox));
        }

        /// <summary>
        /// Event handler for m_OkButton Click event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event parameters</param>
        private void m_OkButton_Click(object sender, EventArgs e)
        {
            string quickDialNumber = this.m_QuickDialCombo.Text.Trim();

            if (string.IsNullOrEmpty(this.m_NameTextBox.Text))
            {
                // Empty UserName
                MessageForm.Show(this, Properties.Resources.PhoneBookNameEmpty, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                DialogResult = DialogResult.None;
            }
            else if (string.IsNullOrEmpty(this.m_FaxNumberTextBox.Text))
            {
                // Empty FaxNumber
                MessageForm.Show(this, Properties.Resources.PhoneBookFaxNumberEmpty, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                DialogResult = DialogResult.None;
            }
            else if (CheckQuickNumberExist(quickDialNumber))
            {
                // Existed
                string message = string.Format(Properties.Resources.QuickDialExisitWarning, quickDialNumber, quickDialNumber);
                DialogResult dResult = MessageForm.Show(this, message, Properties.Resources.QuickdialAssigned, MessageBoxButtons.OKCancel, Properties.Resources.AiO);
                if (dResult.Equals(DialogResult.Cancel))
                {
                    this.m_QuickDialCombo.Focus();
                }
                else if (dResult.Equals(DialogResult.OK))
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Event handler for m_CancelButton Click event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event parameters</param>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void PhoneBookEntryForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowContextHelp(7);
            e.Cancel = true;
        }

        private void PhoneBookEntryForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowContextHelp(7);
        }

        private void ShowContextHelp(int id)
        {
        }
        #endregion
    }
}
