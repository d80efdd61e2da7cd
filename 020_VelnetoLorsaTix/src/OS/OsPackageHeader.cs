using System;
using System.Collections;
using System.IO;
using System.Diagnostics;

namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Class to handle a Package Header.
	/// </summary>
	public class PackageHeader
	{
		#region Constants
        /// <summary>
        /// The string const for anapreinst.exe
        /// </summary>
        public const string strPREINSTALL = "anapreinst.exe";

        /// <summary>
        /// The string const for anapostinst.exe
        /// </summary>
        
        public const string strPOSTINSTALL = "anapostinst.exe";
        /// <summary>
        /// This is the original version of the header - has no support for file date/ttimes
        /// </summary>
		private const string strHEADERVERSION1 = "01000000";

        /// <summary>
        /// This is the upgraded Header Version which has support for updating
        /// file Creation, Write and AccessTime
        /// </summary>
        private const string strHEADERVERSION2 = "02000000";

		#endregion

		#region Private Data Members
		/// <summary>
		/// A 32 bit string
		/// </summary>
		private string   m_strHeaderVersion;

		/// <summary>
		/// A 32 bit string
		/// </summary>
		private string   m_strPackageVersion;

		/// <summary>
		/// This is the total number of files associated with this Package
		/// </summary>
		private int      m_iNumFiles;

        /// <summary>
        /// This flag specifies if the source files times should be kept (and stored in
        /// the header) or not.
        /// </summary>
        private bool m_blFileTimes;

		/// <summary>
		/// This is the array of PackageFileInfo structs that contain how
		/// the individual elements of the package are organized and perform.
		/// </summary>
		private ArrayList m_alFileInfo;

		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PackageHeader()
		{
			// Header version 2 is the default, so WriteHeader stores the three file times for
			// every entry. m_iNumFiles has to track the list count, and both start at zero.
			m_iNumFiles = 0;
            

            // by default we save the file dates into the header)
            m_strHeaderVersion = strHEADERVERSION2;

			m_strPackageVersion = "00000000";

            // FileTimes only reports what ReadHeader found. WriteHeader decides by HeaderVersion
            // instead, so this false does not stop times from being written.
            m_blFileTimes = false;
			
            m_alFileInfo = new ArrayList();  // No reserved space!!!
		}
		#endregion

		#region Methods: PackageHeader(), Add() and WriteHeader()
        /// <summary>
		/// Reads the header from the stream.
		/// </summary>
		/// <param name="a_stream">The stream to read the data from.</param>
		/// <returns>true is successful; false otherwise (could not write)</returns>
		public bool ReadHeader(Stream a_stream)
		{
			// Fields are read in exactly the order WriteHeader writes them: package version,
			// header version, count, then for each entry its size, action, version, name and
			// install dir, plus three times for version 2. Any exception returns false and leaves
			// the entries already read in FileInfoList.
			try
			{
				// A fresh list replaces any entries added before reading.
				m_alFileInfo = new ArrayList();
				// The reader is not disposed, so the stream stays open and positioned right after
				// the header, where the file data starts.
				BinaryReader br = new BinaryReader(a_stream);

                //
                // Package Version
                //
				m_strPackageVersion = br.ReadString();

                //
                // Header Version
                //
                m_strHeaderVersion = br.ReadString();

                // Check valid Header Version
                if (m_strHeaderVersion == strHEADERVERSION1)
                {
                    m_blFileTimes = false;
                }
                else if (m_strHeaderVersion == strHEADERVERSION2)
                {
                    m_blFileTimes = true;
                }
                else
                {
                    // Any other version stops before the count is read. PackageVersion and
                    // HeaderVersion still hold the values just read.
                    return false; // Error!
                }

                // Total Number of Files in the Package
				m_iNumFiles = br.ReadInt32();
				
				// Now transfer each PackageFileInfo Struct
				for (int i=0; i < m_iNumFiles; ++i)
				{
					// The count comes straight from the stream; zero or a negative value leaves
					// the list empty.
					PackageFileInfo pfi = new PackageFileInfo();

					pfi.lSize		     = br.ReadInt64();
					pfi.actionType	     = (PackageFileInfo.Action) br.ReadInt32();
					pfi.strVersion	     = br.ReadString();
					pfi.strFilename	     = br.ReadString();
					pfi.strInstallDir    = br.ReadString();
					// The local path is not stored in the package; callers fill it in after
					// reading.
					pfi.strLocalPath     = "";

                    // Do the times immediately after
                    if (m_blFileTimes)
                    {
					    // These are FILETIME values (100 ns ticks since 1601 UTC), as produced by
					    // ToFileTimeUtc in Add.
					    pfi.lCreationTime   = br.ReadInt64();
                        pfi.lLastWriteTime  = br.ReadInt64();
                        pfi.lLastAccessTime = br.ReadInt64();
                    }

					m_alFileInfo.Add(pfi);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Writes the header out to a stream. It places it at the current
        /// position in the stream.
		/// </summary>
		/// <param name="a_stream">The stream to write the data to.</param>
		/// <returns>true is successful; false otherwise (could not write)</returns>
		public bool WriteHeader(Stream a_stream)
		{
			try
			{
				// The writer is not disposed, so the stream stays open for the file data written
				// after the header.
				BinaryWriter br = new BinaryWriter(a_stream);

                //
                // Package Version
                //
				br.Write(m_strPackageVersion);

                //
                // Header Version
                //
                br.Write(m_strHeaderVersion);

                // Total Number of Files in the Package
				br.Write(m_iNumFiles);
				
				// Now transfer each PackageFileInfo Struct
				foreach(PackageFileInfo pfi in m_alFileInfo)
				{
					// The count written above is trusted by ReadHeader, so it has to equal the
					// number of entries written in this loop.
					br.Write(pfi.lSize);
					br.Write((Int32) pfi.actionType);
					br.Write(pfi.strVersion);
					br.Write(pfi.strFilename);
					br.Write(pfi.strInstallDir);
					// Times are written for every header version except version 1, including
					// entries whose times were never set, which go out as 0.
					if (m_strHeaderVersion != strHEADERVERSION1)
					{
						br.Write(pfi.lCreationTime);
						br.Write(pfi.lLastWriteTime);
						br.Write(pfi.lLastAccessTime);
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Adds the contents of a file (specifying the path) to the Header's array.
		/// </summary>
		/// <param name="a_strPath">The path to add to the array. Will store the filename,
		/// not the entire path in the array entry.</param>
		/// <param name="a_strInstallPath">Where the file will be installed. The default install
		/// position is the "preview" directory.</param>
		/// <param name="a_actionType">The action to be taken by the Unpack funciton on the file.</param>
		/// <returns>true if successful; false otherwise.</returns>
		public bool Add(string a_strPath, string a_strInstallPath, PackageFileInfo.Action a_actionType)
		{
			PackageFileInfo pfi = new PackageFileInfo();

			// Only Copy and Run entries refer to a real file, and size, version and name come from
			// it. Any other action gets an empty name, size 0 and version 00000000.
			if ((a_actionType == PackageFileInfo.Action.Copy) || (a_actionType == PackageFileInfo.Action.Run))
			{
				pfi.strLocalPath = a_strPath;

				try
				{
					// A missing or unreadable file makes Add return false without adding anything.
					pfi.lSize = (new FileInfo(a_strPath)).Length;
				}
				catch
				{
					return false;
				}

				try
				{
					FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(a_strPath);
					pfi.strVersion = String.Format("{0:00}{1:00}{2:00}{3:00}",
						fvi.FileMajorPart,
						fvi.FileMinorPart,
						fvi.FileBuildPart,
						fvi.FilePrivatePart);
				}
				catch
				{
					// Doesn't have to have a version
					pfi.strVersion = "00000000";
				}

				// Only the file name is stored; the directory comes from the install path.
				pfi.strFilename = Path.GetFileName(a_strPath);
			}
			else 
			{
				pfi.strLocalPath = "";
				pfi.strFilename = "";
				pfi.lSize = 0;
				pfi.strVersion = "00000000";
			}
            
            // Record the Action type chosen
			pfi.actionType = a_actionType;

			// Stored as given; Unpack appends it to its base directory.
			pfi.strInstallDir = a_strInstallPath;

            // Record the Dates of Creation, Last  Write and Last Access times.
            // then Marshall them into Int64's (and write them as raw data)
            if (pfi.strLocalPath.Length > 0)
            {
                // Entries without a local path keep times of 0. These File calls can throw, and
                // Add does not catch them.
                pfi.lCreationTime = File.GetCreationTimeUtc(pfi.strLocalPath).ToFileTimeUtc();
                pfi.lLastWriteTime = File.GetLastWriteTimeUtc(pfi.strLocalPath).ToFileTimeUtc();
                pfi.lLastAccessTime = File.GetLastAccessTimeUtc(pfi.strLocalPath).ToFileTimeUtc();
            }

			// Add it to the FileInfo data
			m_alFileInfo.Add(pfi);
			// Keeps the count in step with the list, because WriteHeader writes this count rather
			// than the list size.
			m_iNumFiles++;

			return true;
		}

		#endregion

		#region Class Properties
		/// <summary>
		/// Obtain or set the package version. This does not Validate the
		/// incoming string yet.
		/// </summary>
		public string PackageVersion
		{
			get
			{
				return m_strPackageVersion;
			}
			set
			{
				m_strPackageVersion = value;
			}
		}

		/// <summary>
		/// Obtain or set the header version. This factor should only change
		/// if the header scheme is updated.
		/// </summary>
		public string HeaderVersion
		{
			get
			{
				return m_strHeaderVersion;
			}
			set
			{
				// ReadHeader accepts only 01000000 and 02000000, so any other value makes a
				// written package unreadable here. 01000000 also leaves out the file times.
				m_strHeaderVersion = value;
			}
		}

		/// <summary>
		/// Obtain the number of files in this header - which has to match
		/// the FileInfoList.Count as reported.
		/// </summary>
		public int NumFiles
		{
			get
			{
				return m_iNumFiles;
			}
		}

		/// <summary>
		/// Obtain the arraylist of FileInfo structures.
		/// </summary>
		public ArrayList FileInfoList
		{
			get
			{
				// Returns the live list. Adding to it directly does not update NumFiles.
				return m_alFileInfo;
			}
		}


        /// <summary>
        /// Obtain the state of the date/time flag
        /// </summary>
        public bool FileTimes
        {
            get
            {
                return m_blFileTimes;
            }
        }
		#endregion

    }

	#region Structure Definition: FileInfo
	/// <summary>
	/// Used for packaging (zip) files together for product/uri's
	/// </summary>
	public struct PackageFileInfo
	{
		/// <summary>
		/// An enumeration of the options available after unpacking this file.
		/// </summary>
		public enum Action
		{
			/// <summary>
			/// No action; this being a folder spec or for future behaviors
			/// </summary>
			None = 0x0,

			/// <summary>
			/// Copy to the destination and overwrite
			/// </summary>
			Copy = 0x1,
			
			/// <summary>
			/// Run the specified executable on the file
			/// </summary>
			Run  = 0x2
		}

		/// <summary>
		/// The size of the file in bytes.
		/// </summary>
		public long	lSize;

        /// <summary>
        /// What to do with this file after unpacking it.
        /// </summary>
		public Action actionType;

		/// <summary>
		/// The Version of this file expressed in 4 octet pairs.
		/// These represent: ApplicationVM.Application.Build.Private  
		/// </summary>
		public string strVersion;

        /// <summary>
        /// The File's Name
        /// </summary>
		public string strFilename;

        /// <summary>
        /// The install directory for this file.
        /// </summary>
		public string strInstallDir; 

		/// <summary>
		/// When reading the package back in, the current local path can be stored
		/// here, since it's not saved in the package.
		/// </summary>
		public string strLocalPath; 

        /// <summary>
        /// Time of Creation - as stored on the OS
        /// </summary>
        public long lCreationTime;

        /// <summary>
        /// Time of Last Write - as stored on the OS
        /// </summary>
        public long lLastWriteTime;

        /// <summary>
        /// Time of Last Access - as stored on the OS
        /// </summary>
        public long lLastAccessTime;
	}
	#endregion
}
