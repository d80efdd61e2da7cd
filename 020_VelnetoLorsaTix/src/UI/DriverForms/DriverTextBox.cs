using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	/// <summary>
    /// This is a derivation of a TextBox that is a Driver Control.
	/// </summary>
    public class DriverTextBox : TextBox, IDriverControlValue
	{
        #region IDriverControlValue Members

        /// <summary>
        /// This method is called by DriverForm when ValueItems are found from GetValues() with ID matching
        /// the control's SettingName property.  This method should be changed in derived classes
        /// to allow the display of new values during run-time.
        /// </summary>
        /// <param name="a_valueitem">One of the ValueItems with ID matching the control's SettingName, returned from the driver.</param>
        /// <exception cref="ArgumentNullException">thrown if a_valueitem is null</exception>
        public void SetValue(ValueItem a_valueitem)
        {
            if (a_valueitem == null)
            {
                Log.WriteMessage("Null argument: a_valueitem");
                throw new ArgumentNullException();
            }
            // Items for other settings are logged at debug level and ignored rather than treated
            // as errors. This lets the caller pass every value it has to every control.
            if (a_valueitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + Name);
                return;
            }
            string str = a_valueitem.Value;
            // An unchanged driver value is skipped, so repeated polling does not rewrite the text
            // and move the caret while the user is typing.
            if (str == m_strLast)
                return;
            // m_strLast is updated before SetText, so the TextChanged raised from inside SetText
            // sees no change and does not report the driver's value back.
            m_strLast = str;
            SetText(this, str);
        }

		/// <summary>
		/// This property can be changed at design time to control the setting name this control is bound to.
		/// </summary>
        [
		Category("Driver"),
		Description("The control will be mapped to this setting in the driver")
		]
        public string SettingName
        {
            get { return m_strSettingName; }
            set { m_strSettingName = value; }
        }

        /// <summary>
        /// This property can be used to get the access that was reported with the setting this control is mapped to as well as
        /// setting the access of this control.  Once the running driver reports values this control is bound to, this property
        /// will be set and enabled and visible will be automatically changed accordingly.
        /// </summary>
        [
		Category("Driver"),
        Description("This is the access the driver reported for the setting this control is mapped to."),
        Browsable(false)
        ]
        public string Access
        {
            get { return m_strAccess; }
            set
            {
                if (m_strAccess != value)
                {
                    m_strAccess = value;
                    Enabled = DriverControlManager.GetEnabled(m_strAccess);
                    Visible = DriverControlManager.GetVisible(m_strAccess);
                }
            }
        }

        #endregion

        /// <summary>
        /// Static function to change the text of a text box and keep it's caret position.  The caret position can change
        /// on update if the old string contained characters outside the size of the new string, or if the caret position was
        /// at the end of the old string.
        /// </summary>
        /// <param name="a_textBox">TextBox object</param>
        /// <param name="a_strText">new text</param>
        /// <exception cref="ArgumentNullException">thrown if a_textBox is null</exception>
        public static void SetText(TextBox a_textBox, string a_strText)
        {
            if (a_textBox == null)
            {
                Log.WriteMessage("Null argument: a_textBox");
                throw new ArgumentNullException();
            }
            // Assigning the same text is skipped entirely, so the selection is left exactly as it
            // was.
            if (a_strText != a_textBox.Text)
            {
                // The selection is read before Text is assigned, because assigning Text resets it.
                int m = a_textBox.SelectionStart;
                int n = a_textBox.SelectionLength;

                a_textBox.Text = a_strText;
                // With a caret past the start, the selection is restored one character earlier and
                // clipped to fit the new text. For example, start 5, length 3, new text of 6
                // characters: 3 + 5 - 1 = 7 > 6, so the length becomes 6 - 4 = 2 and Select(4, 2)
                // is used.
                if (m > 0)
                {
                    // The length is clipped so Select never runs past the end of the new string.
                    if (n + m - 1 > a_strText.Length)
                        n = a_strText.Length - (m - 1);
                    a_textBox.Select((m - 1), n);
                }
                else
                    a_textBox.Select(a_strText.Length, 0);
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DriverTextBox()
        {
            // Seeding m_strLast with the initial text stops the first TextChanged for that same
            // text from being reported.
            m_strLast = Text;
        }

		#region New SettingChanged event

        /// <summary>
        /// This event is raised when the user makes a change to the control that results
        /// in a new value for this setting.  This is raised only when the value of the setting changes.
        /// </summary>
        [Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
        public event SettingChangedEventHandler SettingChanged;

        /// <summary>
        /// Raises the SettingChanged event with the event arguments passed in.
        /// </summary>
        /// <param name="a_settingchangedeventargs">SettingChanged event arguments</param>
        /// <exception cref="ArgumentNullException">thrown if a_settingchangedeventargs is null</exception>
        protected virtual void OnSettingChanged(SettingChangedEventArgs a_settingchangedeventargs)
        {
            if (a_settingchangedeventargs == null)
            {
                Log.WriteMessage("Null argument: a_settingchangedeventargs");
                throw new ArgumentNullException();
            }
            if (SettingChanged != null)
                SettingChanged(this, a_settingchangedeventargs);
        }

		#endregion

		#region Control event handlers

        /// <summary>
        /// Raise our SettingChanged event when the TextBox's Text changes.
        /// </summary>
        /// <param name="a_eventargs">Event arguments</param>
        protected override void OnTextChanged(EventArgs a_eventargs)
        {
            base.OnTextChanged(a_eventargs);
            // An empty box or a lone minus sign is treated as unfinished input. It is neither
            // reported nor stored in m_strLast, so the next complete entry is still compared with
            // the last real value.
            if (Text.Equals("") || Text.Equals("-"))
                return;
            string str = Text;
            // Duplicate text, such as an edit that restores the previous value, raises no event.
            if (str == m_strLast)
                return;
            m_strLast = str;
            // m_strLast is updated whether or not the box has focus, but the event is raised only
            // while it has focus. Text set from code while the box is unfocused is therefore
            // recorded without being reported.
            if (Focused)
                OnSettingChanged(new SettingChangedEventArgs(SettingName, str));
        }

        #endregion

        #region Implementation data members

        private string m_strSettingName;
        private string m_strAccess;
        private string m_strLast;

        #endregion
    }
}
