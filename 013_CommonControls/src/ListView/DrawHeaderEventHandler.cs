using System.Windows.Forms;

namespace CommonControls.ListView
{
	/// <summary>
	/// Represents the method that handles a header draw event.
	/// </summary>
	/// <param name="e">Additional information about the event.</param>
	public delegate void DrawHeaderEventHandler( DrawHeaderEventArgs e );
}
