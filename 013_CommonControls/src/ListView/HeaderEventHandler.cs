using System.Windows.Forms;

namespace CommonControls.ListView
{
	/// <summary>
	/// Represents method that '<see cref="AutoScrollListView"/>' can handle header draw and mouse click and event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">Additional information about the event.</param>
	public delegate void HeaderEventHandler( object sender, HeaderEventArgs e );
}
