using System;

namespace ShellLib
{
	/// <summary>
	/// Contains COM objects' guid.
	/// </summary>
	public static class ComGuids
	{
		/// <summary>
		/// Static fields rather than constants so they can be passed by ref to the interop
		/// signatures.
		/// </summary>
		public static Guid IID_IShellFolder = new Guid("{000214E6-0000-0000-C000-000000000046}");
		public static Guid IID_IExtractImage = new Guid("BB2E617C-0920-11d1-9A0B-00C04FC2D6C1");
	}
}
