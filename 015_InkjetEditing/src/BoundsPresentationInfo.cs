/*
 * Holds the rectangle where a text box's rotate button is drawn, as IControlPresentationInfo data;
 * the property reads and writes the field without checks.
 */
using System.Drawing;
using CommonControls;
using Inkjet.Editing.UI;
using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.Editing
{
	#region BoundsPresentationInfo

	/// <summary>
	/// Summary description for BoundsPresentationInfo.
	/// </summary>
	internal class BoundsPresentationInfo: IControlPresentationInfo
	{
		private RectangleF m_RotateButtonRegion;

		public RectangleF RotateButtonRegion
		{
			get
			{
				return m_RotateButtonRegion;
			}
			set
			{
				m_RotateButtonRegion = value;
			}
		}
	}

	#endregion
}
