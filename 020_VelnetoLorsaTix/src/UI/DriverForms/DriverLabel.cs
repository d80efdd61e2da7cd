/*
 * Shows a label whose text comes from a driver LabelItem. Its Enabled and Visible follow the
 * driver access of the setting named by SettingName.
 */
using System;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DriverLabel : Label, IDriverControlLabel
	{
		public DriverLabel()
		{
		}

		#region IDriverControlValue Members
		/// <summary>
		/// Copies the item text directly; unlike the value controls, no ID is compared, and
		/// LabelName is only stored here.
		/// </summary>
		public void SetLabel(LabelItem a_labelitem)
		{
			if (a_labelitem == null)
			{
				Log.WriteMessage("Null argument: a_labelitem");
				throw new ArgumentNullException();
			}
			Text = a_labelitem.Text;
		}

		[System.ComponentModel.Category("Driver")]
		[System.ComponentModel.Description("The control will get this label from the driver")]
		public string LabelName
		{
			get { return m_strLabelName; }
			set { m_strLabelName = value; }
		}

		[System.ComponentModel.Category("Driver")]
		[System.ComponentModel.Description("The control's access will be mapped to this setting in the driver")]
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
				// Visible through DriverControlManager.
				if (m_strAccess != value)
				{
					m_strAccess = value;
					Enabled = DriverControlManager.GetEnabled(m_strAccess);
					Visible = DriverControlManager.GetVisible(m_strAccess);
				}
			}
		}

		private string m_strSettingName;
		private string m_strAccess;
		private string m_strLabelName;
		#endregion
	}
}
