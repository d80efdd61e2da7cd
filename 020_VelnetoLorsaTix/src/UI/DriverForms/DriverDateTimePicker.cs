using System;
using System.Windows.Forms;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using System.ComponentModel;

namespace Velneto.LorsaTix.UI.DriverForms
{
	/// <summary>
	/// This control provides the implementation of a DateTimePicker control
	/// that can be mapped to a general driver setting (not constrained to a limit or valid values).
	/// The value of the DateTimePicker when used with this control is expected to be in the
	/// yyyy/mm/dd hh:mm:ss.fff format.
	/// </summary>
	public class DriverDateTimePicker : DateTimePicker, IDriverControlValue, IDriverControl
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
		/// Holds the last value set by the driver or the user. It is written here but not read
		/// within this class.
		/// </summary>
		private System.DateTime m_datetime;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The method the driver should use to set the value of this control.
		/// </summary>
		/// <param name="a_valueitem">Contains the ID and value that will be displayed by the control.</param>
		public void SetValue(ValueItem a_valueitem)
		{
			if (a_valueitem == null)
			{
				Log.WriteMessage("Null argument: a_valueitem");
				throw new ArgumentNullException();
			}

			if (a_valueitem.ID != this.SettingName)
			{
				Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + this.Name);
				return;
			}

			// Setting Value raises OnValueChanged, so a value set by the driver is also reported
			// through SettingChanged.
			m_datetime = DateTimeFromDriverDateTime(a_valueitem.Value);
			this.Value = m_datetime;
		}

		/// <summary>
		/// The name of the setting in the driver to which this control (DriverDateTimePicker) will be mapped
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
		/// The driver's current access to this setting to which this control will be mapped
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
		/// This static method converts the a driver formatted date time string into a DateTime structure.
		/// </summary>
        /// <param name="a_strDriverDateTime">A driver formatted date time string read using halogetvalu.</param>
		/// <returns>If succesfully converted, a DateTime structure reflecting the value of the a_strDriverDateTime.
		/// If not succesful, DateTime.Now is returned.</returns>
		public static DateTime DateTimeFromDriverDateTime(string a_strDriverDateTime)
		{
			string[]	strArrayDateTime = null;
			string[]	strArrayDate = null;
			string[]	strArrayTime = null;
			string[]	strArrayMS = null;
			int		iMilliseconds = 0;

            if (string.IsNullOrEmpty(a_strDriverDateTime))
			{
				return new System.DateTime(1970, 1, 1, 0, 0, 0);
			}

			strArrayDateTime = a_strDriverDateTime.Split(new char[] {' '});

			if ((strArrayDateTime == null) || (strArrayDateTime.Length != 2))
			{
				return System.DateTime.Now;
			}

			strArrayDate = strArrayDateTime[0].Split(new char[] {'/'});

			if ((strArrayDate == null) || (strArrayDate.Length != 3))
			{
				return System.DateTime.Now;
			}

			strArrayTime = strArrayDateTime[1].Split(new char[] {':'});

			if ((strArrayTime == null) || (strArrayTime.Length < 2))
			{
				return System.DateTime.Now;
			}

			try
			{
				// The third time field is passed to the DateTime constructor as seconds, although it
				// is stored in iMilliseconds. For example, "2020/01/02 03:04:05.678" gives 03:04:05
				// and the fraction is dropped.
				if (strArrayTime.Length > 2)
				{
					// With four colon-separated fields, the third is used and the fourth is dropped.
					if (strArrayTime.Length == 4)
					{
						iMilliseconds = Convert.ToInt32(strArrayTime[2]);
					}
					else
					{
						strArrayMS = strArrayTime[2].Split(new char[] {'.'});
						if ((strArrayMS == null) || (strArrayMS.Length == 1))
						{
							iMilliseconds = Convert.ToInt32(strArrayTime[2]);
						}
						else
						{
							iMilliseconds = Convert.ToInt32(strArrayMS[0]);
						}
					}
				}

				// The date fields are taken in year, month, day order.
				return new System.DateTime(Convert.ToInt32(strArrayDate[0]), Convert.ToInt32(strArrayDate[1]), Convert.ToInt32(strArrayDate[2]), Convert.ToInt32(strArrayTime[0]), Convert.ToInt32(strArrayTime[1]), iMilliseconds);
			}
			catch (FormatException)
			{
				return System.DateTime.Now;
			}
			catch (OverflowException)
			{
				return System.DateTime.Now;
			}
			catch (ArgumentOutOfRangeException)
			{
				return System.DateTime.Now;
			}
		}

		public DriverDateTimePicker()
		{
			m_datetime = Value;
		}

		/// <summary>
		/// This is the event that code external to this class may wish to hook to know when
		/// the value for this setting has changed.
		/// </summary>
		[Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
		public event SettingChangedEventHandler SettingChanged;

		/// <summary>
		/// This method is the standard method for raising the SettingChanged event.
		/// </summary>
		/// <param name="a_settingchangedeventargs">The arguments pertaining to the even being raised.</param>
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
		/// This method will raise the SettingChanged event upon detecting a change in the date time value.
		/// </summary>
		/// <param name="a_eventargs">The arguments pertaining to the event raised by the DateTimePicker control.</param>
		protected override void OnValueChanged(EventArgs a_eventargs)
		{
			base.OnValueChanged(a_eventargs);
			m_datetime = Value;
			// The value is sent back in the driver's format with zero padding, for example
			// "2020/01/02 03:04:05.000".
			OnSettingChanged(new SettingChangedEventArgs(this.SettingName, Value.Year.ToString("D4") + "/" + Value.Month.ToString("D2") + "/" + Value.Day.ToString("D2") + " " + Value.Hour.ToString("D2") + ":" + Value.Minute.ToString("D2") + ":" + Value.Second.ToString("D2") + "." + Value.Millisecond.ToString("D3")));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				components = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
