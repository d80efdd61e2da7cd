using System.IO;
using System.Windows.Forms;

namespace Inkjet.Diagnostics
{
	/// <summary>
	/// The running program, as the default log names it.
	/// </summary>
	public static class AppInfo
	{
		/// <summary>
		/// The executable's name without its extension.
		/// </summary>
		public static string ProductBase
		{
			get { return Path.GetFileNameWithoutExtension(Application.ExecutablePath); }
		}
	}
}
