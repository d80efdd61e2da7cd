using System;
using System.ComponentModel;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;


namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// DriverRadioButton derives from RadioButton, and implements IDriverControl.
    /// Checked change will cause a SettingChanged event if the Checked property is true.
    /// </summary>
    public class DriverRadioButton : RadioButton, IDriverControlValue, IDriverControlLabel
    {
        #region Events

        /// <summary>
        /// SettingChanged event, raised when the radio button becomes checked by the user.
        /// </summary>
        [Category("Driver"),
        Description("This event will be raised when the value for this setting has changed.")]
        public event SettingChangedEventHandler SettingChanged;

        #endregion Events
        

        #region Data

        string m_strSettingName;
        string m_strAccess;
        string m_strLabelName;
        string m_strValueForChecked;
        bool m_blLast;

        #endregion Data


        #region IDriverControlValue Members

        /// <summary>
        /// This is called by the driver with the list of values for each setting to the control.
        /// When the setting changes, this may not be called, so the setting will have to be cached
        /// and used to set the driver for each dialog every time before the invoke.  When this is
        /// called, it will either be for the current setting, or it will insert a new setting,
        /// overriding the old cached value.
        /// </summary>
        /// <param name="a_valueitem">a_valueitem</param>
        public void SetValue(ValueItem a_valueitem)
        {
			if (a_valueitem == null)
			{
				Log.WriteMessage("Null argument: a_valueitem");
				throw new ArgumentNullException();
			}

            // This will be called by the driver in this way
            if (a_valueitem.ID != this.SettingName)
            {
                Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + this.Name);
				return;
            }

			// Only the value equal to ValueForChecked checks this button. Any other value for the
			// same setting clears it.
			bool blChecked = (this.ValueForChecked == a_valueitem.Value);
            // m_blLast is updated before OnCheckedChanged can compare against it, so a change made
            // by the driver raises no SettingChanged.
            if (blChecked != m_blLast)
			{
				m_blLast = blChecked;
				Checked = blChecked;
			}
        }


        /// <summary>
        /// ID for the control that identifies which value for which this control is responsible
        /// </summary>
        [Category("Driver"),
        Description("The control will be mapped to this setting in the driver")]
        public string SettingName
        {
            get
            {
                return m_strSettingName;
            }
            set
            {
                m_strSettingName  = value;
            }
        }


        /// <summary>
        /// The value for access for the current setting from the driver.  The control will
        /// change its Enabled and Visible to reflect the proper value for access.
        /// This is not the actual access, but the symbol interpreted by the control.
        /// </summary>
        [Category("Driver"),
        Description("This is the access the driver reported for the setting this control is mapped to."),
        Browsable(false)]
        public string Access
        {
            get
            {
                return m_strAccess;
            }
            set
            {
                // Enabled and Visible are recomputed only when the access string actually changes.
                if (m_strAccess != value)
                {
                    m_strAccess = value;
                    this.Enabled = DriverControlManager.GetEnabled(m_strAccess);
                    this.Visible = DriverControlManager.GetVisible(m_strAccess);
                }
            }
        }


        /// <summary>
        /// Called by the driver with the current label for the windows UI language for the
        /// current setting.  If the setting changes, the driver will call SetLabels to get
        /// all new labels.
        /// </summary>
        /// <param name="a_labelitem">a_labelitem</param>
        public void SetLabel(LabelItem a_labelitem)
        {
			if (a_labelitem == null)
			{
				Log.WriteMessage("Null argument: a_labelitem");
				throw new ArgumentNullException();
			}

            this.Text = a_labelitem.Text;
        }

        /// <summary>
        /// ID for the control that identifies which label for which this control is responsible
        /// </summary>
        [Category("Driver"),
        Description("The control will get this label from the driver")]
        public string LabelName
        {
            get
            {
                return m_strLabelName;
            }
            set
            {
                m_strLabelName  = value;
            }
        }
        #endregion IDriverControlValue Members


        #region Mehods

        public DriverRadioButton()
        {
			// This captures the initial state so the first real toggle is detected.
			m_blLast = Checked;
        }


        /// <summary>
        /// Raise the SettingChanged event
        /// </summary>
        protected virtual void OnSettingChanged(SettingChangedEventArgs a_settingchangedeventargs)
		{
			if (a_settingchangedeventargs == null)
			{
				Log.WriteMessage("Null argument: a_settingchangedeventargs");
				throw new ArgumentNullException();
			}

			if (SettingChanged != null)
			{
				SettingChanged(this, a_settingchangedeventargs);
			}
		}


        /// <summary>
        /// Checked changed event.  If the value for Checked changed
        /// and is not in response to the driver, raise a SettingChanged
        /// event so that the driver can set the setting.
        /// </summary>
        /// <param name="a_eventargs">a_eventargs</param>
        protected override void OnCheckedChanged(EventArgs a_eventargs)
        {
			base.OnCheckedChanged(a_eventargs);

            // Check if it actually changed
			bool blChecked = Checked;
            // WinForms can raise CheckedChanged when the value has not changed from this control's
            // point of view, for example after the driver set it. This comparison filters those
            // out.
            if (blChecked == m_blLast)
            {
                return; // It didn't
            }

            m_blLast = blChecked;

            // If checked, raise a value changed event
            if (blChecked)
            {
                OnSettingChanged(new SettingChangedEventArgs(this.SettingName, this.ValueForChecked));
            }
        }
        #endregion Methods


        #region Properties
        /// <summary>
        /// The value that represents this control being checked, for example.
        /// If this is set to a value that does not exist in the driver, the
        /// control will not ever be checked.
        /// </summary>
        [Category("Driver")]
        [Description("The value for the setting that represents checked")]
        public string ValueForChecked
        {
            get
            {
                return m_strValueForChecked;
            }
            set
            {
                m_strValueForChecked = value;
            }
        }
        #endregion Properties
    }
}
