/*
 * Binds a radio button that shows images to one value of a driver setting. It counts as checked
 * when the setting equals ValueForChecked, and checking it raises SettingChanged with that value.
 * SetValue brings driver values in and OnCheckedChanged sends user choices out. Both share
 * m_blLast, so a value set by the driver is not sent back as a change. Access switches Enabled and
 * Visible.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DriverImageRadioButton : ImageRadioButton, IDriverControlValue
	{
		public DriverImageRadioButton()
		{
			// Starts in step with the initial Checked state, so OnCheckedChanged reports only a
			// real change.
			m_blLast = Checked;
		}
		#region IDriverControlValue Members

		public void SetValue(ValueItem a_valueitem)
		{
			if (a_valueitem == null)
			{
				Log.WriteMessage("Null argument: a_valueitem");
				throw new ArgumentNullException();
			}
			// Values for other settings are logged and ignored, so the same value can be offered
			// to many controls.
			if (a_valueitem.ID != SettingName)
			{
				Log.WriteDebugMessage("Value "+a_valueitem.ID+" is not for control "+Name);
				return;
			}
			bool blChecked = (ValueForChecked == a_valueitem.Value);
			if (blChecked != m_blLast)
			{
				// m_blLast is updated before Checked, so the OnCheckedChanged raised by this
				// assignment sees no change and raises no SettingChanged.
				m_blLast = blChecked;
				Checked = blChecked;
			}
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
				// Setting the same access again does nothing; a new access recomputes Enabled and
				// Visible.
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

		protected override void OnCheckedChanged(EventArgs a_eventargs)
		{
			base.OnCheckedChanged(a_eventargs);
			bool blChecked = Checked;
			if (blChecked == m_blLast)
				return;
			m_blLast = blChecked;
			// Unchecking reports nothing; only becoming checked sends ValueForChecked.
			if (blChecked)
				OnSettingChanged(new SettingChangedEventArgs(SettingName, ValueForChecked));
		}
		[Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
		public event SettingChangedEventHandler SettingChanged;
		#endregion

		[System.ComponentModel.Category("Driver")]
		[System.ComponentModel.Description("The value for the setting that represents checked")]
		public string ValueForChecked
		{
			get { return m_strValueForChecked; }
			set { m_strValueForChecked = value; }
		}

		private string m_strSettingName;
		private string m_strAccess;
		private string m_strValueForChecked;

		/// <summary>
		/// Last checked state seen from either the driver or the user.
		/// </summary>
		private bool m_blLast;
	}
}
