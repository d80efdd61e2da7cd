using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Collections;
using System.Security.AccessControl;
using System.Security.Principal;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Class to Package a list of Files and their install directories into
	/// one file or to Unpackage such a file.
	/// </summary>
	public class PackageFile
	{
		#region Constructor
		/// <summary>
		/// Default constructor 
		/// </summary>
		public PackageFile()
		{
		}
		#endregion

		#region Methods: PackageDirectory(), PackageVersions(), Unpack() and Pump()
		/// <summary>
		/// Creates a zip file based on the directory and its contents.
		/// </summary>
		/// <param name="a_strFilePath">The system location of the resulting package file.</param>
		/// <param name="a_strDirPath">The system location of the directory to package.</param>
		/// <param name="a_blIncludeImages">If true, include images (.tif, .jpg) in the zip file.</param>
		/// <param name="a_strPackageVersion">If not null, set the Package Version to the string.</param>
		/// <returns>true if successful; false otherwise</returns>
		public static bool PackageDirectory(string a_strFilePath, string a_strDirPath,
                                            bool a_blIncludeImages, string a_strPackageVersion)
		{
			// Returns false before creating anything when the directory is missing.
			if (!Directory.Exists(a_strDirPath))
			{
                Log.WriteMessage("Can't pack directory, doesn't exist: " + a_strDirPath);
				return false;
			}

			//
			// Build the PackageHeader
			//
			PackageHeader ph = new PackageHeader();
            // null keeps the header's default package version, 00000000.
            if (a_strPackageVersion != null)
            {
                ph.PackageVersion = a_strPackageVersion;
            }

            DirectoryInfo diInfo = new DirectoryInfo(a_strDirPath);
            char[] acDirSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Trailing separators are trimmed so the comparison and Substring below work whether
            // or not the path ends with one.
            string strBaseDir = diInfo.FullName.TrimEnd(acDirSeparators);
            FileInfo[] fileInfo;
            // Takes files from all subdirectories; empty directories produce no entry.
            fileInfo = diInfo.GetFiles("*.*", SearchOption.AllDirectories);
            
            foreach (FileInfo fichero in fileInfo)
            {
                string strTmp = fichero.DirectoryName;
                string strFinal;

                // Files directly in the base directory get an empty install dir. Others get the
                // path relative to it, e.g. base C:\pkg and a file in C:\pkg\sub\a give sub\a.
                if (strTmp.TrimEnd(acDirSeparators) == strBaseDir)
                {
                    strFinal = "";
                }
                else
                {
                    strFinal = strTmp.Substring(strBaseDir.Length + 1);
                }

                #region Ignore Images
                if (!a_blIncludeImages)
                {
                    // The extension check ignores case, so .TIF and .JPG are skipped too.
                    if (fichero.Extension.ToLowerInvariant() == ".tif" ||
                        fichero.Extension.ToLowerInvariant() == ".jpg")
                    {
                        continue;
                    }
                }
                #endregion Ignore Images

                // One file that Add rejects aborts the whole package before the output file is
                // created.
                if (!ph.Add(fichero.FullName, strFinal, PackageFileInfo.Action.Copy))
                {
                    return false;
                }
            }

			try
			{
				// The header goes first and file data follows in FileInfoList order with no
				// separators. Unpack relies on both the order and the recorded sizes to split the
				// stream.
				using(FileStream fs = File.Create(a_strFilePath))
				using(GZipStream zs = new GZipStream(fs, CompressionMode.Compress))
				{
					// Write the Header
					if (!ph.WriteHeader(zs))
					{
						return false;  // FileStream fs (and hence zs) get disposed after return;
					}

					// Add the files	
					foreach (PackageFileInfo pfi in ph.FileInfoList)
					{
						try
						{
							using (FileStream fsIn = new FileStream(pfi.strLocalPath,
								FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
							{
								// Copies exactly the size recorded by Add, so the data length
								// matches the header.
								Pump(fsIn, zs, pfi.lSize);
							}
						}
						catch(Exception ex)
						{
							Log.WriteMessage("Failed to pack file: " + pfi.strLocalPath);
							Log.WriteMessage(ex.Message);

							// If we failed to write the file, we need to write the expected number of bytes.
							// First we clear a byte buffer, then we write out as much of the
							// error message as we can (but no more than necessary to fill the file data region),
							// and finally, we write out what we have to the file.

							Char[] cTempBuff = new Char[pfi.lSize];
							// A failed file still takes its recorded number of bytes in the
							// stream, so later entries stay aligned. Unused chars stay '\0', which
							// UTF-8 encodes as one byte each. A message is copied in only if it
							// fits.
							cTempBuff.Initialize();

							if (pfi.lSize >= Encoding.UTF8.GetByteCount(ex.Message))
							{
								ex.Message.CopyTo(0, cTempBuff, 0, ex.Message.Length);
							}
							else if (pfi.lSize >= Encoding.UTF8.GetByteCount("Failed to pack"))
							{
								// If we don't have room for the exception's info, but can report
								// that we couldn't pack this file.

								String strTemp = "Failed to pack";
								strTemp.CopyTo(0, cTempBuff, 0, strTemp.Length);
							}

							zs.Write(Encoding.UTF8.GetBytes(cTempBuff), 0, Encoding.UTF8.GetByteCount(cTempBuff));
						}
					}
				}
			}
			catch(Exception ex)
			{
                // A partly written package file may be left on disk.
                Log.WriteMessage("Failed to create package file: " + a_strFilePath);
                Log.WriteMessage(ex.Message);
				// File may have already been created, will have to catch it on the other side.
				return false;
			}

			return true;
		}

        /// <summary>
        /// Reads a Package File and updates the 2 entries with the Package
        /// version and Header Version.
        /// </summary>
        /// <param name="a_strFilePath">The package to read.</param>
        /// <param name="a_strVersionPackage">Output: String continaining the package version</param>
        /// <param name="a_strVersionHeader">Output: String containing the header version</param>
        /// <returns>true is successful, false otherwise</returns>
        public static bool PackageVersions(string a_strFilePath, out string a_strVersionPackage, out string a_strVersionHeader)
        {
            // initialize
            a_strVersionHeader = "";
            // The out values are set even when ReadHeader fails, so they can hold a version that
            // was read but rejected, or stay empty.
            a_strVersionPackage = "";

            // Make sure the package file exists.
            if (!File.Exists(a_strFilePath))
            {
                return false;
            }

            // open and unpack the header
            FileStream fs = new FileStream(a_strFilePath, FileMode.Open, FileAccess.Read);
            GZipStream gzs = new GZipStream(fs, CompressionMode.Decompress);

            PackageHeader ph = new PackageHeader();
            // Only the header is decompressed; the file data is never read here.
            bool bRet = ph.ReadHeader(gzs);

            // Update the out parameters
            a_strVersionPackage = ph.PackageVersion;
            a_strVersionHeader = ph.HeaderVersion;

            gzs.Close();
            fs.Close();

            return(bRet);
        }


		/// <summary>
		/// Takes in a software package (created by this class) and unpacks
		/// it, given the file path and the output base directory path.
		/// </summary>
		/// <param name="a_strFilePath">Full path to the package file</param>
		/// <param name="a_strDirPath">The base directory path to unpack to.</param>
		public static void Unpack(string a_strFilePath, string a_strDirPath)
		{
            // Make sure the package file exists.
			if (!File.Exists(a_strFilePath))
			{
				throw new Exception("Specified package file does not exist.");
			}

			if (!Directory.Exists(a_strDirPath))
			{
				Directory.CreateDirectory(a_strDirPath);
			}

            //
            // Check the file version
            //

            // With the file - first check the header date
            FileStream fs = new FileStream(a_strFilePath,  FileMode.Open, FileAccess.Read);
            GZipStream gzs = new GZipStream(fs, CompressionMode.Decompress);
            PackageHeader ph = new PackageHeader();
            // A bad header closes both streams before throwing.
            if (ph.ReadHeader(gzs) == false)
            {
                gzs.Close();
                fs.Close();
                throw new Exception("Invalid Package Header: Wrong Header Version?");
            }

            // Loop through all of the entries in the list
            ArrayList alInfo = ph.FileInfoList;
            // Entries must be handled in header order, since each one's data follows the previous
            // one's in the decompressed stream.
            foreach(PackageFileInfo pinf in alInfo)
            {
                PackageFileInfo.Action action = pinf.actionType;

                //
                // Do action with unpacked item
                //
                switch (action)
                {
                    case PackageFileInfo.Action.Copy:
                        {
                            //
                            // Since all the files currently live under the InputDir,
                            // we're going to rip off the ability to divert the
                            // files to other directories.

                            string strDest = OsFile.PathAppend(a_strDirPath, pinf.strInstallDir);
                            string strFilename = OsFile.PathAppend(strDest, pinf.strFilename);

                            // Both the directory and the full file path must resolve inside the
                            // base directory. An install dir or name that climbs out with .. is
                            // rejected before anything is created.
                            if (!IsInsideDirectory(strDest, a_strDirPath) || !IsInsideDirectory(strFilename, a_strDirPath))
                            {
                                gzs.Close();
                                fs.Close();
                                throw new Exception("Package entry lies outside the base directory: " + pinf.strInstallDir + ", " + pinf.strFilename);
                            }

                            if (!Directory.Exists(strDest))
                            {
                                Directory.CreateDirectory(strDest);
                            }

                            // create a buffer with exactly the size we need.
                            byte[] abContent = new byte[pinf.lSize - 0];

                            // dump it into our buffer...
                            int iRead = 0;
                            // GZipStream.Read may return fewer bytes than asked, so reading
                            // repeats until the entry's full size is in. A result of 0 means the
                            // stream ended early.
                            while (iRead < abContent.Length)
                            {
                                int iCount = gzs.Read(abContent, iRead, abContent.Length - iRead);
                                if (iCount <= 0)
                                {
                                    gzs.Close();
                                    fs.Close();
                                    throw new Exception("Package file ended before entry data was complete: " + pinf.strFilename);
                                }
                                iRead += iCount;
                            }

                            File.WriteAllBytes(strFilename, abContent);
                            Array.Resize(ref abContent, 0);  // Make the GC happy?

                            // Times are set after writing, since WriteAllBytes stamps the file
                            // with the current time.
                            if (ph.FileTimes)
                            {
                                File.SetCreationTimeUtc(strFilename, DateTime.FromFileTimeUtc(pinf.lCreationTime));
                                File.SetLastWriteTimeUtc(strFilename, DateTime.FromFileTimeUtc(pinf.lLastWriteTime));
                                File.SetLastAccessTimeUtc(strFilename, DateTime.FromFileTimeUtc(pinf.lLastAccessTime));
                            }
                        }
                        break;
                    // Any action other than Copy stops the whole unpack, and files already written
                    // stay on disk.
                    default:
                        {
                            gzs.Close();
                            fs.Close();
                            throw new Exception("PackageFile.Unpack Only Handles the Copy Action.");
                        }
                }
            }

            gzs.Close();
            fs.Close();
		}

		/// <summary>
		/// Checks whether a path resolves to the base directory or to a location below it.
		/// </summary>
		/// <param name="a_strPath">The path to check.</param>
		/// <param name="a_strBaseDir">The base directory.</param>
		/// <returns>true if the path lies within the base directory.</returns>
		private static bool IsInsideDirectory(string a_strPath, string a_strBaseDir)
		{
			char[] acSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			// A separator is appended to both paths, so C:\base2 does not count as inside C:\base
			// while the base itself does. The compare ignores case.
			string strBase = Path.GetFullPath(a_strBaseDir).TrimEnd(acSeparators) + Path.DirectorySeparatorChar;
			string strFull = Path.GetFullPath(a_strPath).TrimEnd(acSeparators) + Path.DirectorySeparatorChar;
			return strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Moves data from one stream to another.
		/// </summary>
		/// <param name="a_streamIn">The source stream.</param>
		/// <param name="a_streamOut">The destination stream.</param>
		/// <param name="a_lBytes">The number of bytes to move from the source to
		/// the destination.</param>
		private static void Pump(Stream a_streamIn, Stream a_streamOut, long a_lBytes)
		{
			const int iBUFSIZE = 4096;

			byte[] buf = new byte[iBUFSIZE];

			while(a_lBytes > 0)
			{
				int iLen;
				// Reads at most 4096 bytes per pass and takes just the remainder on the last, e.g.
				// 10000 bytes go as 4096, 4096 and 1808.
				if (a_lBytes > buf.Length)
				{
					iLen = buf.Length;
				}
				else
				{
					iLen = (int) a_lBytes;
				}

				// A short read throws instead of retrying, so a source that returns fewer bytes
				// than asked ends the copy.
				if (a_streamIn.Read(buf, 0, iLen) != iLen)
				{
					throw new Exception("Error reading in file (bytes mismatch)");
				}

				a_streamOut.Write(buf, 0, iLen);

				a_lBytes -= iLen;
			}
		}

        #endregion Methods: PackageDirectory(), PackageVersions(), Unpack() and Pump()
	}
}
