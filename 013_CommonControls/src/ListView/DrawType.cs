using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace CommonControls.ListView
{
	/// <summary>
	/// The draw type.
	/// </summary>
	enum DrawType
	{
		/// <summary>
		/// Draw just the row item.
		/// </summary>
		RowItem = 0,
		/// <summary>
		/// Draw the row item and it's grid line.
		/// </summary>
		ItemGridLine = 1,
		/// <summary>
		/// Draw the row with no grid lines.
		/// </summary>
		NoItemGridLine = 2
	}
}
