using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// This is a derivation of a TrackBar that is a Driver Control.
    /// Do not use low-level Enabled, Visible properties.
    /// To disable this control, you can use Access property.
    /// </summary>
    public class DriverTrackBar : TrackBar, IDriverControlRange
    {
        #region IDriverControlRange Members

        /// <summary>
        /// This method uses the RangeItem coming back from the driver to update
        /// the control properties.
        /// This function should be called when receiving the initial data from the 
        /// OsInterface.
        /// </summary>
        /// <param name="a_rangeitem">range item with ID that matches control</param>
        /// <exception cref="ArgumentNullException">thrown if a_rangeitem is null</exception>
        public void Init(RangeItem a_rangeitem)
        {
            if (a_rangeitem == null)
            {
                Log.WriteMessage("Null argument: a_rangeitem");
                throw new ArgumentNullException();
            }
            // A range for another setting is ignored, and the current range and position are kept.
            if (a_rangeitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_rangeitem.ID + " is not for control " + Name);
                return;
            }
            m_rangeitem = a_rangeitem;
            // Resetting m_iLast to int.MinValue makes the next SetValue always move the thumb,
            // even if the value is the same as before the new range.
            m_iLast = int.MinValue;
            // The range must be applied before any value arrives. Otherwise the Value assignment
            // in SetValue can fall outside Minimum..Maximum.
            UpdateFromRangeItem();
        }

        #endregion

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
            if (a_valueitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + Name);
                return;
            }
            // Both a non-numeric value and a value outside Minimum..Maximum (which TrackBar.Value
            // rejects by throwing) end in the catch block. In either case only the log line is
            // written and the control keeps its state.
            try
            {
                int n = Int32.Parse(a_valueitem.Value);
                if (m_checkboxDisabled != null)
                {
                    // With a disable check box, the disable value is shown by unchecking the box
                    // and disabling the bar instead of moving the thumb. This is because the range
                    // then runs Min..Max and may not include Disable.
                    m_checkboxDisabled.CheckedChanged -= new EventHandler(m_checkboxDisabled_CheckChanged);
                    m_checkboxDisabled.Checked = !(n == m_rangeitem.Disable);
                    m_checkboxDisabled.CheckedChanged += new EventHandler(m_checkboxDisabled_CheckChanged);
                    Enabled = !(n == m_rangeitem.Disable);
                    // The thumb keeps its last real position while the setting is disabled, so
                    // re-checking the box reports that position again.
                    if (n != m_rangeitem.Disable && n != m_iLast)
                    {
                        Value = n;
                        m_iLast = n;
                    }
                }
                else if (n != m_iLast)
                {
                    Value = n;
                    m_iLast = n;
                }
            }
            catch
            {
                Log.WriteMessage("Not a valid value for this control: " + a_valueitem.Value);
            }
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

        #region Public Interface

        /// <summary>
        /// Construct a driver track bar to be opened in default format
        /// </summary>
        public DriverTrackBar()
        {
            // The constructor builds a range item from the TrackBar's own defaults, so the control
            // works before the driver sends any range. Disable equals Minimum, which makes the
            // visible range Minimum..Maximum.
            m_iLast = Value;
            m_rangeitem = new RangeItem();
            m_rangeitem.Min = Minimum;
            m_rangeitem.Max = Maximum;
            m_rangeitem.Step = SmallChange;
            m_rangeitem.Disable = Minimum;
            UpdateFromRangeItem();
        }
        #endregion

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
        /// Bring the track bar to the front when it gets focus
        /// </summary>
        /// <param name="a_eventargs">Event arguments</param>
        protected override void OnGotFocus(EventArgs a_eventargs)
        {
            // Raising the bar to the top of the z-order when it gets focus keeps it from being
            // drawn under overlapping sibling controls.
            base.OnGotFocus(a_eventargs);
            BringToFront();
        }

        /// <summary>
        /// This function is called when the mouse button is released.  The function then notifies
        /// the SettingChanged event that the value has changed.
        /// </summary>
        /// <param name="a_mouseeventargs">contains the mouse coordinates of release</param>
        protected override void OnMouseUp(MouseEventArgs a_mouseeventargs)
        {
            base.OnMouseUp(a_mouseeventargs);
            // Focus is taken on mouse release so keyboard changes that follow go to this bar.
            Focus();
            // The reported value is rounded down to Min plus a multiple of Step, or to Disable below
            // Min. For example, Value 17 with Min 0 and Step 5 reports 15.
            int i = (int)m_rangeitem.Disable;
            if (Value >= (int)m_rangeitem.Min)
                i = Value - (Value - (int)m_rangeitem.Min) % (int)m_rangeitem.Step;
            OnSettingChanged(new SettingChangedEventArgs(SettingName, i.ToString()));
        }

        /// <summary>
        /// This function is called when the key is released.  The function then notifies
        /// the SettingChanged event that the value has changed.
        /// </summary>
        /// <param name="a_keyeventargs">contains the key code of release</param>
        protected override void OnKeyUp(KeyEventArgs a_keyeventargs)
        {
            base.OnKeyUp(a_keyeventargs);
            // Key releases report on every key, including keys that did not move the thumb.
            // Listeners may receive repeats of the same value.
            OnSettingChanged(new SettingChangedEventArgs(SettingName, Value.ToString()));
        }

        /// <summary>
        /// The value changed event is suppressed; the driver is notified when the mouse
        /// button or key is released instead.
        /// </summary>
        /// <param name="a_eventargs">not used</param>
        protected override void OnValueChanged(EventArgs a_eventargs)
        {
        }

        /// <summary>
        /// This function is called when the visiable property changed, so we can set the
        /// labels' visible property as well
        /// </summary>
        /// <param name="a_eventargs">not used</param>
        protected override void OnVisibleChanged(EventArgs a_eventargs)
        {
            base.OnVisibleChanged(a_eventargs);
            if (m_labelMin != null)
                m_labelMin.Visible = Visible;
            if (m_labelMax != null)
                m_labelMax.Visible = Visible;
        }

        /// <summary>
        /// This function is called when the enabled property changed, so we can set the
        /// labels' enabled property as well
        /// </summary>
        /// <param name="a_eventargs">not used</param>
        protected override void OnEnabledChanged(EventArgs a_eventargs)
        {
            base.OnEnabledChanged(a_eventargs);
            // With group access, the enclosing GroupBox owns enablement. The bar neither overrides
            // Enabled nor updates its labels.
            if (m_blUseGroupAccess)
                return;
            if (m_checkboxDisabled != null)
                // Only enable if check box is enabled (i.e. we've got control of it)
                Enabled = (m_checkboxDisabled.Checked && m_checkboxDisabled.Enabled);
            if (m_labelMin != null)
                m_labelMin.Enabled = Enabled;
            if (m_labelMax != null)
                m_labelMax.Enabled = Enabled;
        }
        #endregion
        
        #region Protected Interface

        private void UpdateFromRangeItem()
        {
            // With a check box, the range is Min..Max. Without one, it runs from Disable so the
            // disable value can be selected as a position.
            if (m_checkboxDisabled != null)
                SetRange((int)m_rangeitem.Min, (int)m_rangeitem.Max);
            else
                SetRange((int)m_rangeitem.Disable, (int)m_rangeitem.Max);
            SmallChange = (int)m_rangeitem.Step;
            // The tick count includes both ends. For example, Min 0, Max 99, Step 1 gives 100
            // ticks, which is more than 10, so ticks and LargeChange become 100 / 10 = 10. Min 0,
            // Max 9, Step 1 gives exactly 10, so Step (1) is used.
            int nNumTicks = (int)((m_rangeitem.Max - m_rangeitem.Min + 1) / m_rangeitem.Step);
            if (nNumTicks > 10)
                TickFrequency = LargeChange = (int)((m_rangeitem.Max - m_rangeitem.Min + 1) / 10);
            else
                TickFrequency = LargeChange = (int)m_rangeitem.Step;
            if (MinLabel != null)
                MinLabel.Text = m_rangeitem.Min.ToString();
            if (MaxLabel != null)
                MaxLabel.Text = m_rangeitem.Max.ToString();
        }
        #endregion

        #region Implementation data members

        private string m_strSettingName;
        private string m_strAccess;
        private int m_iLast = int.MinValue;
        private Label m_labelMin = null;
        private Label m_labelMax = null;
        private RangeItem m_rangeitem = null;
        private TextBox m_textbox = null;
        private NumericUpDown m_numericupdown = null;
        private CheckBox m_checkboxDisabled = null;
        private bool m_blUseGroupAccess = false;

        /// <summary>
        /// This event handler is for the disable check box.  If it is checked by the user,
        /// we report the current value; else we report the disable value.
        /// </summary>
        /// <param name="a_objectSender">Object that sent the event</param>
        /// <param name="a_eventargs">Event Arguments</param>
        private void m_checkboxDisabled_CheckChanged(Object a_objectSender, EventArgs a_eventargs)
        {
            // When paired with a DriverNumericUpDown, that control reports the check box change,
            // so the bar stays silent to avoid a second event.
            if (m_numericupdown != null && m_numericupdown is DriverNumericUpDown)
                return;
            // A checked box reports the current thumb position. An unchecked box reports the
            // driver's disable value.
            if (m_checkboxDisabled.Checked)
                OnSettingChanged(new SettingChangedEventArgs(SettingName, Value.ToString()));
            else
                OnSettingChanged(new SettingChangedEventArgs(SettingName, m_rangeitem.Disable.ToString()));
        }

        /// <summary>
        /// This event handler is to set the value of the trackbar to the value of our
        /// numeric up-down child.
        /// </summary>
        /// <param name="a_objectSender">Object that sent the event</param>
        /// <param name="a_eventargs">Event Arguments</param>
        private void m_numericupdown_ValueChanged(Object a_objectSender, EventArgs a_eventargs)
        {
            DriverNumericUpDown td = m_numericupdown as DriverNumericUpDown;
            // A DriverNumericUpDown value is divided by DisplayFactor to get back to bar units.
            // For example, 50 with a factor of 10 gives 5. Convert.ToInt32 rounds to the nearest
            // integer, with ties going to the even number.
            int n = (td == null) ? Convert.ToInt32(m_numericupdown.Value) : Convert.ToInt32((double)td.Value / td.DisplayFactor);
            // Out-of-range numbers are dropped rather than assigned, because TrackBar.Value throws
            // outside Minimum..Maximum.
            if (n >= Minimum && n <= Maximum)
                Value = n;
        }

        #endregion

        #region Public fields to support design-time use of this control

        /// <summary>
        /// This TextBox is associated with the current TrackBar position
        /// when a valid object is provided.
        /// </summary>
        [
        Category("Driver"),
        Description("This TextBox will be updated with the current track position")
        ]
        public TextBox TextBox
        {
            get { return m_textbox; }
            set { m_textbox = value; }
        }

        /// <summary>
        /// This Label will diplay the minimum value for the TrackBar.
        /// </summary>
        [
        Category("Driver"),
        Description("This Label will diplay the minimum value for the TrackBar")
        ]
        public Label MinLabel
        {
            get { return m_labelMin; }
            set { m_labelMin = value; }
        }

        /// <summary>
        /// This Label will diplay the maximum value for the TrackBar.
        /// </summary>
        [
        Category("Driver"),
        Description("This Label will diplay the maximum value for the TrackBar")
        ]
        public Label MaxLabel
        {
            get { return m_labelMax; }
            set { m_labelMax = value; }
        }

        /// <summary>
        /// When this NumericUpDown's value changes, the TrackBar position follows it
        /// when a valid object is provided.
        /// </summary>
        [
        Category("Driver"),
        Description("This NumericUpDown will be updated with the current track position")
        ]
        public NumericUpDown NumericUpDown
        {
            get { return m_numericupdown; }
            set {
                // The handler is unhooked from the previous control first, so reassigning the
                // property never leaves the bar subscribed twice or to a stale control.
                if (m_numericupdown != null)
                    m_numericupdown.ValueChanged -= new EventHandler(m_numericupdown_ValueChanged);
                m_numericupdown = value;
                if (m_numericupdown != null)
                    m_numericupdown.ValueChanged += new EventHandler(m_numericupdown_ValueChanged);
            }
        }

        /// <summary>
        /// This CheckBox controls whether or not we are disabled.  If this property is set,
        /// we will show min->max of m_rangeitem instead of disable->max, and Enabled=false for
        /// the disabled value.  The CheckBox will display whether or not the current value is
        /// set to the disable value.
        /// </summary>
        [
        Category("Driver"),
        Description("This CheckBox controls whether or not we are disabled." +
		"  If this property is set, we will show min->max of m_rangeitem" +
		"\tinstead of disable->max, and Enabled=false for the disabled" +
		" value.  The CheckBox will display whether or not the current value is" +
		" set to the disable value.")
        ]
        public CheckBox CheckBoxDisabled
        {
            get { return m_checkboxDisabled; }
            set {
                // The handler is detached from the old check box before the new one is attached,
                // so only the current box drives the setting.
                if (m_checkboxDisabled != null)
                    m_checkboxDisabled.CheckedChanged -= new EventHandler(m_checkboxDisabled_CheckChanged);
                m_checkboxDisabled = value;
                if (m_checkboxDisabled != null)
                    m_checkboxDisabled.CheckedChanged += new EventHandler(m_checkboxDisabled_CheckChanged);
            }
        }

        /// <summary>
        /// Set this to True when CheckBoxDisabled != null and this control is inside a GroupBox
        /// that will be disabled when CheckBoxDisabled.Checked == false.
        /// </summary>
        [
        Category("Driver"),
        Description("Set this to True when CheckBoxDisabled != null and this control is inside" +
		" a GroupBox that will be disabled when CheckBoxDisabled.Checked == false.")
        ]
        public bool UseGroupAccess
        {
            get { return m_blUseGroupAccess; }
            set
            {
                if (m_blUseGroupAccess != value)
                {
                    m_blUseGroupAccess = value;
                    // Re-running the enabled logic applies the new mode straight away, instead of
                    // waiting for the next Enabled change.
                    OnEnabledChanged(new EventArgs());
                }
            }
        }
        #endregion
	}
}
