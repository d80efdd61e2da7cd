using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Summary description for OsResource.
	/// </summary>
	public class Resource
	{
		#region OsResourceFooter
		/// <summary>
		/// Sequential layout with Pack=1 keeps the struct matching the footer records byte for
		/// byte: a 32-element name, then three 64-bit fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		struct OsResourceFooter
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
			public char[] bName;
			public long llOffset;
			public long llSize;
			public long llFlags;
		};
		#endregion

		#region External Constants
		/// <summary>
		/// The footer always holds this many records at the very end of the file, and the last one
		/// carries the marker name.
		/// </summary>
		private const int OS_RESOURCE_MAX_FOOTER = 64;
		const uint LOAD_LIBRARY_AS_DATAFILE				= 0x00000002;
		const uint DONT_RESOLVE_DLL_REFERENCES			= 0x00000001;
		const uint LOAD_WITH_ALTERED_SEARCH_PATH		= 0x00000008;
		const uint LOAD_IGNORE_CODE_AUTHZ_LEVEL			= 0x00000010;
		#endregion

		#region External Methods
		[DllImport("kernel32.dll")]
		static extern IntPtr LoadLibrary(string lpFileName);
		[DllImport("kernel32.dll")]
		static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);
		[DllImport("kernel32.dll")]
		static extern bool FreeLibrary(IntPtr hModule);
		[DllImport("kernel32.dll")]
		static extern IntPtr FindResource(IntPtr hModule, string lpName, int lpType);
		[DllImport("kernel32.dll")]
		static extern int SizeofResource(IntPtr hModule, IntPtr hResInfo);
		[DllImport("kernel32.dll")]
		extern static IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);
		#endregion

		#region Methods: GetBitmap(), GetString() and GetData()
		/// <summary>
		/// Retrieves a bitmap resource.
		/// </summary>
		/// <param name="a_strLibrary">The library name - the full path if desired.</param>
		/// <param name="a_strResourceName">The name of the resource to retrieve.</param>
		/// <returns>The Bitmap</returns>
		public static Bitmap GetBitmap(string a_strLibrary, string a_strResourceName)
		{
			Bitmap SplashScreenBitmap = null;
			
			byte[] abAddIn = GetData(a_strLibrary, a_strResourceName);
			if (abAddIn == null)
			{
				Log.WriteDebugMessage("Failed to get data from resource "
					+ a_strResourceName + " in library " + a_strLibrary);
			}
			else
			{
				// The MemoryStream is not disposed, because a Bitmap built from a stream needs
				// that stream for its lifetime.
				SplashScreenBitmap = new Bitmap(new MemoryStream(abAddIn));

				if (SplashScreenBitmap == null)
				{
					// Shouldn't happen
					Log.WriteMessage("Failed to create bitmap from resource "
						+ a_strResourceName + " in library " + a_strLibrary);
				}
			}

			return SplashScreenBitmap;
		}

		/// <summary>
		/// Retrieves a string resource.
		/// </summary>
		/// <param name="a_strLibrary">The library name - the full path if desired.</param>
		/// <param name="a_strResourceName">The name of the resource to retrieve.</param>
		/// <returns>The string with the resource.</returns>
		public static string GetStringData(String a_strLibrary, String a_strResourceName)
		{
			string strFormat = null;
			byte[] byteResStr = GetData(a_strLibrary, a_strResourceName);

			if (byteResStr == null)
			{
				Log.WriteDebugMessage("Failed to get data from resource "
					+ a_strResourceName + " in library " + a_strLibrary);
			}
			else
			{
				// Each byte becomes one char with no decoding, so only single-byte text comes
				// through intact. A multi-byte UTF-8 sequence turns into several chars.
				char[] cTemp = new char[byteResStr.Length];
				byteResStr.CopyTo(cTemp, 0);
				strFormat = new string(cTemp);

				if (strFormat == null)
				{
					// Shouldn't happen
					Log.WriteMessage("Failed to create string from resource "
						+ a_strResourceName + " in library " + a_strLibrary);
				}
			}

			return strFormat;
		}

        /// <summary>
        /// Retrieves the contents of a resource.
        /// </summary>
        /// <param name="a_strLibrary">The library name - the full path if desired.</param>
        /// <param name="a_strResourceName">The name of the resource to retrieve.</param>
        /// <returns>The contents of the indicated resource.</returns>
        public static byte[] GetData(string a_strLibrary, string a_strResourceName)
        {
            // Returns null whenever the resource cannot be found or read. Errors are logged, not
            // thrown.
            byte[] byteRes = null;

            #region Attempt to load a Windows Resource if we are on a MS platform
            // If we are on any windows platform
            if (Environment.OSVersion.ToString().Contains("Microsoft Windows"))
            {
                IntPtr hmodAddIn = IntPtr.Zero;

                // Loading as a data file maps the module for its resources without running its
                // code or resolving its imports.
                try
                {
                    // Try to load the library as a data file so we can read the resources
                    hmodAddIn = LoadLibraryEx(a_strLibrary, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE | DONT_RESOLVE_DLL_REFERENCES);
                    if (hmodAddIn == IntPtr.Zero)
                    {
                        Log.WriteDebugMessage("Failed to load library: " + a_strLibrary);
                    }
                    else
                    {
                        // get a pointer to the resource
                        IntPtr hresInfo = FindResource(hmodAddIn, a_strResourceName, 10);
                        // FindResource looks only for type 10, RT_RCDATA, so only raw-data
                        // resources are found.
                        if (hresInfo == IntPtr.Zero)
                        {
                            Log.WriteDebugMessage("Failed to find resource " + a_strResourceName + " in library " + a_strLibrary);
                        }
                        else
                        {
                            // If we found one, read the contents
                            int ibyteSize = SizeofResource(hmodAddIn, hresInfo);
                            IntPtr iptrOut = LoadResource(hmodAddIn, hresInfo);

                            if ((ibyteSize <= 0) || (iptrOut == IntPtr.Zero))
                            {
                                Log.WriteDebugMessage("Failed to load resource " + a_strResourceName + " from library " + a_strLibrary);
                            }
                            else
                            {
                                // Copy the data out of the DLL into a byte array and return itt
                                byteRes = new byte[ibyteSize];
                                // The data is copied out here because the pointer points into the
                                // loaded module, which is freed below.
                                Marshal.Copy(iptrOut, byteRes, 0, ibyteSize);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If we couldn't load the resource - leave.
                    Log.WriteDebugMessage("Failed to load resource " + a_strResourceName + " from library " + a_strLibrary);
                    Log.WriteDebugMessage(ex.Message);
                }

                // Always free the library handle if we have one
                if (hmodAddIn != IntPtr.Zero)
                {
                    // This also runs after the catch, so the module is released on every path.
                    FreeLibrary(hmodAddIn);
                }

                return byteRes;
            }
            #endregion
            #region Read the resource from a KdsResource file if we are not on a MS platform
            else
            {
                //
                // Find the desired resource in the resource library  by reading
                // the library's footer.
                //

                // A few things do happen first though:
                // 1) We create an instance of the footer (the package index that tells
                //    us what stuff is packages where...
                OsResourceFooter[] KdsResourceBlocks = new OsResourceFooter[OS_RESOURCE_MAX_FOOTER];
                // 2) We open the resource package for reading.
                try
                {
                    // Outside Windows, the resources come from a plain file that ends in
                    // OS_RESOURCE_MAX_FOOTER fixed-size records. Each record names a resource and
                    // gives its offset and size.
                    FileStream fInputStream = new FileStream(a_strLibrary, FileMode.Open,
                        FileAccess.Read, FileShare.Read);

                    // 3) We first find our footer.
                    long lSeekOffset = fInputStream.Seek(
                        -(Marshal.SizeOf(typeof(OsResourceFooter)) * OS_RESOURCE_MAX_FOOTER)
                        , SeekOrigin.End);

                    // A file shorter than the footer makes Seek throw, and the catch turns that
                    // into null.
                    if (lSeekOffset != (fInputStream.Length - (Marshal.SizeOf(typeof(OsResourceFooter)) * OS_RESOURCE_MAX_FOOTER)))
                    {
                        Log.WriteDebugMessage("Failed to seek to resource footer location");
                        fInputStream.Close();
                        return null;
                    }

                    // 4) Part of a FileStream is the BinaryReader.
                    BinaryReader brKdsRead = new BinaryReader(fInputStream);

                    // 5)  Now we read in the entire footer, which is an array
                    //     of our footer structures.
                    int i;
                    for (i = 0; i < OS_RESOURCE_MAX_FOOTER; ++i)
                    {
                        // Marshal.SizeOf gives the unmanaged record size, which with Pack=1 is
                        // also the size on disk.
                        byte[] b = brKdsRead.ReadBytes(Marshal.SizeOf(typeof(OsResourceFooter)));
                        if (b.Length != Marshal.SizeOf(typeof(OsResourceFooter)))
                        {
                            Log.WriteDebugMessage("Read Failed! Requested: "
                                + Marshal.SizeOf(typeof(OsResourceFooter)) + " Received: " + b.Length);
                            brKdsRead.Close();
                            return null;
                        }

                        // marshal it across
                        GCHandle byteHandle = GCHandle.Alloc(b, GCHandleType.Pinned);
                        // The buffer is pinned so its address stays fixed while PtrToStructure
                        // reads it, and the pin is released on both paths.
                        try
                        {
                            KdsResourceBlocks[i] = (OsResourceFooter)Marshal.PtrToStructure(byteHandle.AddrOfPinnedObject(), typeof(OsResourceFooter));
                        }
                        catch (Exception ex)
                        {
                            byteHandle.Free();
                            throw ex;
                        }
                        // Free the pin
                        byteHandle.Free();
                    }

                    // close up the read
                    brKdsRead.Close();

                    //  Ok - we've got the footer now!
                    //
                    //  To find your entry, you need to iterate through
                    //  the 64-entry footer and find your name.
                    //

                    // Verify the Magic Resource Record
                    // Magic Resource Record is located at the end of the array

                    string strFind = new string(KdsResourceBlocks[OS_RESOURCE_MAX_FOOTER - 1].bName);
                    // The last record must carry the marker name once its NUL padding is trimmed;
                    // otherwise the file is not treated as a resource library.
                    if (strFind.Trim(new char[] { Convert.ToChar(0x0) }).Trim(new char[] { Convert.ToChar(0x0) }) != "@!@kds@!@")
                    {
                        Log.WriteDebugMessage("Magic Resource Record Not Found!");
                        return null;
                    }

                    for (i = 0; i < OS_RESOURCE_MAX_FOOTER; ++i)
                    {
                        string strFooter = new string(KdsResourceBlocks[i].bName);
                        // NUL padding and whitespace are trimmed before an exact, case-sensitive
                        // compare. The loop does not stop at a match, so a later record with the
                        // same name replaces the data.
                        if (strFooter.Trim(new char[] { Convert.ToChar(0x0) }).Trim() == a_strResourceName)
                        {
                            //
                            //  Found it.
                            //

                            // Seek The Appropriate Data Block
                            fInputStream = new FileStream(a_strLibrary, FileMode.Open,
                                FileAccess.Read, FileShare.Read);

                            // llOffset is an absolute position from the start of the file.
                            lSeekOffset = fInputStream.Seek(KdsResourceBlocks[i].llOffset, SeekOrigin.Begin);

                            if (lSeekOffset != KdsResourceBlocks[i].llOffset)
                            {
                                Log.WriteDebugMessage("Failed to seek to resource location");
                                fInputStream.Close();
                                return null;
                            }

                            // open a reader
                            brKdsRead = new BinaryReader(fInputStream);

                            // Load the entire data block into a byte array.
                            byteRes = brKdsRead.ReadBytes((int)KdsResourceBlocks[i].llSize);

                            // only dump this if we couldn't get it in one chunk.
                            if (byteRes.Length != KdsResourceBlocks[i].llSize)
                            {
                                Log.WriteDebugMessage("Read Failed! Requested: "
                                    + Marshal.SizeOf(typeof(OsResourceFooter)) + " Received: " + byteRes.Length);
                                brKdsRead.Close();
                                return null;
                            }

                            // close the reader
                            brKdsRead.Close();
                        }
                    }

                    if (i == OS_RESOURCE_MAX_FOOTER - 1)
                    {
                        Log.WriteDebugMessage("Failed to load resource " + a_strResourceName + " from library " + a_strLibrary);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // If we couldn't load the resource - leave.
                    Log.WriteDebugMessage("Failed to load resource " + a_strResourceName + " from library " + a_strLibrary);
                    Log.WriteDebugMessage(ex.Message);
                    return null;
                }

            } // end else - not windows.
            #endregion

            #region Return the resource data
            return byteRes;
            #endregion
		}
		#endregion
	}
}
