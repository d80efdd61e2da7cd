using System.Windows.Forms;

namespace CommonControls.Forms
{
	/// <summary>
	/// Button numbers start at 1; None is -1 so that zero stays free for Default.
	/// </summary>
	public enum MessageFormDefaultButton
	{
		None = -1,
		Default = 0,
		Button1 = 1,
		Button2 = 2,
		// Other names callers use for the same values.
		Custom = Default,
		DefaultDialogResult = Default,
		NoDefault = None,
		Unassigned = None,
		Cancel = Button2
	}
}
