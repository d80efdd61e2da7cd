/*
 * Binds a list box to an enumerated driver setting. Init binds the reported options, SetValue
 * selects the driver's current value, and OnSelectedValueChanged raises SettingChanged when the
 * user picks another option. The m_bBinding flag and the last-value string m_strLast keep binding
 * and driver updates from being sent back as changes. Init must run before SetValue can select
 * anything.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DriverListBox : ListBox, IDriverControlEnum
	{
		#region IDriverControlEnum Members

		public void Init(EnumItem a_enumitem)
		{
			if (a_enumitem == null)
			{
				Log.WriteMessage("Null argument: a_enumitem");
				throw new ArgumentNullException();
			}
			if (a_enumitem.ID != SettingName)
			{
				Log.WriteDebugMessage("Value "+a_enumitem.ID+" is not for control "+Name);
				return;
			}
			// A null or empty option list unbinds the list, after which SetValue returns without
			// selecting.
			if (a_enumitem.Options == null || a_enumitem.Options.Count == 0)
			{
				Log.WriteDebugMessage("No options reported for "+SettingName);
				DataSource = null;
			}
			else
			{
				// Assigning DataSource and the member names can move the selection; the flag makes
				// OnSelectedValueChanged ignore those moves, and finally clears it even if binding
				// throws.
				m_bBinding = true;
				try
				{
					DataSource = a_enumitem.Options;
					// Each option must expose Text and Value properties for display and selection.
					DisplayMember = "Text";
					ValueMember = "Value";
				}
				finally
				{
					m_bBinding = false;
				}
			}
			// Forgets the last value, so the next SetValue is applied even if it equals the one
			// from before the rebind.
			m_strLast = null;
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
			if (DataSource == null)
			{
				Log.WriteDebugMessage("Unable to set value for "+SettingName+" because there are no options");
				return;
			}
			string strValue = a_valueitem.Value;
			// m_strLast is set right before SelectedValue, so the change event raised by this
			// assignment does not report back.
			if (m_strLast != strValue)
			{
				m_strLast = strValue;
				SelectedValue = strValue;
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

		protected override void OnSelectedValueChanged(EventArgs a_eventargs)
		{
			base.OnSelectedValueChanged(a_eventargs);
			// Selection changes during binding, or with nothing selected, are not reported.
			if (m_bBinding || SelectedValue == null)
				return;
			string strValue = SelectedValue.ToString();
			// Matches when the change came from SetValue, which stored the same string first.
			if (m_strLast == strValue)
				return;
			m_strLast = strValue;
			OnSettingChanged(new SettingChangedEventArgs(SettingName, strValue));
		}

		[Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
		public event SettingChangedEventHandler SettingChanged;
		#endregion

		private string m_strSettingName;
		private string m_strAccess;
		/// <summary>
		/// Last value shown, whether set by the driver or picked by the user; null after Init.
		/// </summary>
		private string m_strLast;
		private bool m_bBinding;
	}
}
