using System;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DriverCheckBox : CheckBox, IDriverControlValue, IDriverControlLabel, IDriverControl
	{
		/// <summary>
		/// The name of the setting this control corresponds to in the driver
		/// </summary>
		private string m_strSettingName;

		/// <summary>
		/// The driver's access to this setting which this control corresponds to
		/// </summary>
		private string m_strAccess;

		/// <summary>
		/// Control will indicate this label should be used to identify it
		/// </summary>
		private string m_strLabelName;

		/// <summary>
		/// The value to send to the driver when the value for this setting should be checked
		/// </summary>
		private string m_strValueForChecked;

		/// <summary>
		/// The value to send to the driver when the value for this setting should be unchecked
		/// </summary>
		private string m_strValueForUnchecked;

		/// <summary>
		/// The value to send to the driver when the value for this setting should be indeterminate
		/// </summary>
		private string m_strValueForIndeterminate;

		/// <summary>
		/// The value to send to the driver when this control should be hiden
		/// </summary>
		private string m_strValueForHiden;

		/// <summary>
		/// The value to send to the driver when this control should be shown
		/// </summary>
		private string m_strValueForShown;

		/// <summary>
		/// This is the most current indeterminate state of this control
		/// </summary>
		private CheckState m_checkstateLast;

		/// <summary>
		/// This method will set the CheckState of this control.
		/// </summary>
		/// <param name="a_valueitem">ID matching the SettingName and
		/// a value matching one of the possible ValueForChecked, ValueForUnchecked, ValueForIndeterminate, ValueForHiden, or ValueForShown.</param>
		public void SetValue(ValueItem a_valueitem)
		{
			// Starting at the last state means the shown and hidden branches fall through to
			// the state update below without changing the check state.
			CheckState checkstate = m_checkstateLast;

			if (a_valueitem == null)
			{
				Log.WriteMessage("Null argument: a_valueitem");
				throw new ArgumentNullException();
			}

			// Values meant for other settings are ignored, so one value can be offered to every
			// control.
			if (a_valueitem.ID != this.SettingName)
			{
				Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + this.Name);
				return;
			}

			// The comparisons run in order, so if two configured values are equal, the earlier
			// branch wins. A null value matches any ValueFor property left unset.
			if (a_valueitem.Value == this.ValueForChecked)
			{
				checkstate = CheckState.Checked;
			}
			else if (a_valueitem.Value == this.ValueForUnchecked)
			{
				checkstate = CheckState.Unchecked;
			}
			else if (a_valueitem.Value == this.ValueForIndeterminate)
			{
				checkstate = CheckState.Indeterminate;
			}
			else if (a_valueitem.Value == this.ValueForShown)
			{
				if (!this.Visible)
				{
					this.Visible = true;
				}
			}
			else if (a_valueitem.Value == this.ValueForHiden)
			{
				if (this.Visible)
				{
					this.Visible = false;
				}
			}
			else
			{
				Log.WriteDebugMessage("Value " + a_valueitem.Value + " has no meaning for control " + this.Name);
				return;
			}

			// m_checkstateLast is updated before setting CheckState. OnCheckStateChanged then sees
			// no difference and does not raise SettingChanged for a change that came from the
			// driver.
			if (checkstate != m_checkstateLast)
			{
				m_checkstateLast = checkstate;
				this.CheckState = checkstate;
			}
		}

		/// <summary>
		/// The name of the setting in the driver to which this control (DriverCheckBox) will be mapped
		/// </summary>
		[Category("Driver"), Description("The control will be mapped to this setting in the driver")]
		public string SettingName
		{
			get
			{
				return m_strSettingName;
			}
			set
			{
				m_strSettingName = value;
			}
		}

		/// <summary>
		/// The access the driver is currently using for this setting
		/// </summary>
		[Category("Driver"), Description("This is the access the driver reported for the setting this control is mapped to."), Browsable(false)]
		public string Access
		{
			get
			{
				return m_strAccess;
			}
			set
			{
				if (m_strAccess != value)
				{
					m_strAccess = value;
					this.Enabled = DriverControlManager.GetEnabled(m_strAccess);
					this.Visible = DriverControlManager.GetVisible(m_strAccess);
				}
			}
		}

		/// <summary>
		/// This method will set the label of this control.
		/// </summary>
		/// <param name="a_labelitem">Should contain the label to use</param>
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
		/// The name of the label this control will get from the driver's label collection.
		/// </summary>
		[Category("Driver"), Description("The control will get this label from the driver")]
		public string LabelName
		{
			get
			{
				return m_strLabelName;
			}
			set
			{
				m_strLabelName = value;
			}
		}

		public DriverCheckBox()
		{
			// The last state is seeded from the initial state so the first user change is compared
			// against it.
			m_checkstateLast = this.CheckState;
		}

		/// <summary>
		/// This is the event that code external to this class may wish to hook to know when
		/// the value for this setting has changed.
		/// </summary>
		[Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
		public event SettingChangedEventHandler SettingChanged;

		/// <summary>
		/// This method is the standard way to raise the SettingChanged event.
		/// </summary>
		/// <param name="a_settingchangedeventargs">The details pertaining to the event being raised.</param>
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
		/// This method checks for a change in the checkbox state, and persists a change
		/// by means of raising the SettingChanged event.
		/// </summary>
		/// <param name="a_eventargs">CheckBox's default method of passing details from the CheckBox control up the chain.</param>
		protected override void OnCheckStateChanged(EventArgs a_eventargs)
		{
			// The base call runs first so normal CheckStateChanged handlers run even when
			// SettingChanged is suppressed below.
			base.OnCheckStateChanged(a_eventargs);
            CheckState checkstateNow = this.CheckState;

			// This matches when the change came through SetValue, so only user changes are
			// reported back to the driver.
			if (checkstateNow == m_checkstateLast)
			{
				return;
			}
			m_checkstateLast = checkstateNow;

			string strValue;

            switch (checkstateNow)
			{
                case CheckState.Checked:
                    strValue = this.ValueForChecked;
                    break;
                case CheckState.Unchecked:
                    strValue = this.ValueForUnchecked;
                    break;
                case CheckState.Indeterminate:
                    strValue = this.ValueForIndeterminate;
                    break;
                default:
                    Log.WriteMessage("Unrecognized CheckState");
                    return;
			}

            OnSettingChanged(new SettingChangedEventArgs(SettingName, strValue));
        }

		/// <summary>
		/// The value to send to the driver when the value for this setting should be checked.
		/// </summary>
		[Category("Driver"), Description("The value for the setting that represents checked")]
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

		/// <summary>
		/// The value to send to the driver when the value for this setting should be unchecked.
		/// </summary>
		[Category("Driver"), Description("The value for the setting that represents unchecked")]
		public string ValueForUnchecked
		{
			get
			{
				return m_strValueForUnchecked;
			}
			set
			{
				m_strValueForUnchecked = value;
			}
		}

		/// <summary>
		/// The value to send to the driver when the value for this setting should be indeterminate.
		/// </summary>
		[Category("Driver"), Description("The value for the setting that represents neither checked nor unchecked")]
		public string ValueForIndeterminate
		{
			get
			{
				return m_strValueForIndeterminate;
			}
			set
			{
				m_strValueForIndeterminate = value;
			}
		}

		/// <summary>
		/// The value to send to the driver when this control should be hidden.
		/// </summary>
		[Category("Driver"), Description("The value for the setting that represents hiden")]
		public string ValueForHiden
		{
			get
			{
				return m_strValueForHiden;
			}
			set
			{
				m_strValueForHiden = value;
			}
		}

		/// <summary>
		/// The value to send to the driver when this control should be shown.
		/// </summary>
		[Category("Driver"), Description("The value for the setting that represents shown")]
		public string ValueForShown
		{
			get
			{
				return m_strValueForShown;
			}
			set
			{
				m_strValueForShown = value;
			}
		}
	}

}
