using System.Runtime.InteropServices;

namespace Inkjet.Hardware
{
	/// <summary>
	/// Flat exports of the printer SDK library, for the calls made outside its COM interfaces.
	/// </summary>
	internal static class TronWin32
	{
		[DllImport("SPPrinterSDK.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool AddDriverInstance(
			string inPrinterIconName,
			string inINFFileName,
			string inModelName,
			string inPortName,
			bool in_bSetAsDefaultPrinter);
	}
}
