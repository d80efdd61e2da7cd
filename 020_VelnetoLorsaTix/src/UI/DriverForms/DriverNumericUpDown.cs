using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	/// <summary>
	/// Spinner for a driver range setting that has min, max, step and a separate disable value. The
	/// display is the driver value times DisplayFactor.
	/// </summary>
	public class DriverNumericUpDown : NumericUpDown, IDriverControlRange
	{
		public DriverNumericUpDown()
		{
			// These defaults mirror the designer's Minimum, Maximum and Increment until Init
			// brings in the driver's range.
			m_dLast = Convert.ToDouble(Value);
			m_rangeitem.Min = Convert.ToInt32(Minimum);
			m_rangeitem.Max = Convert.ToInt32(Maximum);
			m_rangeitem.Step = Convert.ToInt32(Increment);
			m_rangeitem.Disable = Convert.ToInt32(Minimum);
			UpdateRange();
		}
		#region IDriverControlRange Members

		public void Init(RangeItem a_rangeitem)
		{
			if (a_rangeitem == null)
			{
				Log.WriteMessage("Null argument: a_rangeitem");
				throw new ArgumentNullException();
			}
			if (a_rangeitem.ID != SettingName)
			{
				Log.WriteDebugMessage("Value "+a_rangeitem.ID+" is not for control "+Name);
				return;
			}
			m_rangeitem = a_rangeitem;
			// NaN never compares equal, so the next value after a new range is always applied.
			m_dLast = Double.NaN;
			UpdateRange();
		}
		#endregion

		#region IDriverControlValue Members

		public void SetValue(ValueItem a_valueitem)
		{
			if (a_valueitem == null)
			{
				Log.WriteMessage("Null argument: a_valueitem");
				throw new ArgumentNullException();
			}
			if (a_valueitem.ID != SettingName)
			{
				Log.WriteDebugMessage("Value "+a_valueitem.ID+" is not for control "+Name);
				return;
			}
			//keep the value we got from the driver so we know if it changed
			//or even for when we display the value
			m_iCurrentFromDriver = Int32.Parse(a_valueitem.Value);
			UpdateValue();
		}

		[System.ComponentModel.Category("Driver")]
		[System.ComponentModel.Description("The control will be mapped to this setting in the driver")]
		public string SettingName
		{
			get { return m_strSettingName; }
			set { m_strSettingName = value; }
		}

		[System.ComponentModel.Category("Driver")]
		[System.ComponentModel.Description("This is the access the driver reported for the setting this control is mapped to.")]
		[System.ComponentModel.Browsable(false)]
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
		//need this incase the user never triggers a ValueChanged event
		//but tabs out of the control... this will fire for all controls
		//they are tab stepping through, so will still need to check
		//to see if the value is different before we send a change event.
		protected override void OnLostFocus(EventArgs a_eventargs)
		{
			base.OnLostFocus(a_eventargs);
			SendCurrentValue();
		}
		//need this one because the driver interface support <cr> commits
		//the value.  When the user clicks the increment or decrement button
		//the value is commited (at least with the Twain Source UI.  The 
		//NumericUpDown doesn't expose an event for this.
		protected override void OnMouseUp(MouseEventArgs a_mouseeventargs)
		{
			base.OnMouseUp(a_mouseeventargs);
			SendCurrentValue();
		}

		protected override void OnValueChanged(EventArgs a_eventargs)
		{
			base.OnValueChanged(a_eventargs);
			double dValue = Convert.ToDouble(Value);
			if (dValue == m_dLast)
				return;
			// Values strictly between the disable value and min are not valid. Stepping up jumps
			// to min and stepping down to the disable value. For example, with disable 0, min 50
			// and last 0, a value of 10 becomes 50.
			if ((dValue < m_dMin) && (dValue > m_dDisable)) //in the disable/min 'doesn't exist' gap
			{
				if (dValue > m_dLast)
					dValue = m_dMin;
				else
					dValue = m_dDisable;
				//NumericUpDown doesn't allow setting of a value greater that maximum
				if ((dValue >= Convert.ToDouble(Minimum)) && (dValue <= Convert.ToDouble(Maximum)))
					Value = Convert.ToDecimal(dValue);
			}
			m_dLast = dValue;
			// Dividing by the factor converts the display value back to the driver's units.
			m_iCurrentForDisplay = Convert.ToInt32(dValue / m_dDisplayFactor);
		}

		protected override void OnGotFocus(EventArgs a_eventargs)
		{
			base.OnGotFocus (a_eventargs);
			//if you have 2 DriverNumericUpDown's next to each other and one of them is set
			//at its disable value, it looks exactly like where you could type in a
			//number... so when one gets focus we send it again to the front
			BringToFront();
		}

		//need this so that we will commit the value for <cr>
		//driver supports this for commiting rotate
		protected override void OnKeyDown(KeyEventArgs a_keyeventargs)
		{
			base.OnKeyDown (a_keyeventargs);
			if (a_keyeventargs.KeyCode == Keys.Return)
				SendCurrentValue();
		}

		//need this to keep the control enable with the checkbox
		protected override void OnEnabledChanged(EventArgs a_eventargs)
		{
			base.OnEnabledChanged (a_eventargs);
			// When UseGroupAccess is set, the enclosing group controls Enabled, so the checkbox is
			// not applied here.
			if(m_blUseGroupAccess)
				return;
			if (m_checkboxDisabled != null)
				Enabled = m_checkboxDisabled.Checked && m_checkboxDisabled.Enabled; 
		}

		private void UpdateRange()
		{
			//first round in case of a floating point number getting screwed up... shouldn't ever happen since incoming
			//values are int, display factor is uint.  Values then crunched and rounded to 5 digits.  It shouldn't need
			//it, but why not work for sure?
			m_dMin = Math.Round(m_rangeitem.Min * m_dDisplayFactor, 5);
			m_dMax = Math.Round(m_rangeitem.Max * m_dDisplayFactor, 5);
			m_dStep = Math.Round(m_rangeitem.Step * m_dDisplayFactor, 5);
			m_dDisable = Math.Round(m_rangeitem.Disable * m_dDisplayFactor, 5);
			// With a checkbox or SkipDisableValue, the disable value is kept out of the spin
			// range. Otherwise the range starts at the disable value so the user can spin down to
			// it.
			if ((m_checkboxDisabled != null) || (m_blSkipDisableValue))
			{
				Minimum = Convert.ToDecimal(m_dMin);
				Maximum = Convert.ToDecimal(m_dMax);
			}
			else
			{
				Minimum = Convert.ToDecimal(m_dDisable);
				Maximum = Convert.ToDecimal(m_dMax);
			}
			if (m_blUseDriverIncrement)
				Increment = Convert.ToDecimal(m_dStep);
			else
			{
				//this should always work... how could the current setting not be in the list??
				//how could we have a zero step?
				Increment -= Increment % Convert.ToDecimal(m_dStep);
			}
		}

		private void m_checkboxDisabled_CheckChanged(object a_objectSender, EventArgs a_eventargs)
		{
			if (m_checkboxDisabled.Checked)
				SendCurrentValue();
			else
				OnSettingChanged(new SettingChangedEventArgs(SettingName, m_rangeitem.Disable.ToString()));
		}

		private void UpdateValue()
		{
			try
			{
				if (m_checkboxDisabled != null)
				{
					// The driver reports "disabled" by sending the disable value. The checkbox
					// shows the opposite of that.
					bool blDisabled = (m_iCurrentFromDriver == m_rangeitem.Disable);
					m_checkboxDisabled.CheckedChanged -= new EventHandler(m_checkboxDisabled_CheckChanged);
					m_checkboxDisabled.Checked = !blDisabled;
					m_checkboxDisabled.CheckedChanged += new EventHandler(m_checkboxDisabled_CheckChanged);
					Enabled = !blDisabled;
					if (!blDisabled)
						m_iCurrentForDisplay = m_iCurrentFromDriver;
				}
				else
					m_iCurrentForDisplay = m_iCurrentFromDriver;
				//catch floating point errors... the * should never be a problem, just da/ms, but you never know
				double dValue = m_iCurrentForDisplay * m_dDisplayFactor;
				if (dValue != m_dLast)
				{
					// Values outside Minimum and Maximum would throw in NumericUpDown, so they are
					// skipped. The disable value maps to Minimum instead.
					if ((dValue >= Convert.ToDouble(Minimum)) && (dValue <= Convert.ToDouble(Maximum)))
					{
						Value = Convert.ToDecimal(dValue);
						m_dLast = dValue;
					}
					else if (dValue == m_dDisable)
						Value = Minimum;
				}
			}
			catch
			{
				Log.WriteMessage("Not a valid value for this control: "+m_iCurrentFromDriver);
			}
		}

		private void SendCurrentValue()
		{
			long lValue;
			//avoid the round if possible
			if ((m_dDisplayFactor <= 0) || (m_dDisplayFactor == 1))
				lValue = Convert.ToInt32(Value);
			else
			{
				// For example, with factor 0.5 a display value of 12.5 gives 25. It is then
				// rounded down to a multiple of Step, so with Step 10 it becomes 20.
				lValue = (long)Math.Round(Convert.ToDouble(Value)/m_dDisplayFactor, MidpointRounding.AwayFromZero);
				//could be that we're out of bounds somehow, since the numeric won't allow it, we have
				//a double FPU error... little or no way to guarantee the precision
				//we should stay at or under the max... but since this control has a limited set
				//we could get a problem.
				lValue = (lValue - lValue % m_rangeitem.Step);
			}
			//we don't need to commit it if it hasn't changed!!!
			if (lValue != m_iCurrentFromDriver)
				OnSettingChanged(new SettingChangedEventArgs(SettingName, lValue.ToString()));
		}
		[Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
		public event SettingChangedEventHandler SettingChanged;
		[Category("Driver"), Description("This CheckBox controls whether or not we are disabled.  If this property is set, we will show min->max of m_rangeitem\tinstead of disable->max, and Enabled=false for the disabled value.  The CheckBox will display whether or not the current value is set to the disable value.")]
		public CheckBox CheckBoxDisabled
		{
			get { return m_checkboxDisabled; }
			set 
			{
				// The handler is detached from the old checkbox so that it stops driving this
				// control.
				if (m_checkboxDisabled != null)
					m_checkboxDisabled.CheckedChanged -= new EventHandler(m_checkboxDisabled_CheckChanged);
				m_checkboxDisabled = value;
				if (m_checkboxDisabled != null)
					m_checkboxDisabled.CheckedChanged += new EventHandler(m_checkboxDisabled_CheckChanged);
			}
		}
		[Category("Driver"), Description("This DisplayFactor will be multipled with the driver value to determine the display value.")]
		public double DisplayFactor
		{
			get { return m_dDisplayFactor; }
			set 
			{
				if (m_dDisplayFactor != value)
				{
					m_dDisplayFactor = value;
					// The display value is saved and restored around UpdateRange, then reapplied
					// at the new factor.
					int iDisplayValue = m_iCurrentForDisplay; //until the UpdateRange function can be removed
					UpdateRange();
					m_iCurrentForDisplay = iDisplayValue; //we don't want to stor the last value out the range...
					UpdateValue(); //we should now get a new value back from the driver, but for now compute it...
				}
			}
		}
		[Category("Driver"), Description("When this is True the step for the setting will be used instead of the Increment property.  When this is False the Increment property will be used if it falls on the step.")]
		public bool UseDriverIncrement
		{
			get { return m_blUseDriverIncrement; }
			set 
			{
				if (m_blUseDriverIncrement != value)
				{
					m_blUseDriverIncrement = value;
					UpdateRange();
				}
			}
		}	
		
		[Category("Driver"), Description("Set this to True when CheckBoxDisabled != null and this control is inside a GroupBox that will be disabled when CheckBoxDisabled.Checked == false.")]
		public bool UseGroupAccess
		{
			get { return m_blUseGroupAccess; }
			set
			{
				if (m_blUseGroupAccess != value)
				{
					m_blUseGroupAccess = value;
					// This reapplies the checkbox rule right away when group access is turned off.
					OnEnabledChanged(new EventArgs());
				}
			}
		}

		[Category("Driver"), Description("When this is True the Minimum property will be set as the same as the driver minimum value.  When this is False the Mimimum property will be set as the driver disable value.")]
		public bool SkipDisableValue
		{
			get { return m_blSkipDisableValue; }
			set
			{
				if (m_blSkipDisableValue != value)
				{
					m_blSkipDisableValue = value;
					UpdateRange();
				}
			}
		}
		[Category("Driver"), Description("This CurrentValueFromDriver is the current display value from the driver.")]
		public double CurrentValueFromDriver
		{
			get
			{
				if ((m_dDisplayFactor <= 0) || (m_dDisplayFactor == 1))
					return Convert.ToDouble(m_iCurrentFromDriver);
				else
					return (double)Math.Round(Convert.ToDouble(m_iCurrentFromDriver)*m_dDisplayFactor, MidpointRounding.AwayFromZero);
			}
		}
		[Category("Driver"), Description("This DisableValueFromDriver is the disable value from the driver.")]
		public double DisableValueFromDriver
		{
			get { return m_dDisable; }
		}
		#endregion

		private RangeItem m_rangeitem = new RangeItem();
		private CheckBox m_checkboxDisabled = null;
		private string m_strSettingName;
		private string m_strAccess;

		private double m_dLast = Double.NaN;
		private double m_dMax;
		private double m_dMin;
		private double m_dStep;
		private double m_dDisable;
		private double m_dDisplayFactor = 1;

		private int m_iCurrentFromDriver;
		private int m_iCurrentForDisplay;

		private bool m_blUseDriverIncrement = true;
		private bool m_blUseGroupAccess = false;
		private bool m_blSkipDisableValue = false;
	}
}
