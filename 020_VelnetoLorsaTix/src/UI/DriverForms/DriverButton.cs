using System;
using System.Drawing;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using System.Windows.Forms;
using System.ComponentModel;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DriverButton : Button, IDriverControlLabel, IDriverControl, IDriverControlToolTip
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
		/// Control will indicate this label should be replaced
		/// </summary>
		private string m_strLabelName;

		/// <summary>
		/// Control will indicate this tool tip should be replaced
		/// </summary>
		private string m_strToolTipName;


		private Image m_imageUpBrand;
		private Image m_imageDownBrand;
		private Image m_imageOverBrand;
		/// <summary>
		/// This shared instance only holds the brand images for buttons created later. It is built
		/// once, from the first call that passes all three images.
		/// </summary>
		private static DriverButton	ms_driverbuttonBrand;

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
		/// The name of the label this control will get from the driver.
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

		/// <summary>
		/// The name of the setting this control's access will be mapped to
		/// </summary>
		[Category("Driver"), Description("The control's access will be mapped to this setting in the driver")]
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
					// Enabled and Visible are recomputed only when the access string actually
					// changes.
					this.Enabled = DriverControlManager.GetEnabled(m_strAccess);
					this.Visible = DriverControlManager.GetVisible(m_strAccess);
				}
			}
		}

		/// <summary>
		/// The tool tip the driver will change for this control
		/// </summary>
		[Category("Driver"), Description("The control will get this tool tip from the driver")]
		public string ToolTipName
		{
			get
			{
				return m_strToolTipName;
			}
			set
			{
				m_strToolTipName = value;
			}
		}

		/// <summary>
		/// Later calls are ignored, and the call does nothing unless all three images are non-null.
		/// It only affects buttons constructed afterwards.
		/// </summary>
		static public void	BrandImage(Image a_imageUp, Image a_imageDown, Image a_imageOver)
		{
			if (ms_driverbuttonBrand == null)
			{
				if ((a_imageUp != null) && (a_imageDown != null) && (a_imageOver != null))
				{
					ms_driverbuttonBrand = new DriverButton();
					ms_driverbuttonBrand.m_imageUpBrand = a_imageUp;
					ms_driverbuttonBrand.m_imageDownBrand = a_imageDown;
					ms_driverbuttonBrand.m_imageOverBrand = a_imageOver;
				}
			}
			return;
		}

		public DriverButton()
		{
			// The brand images and hover handlers are attached only when BrandImage was called
			// before this button was created.
			if (ms_driverbuttonBrand != null)
			{
				m_imageUpBrand = ms_driverbuttonBrand.m_imageUpBrand;
				m_imageDownBrand = ms_driverbuttonBrand.m_imageDownBrand;
				m_imageOverBrand = ms_driverbuttonBrand.m_imageOverBrand;
				this.Image = m_imageUpBrand;

				this.MouseEnter += new EventHandler(DriverButton_MouseEnter);
				this.MouseLeave += new EventHandler(DriverButton_MouseLeave);
				this.MouseDown += new MouseEventHandler(DriverButton_MouseDown);
				this.MouseUp += new MouseEventHandler(DriverButton_MouseUp);
			}
		}

		/// <summary>
		/// Mouse up and mouse leave both restore the up image. The down image shows while the
		/// button is pressed, and the over image while the pointer hovers.
		/// </summary>
		private void DriverButton_MouseUp(object sender, MouseEventArgs e)
		{
			Button	obj = (Button)sender;

			if (m_imageUpBrand != null)
			{
				obj.Image = m_imageUpBrand;
			}
		}

		private void DriverButton_MouseDown(object sender, MouseEventArgs e)
		{
			Button	obj = (Button)sender;

			if (m_imageDownBrand != null)
			{
				obj.Image = m_imageDownBrand;
			}
		}

		private void DriverButton_MouseLeave(object sender, EventArgs e)
		{
			Button	obj = (Button)sender;

			if (m_imageUpBrand != null)
			{
				obj.Image = m_imageUpBrand;
			}
		}

		private void DriverButton_MouseEnter(object sender, EventArgs e)
		{
			Button	obj = (Button)sender;

			if (m_imageOverBrand != null)
			{
				obj.Image = m_imageOverBrand;
			}
		}

	}
}
