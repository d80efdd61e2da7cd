using System.Windows.Forms;

namespace CommonControls.ListView
{
	/// <summary>
	/// Event handler for showing the scroll bar.
	/// </summary>
	/// <param name="e">Additional information about the event.</param>
	public delegate void ShowScrollBarHandler(ShowScrollBarEventArgs e);
}
