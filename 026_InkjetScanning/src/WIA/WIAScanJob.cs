/*
 * Runs scans and previews through a WIA scan manager and turns the files it leaves in the transfer
 * directory into finished images. Scan or Preview marks the job busy and starts the manager. When
 * the manager raises its completion event, SaveFile walks the .tif files: it resets their
 * resolution, optionally applies perfect-page processing or segmentation, crops them by the frame
 * list and appends image information. Then the busy flag is cleared and ScanEvent is raised.
 * Frames are shared state: a preview can fill them by segmentation, and a following document scan
 * uses their bounding box as its scan region and shifts the frames to match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning.Hippo;
using Inkjet.Scanning.Norderix;

namespace Inkjet.Scanning.WIA
{
	/// <summary>
	/// Besides scanning, it acts as a Windows Forms message filter; disposal only frees the two
	/// native libraries through Close.
	/// </summary>
	public class WIAScanJob : IScanJob, IMessageFilter, IDisposable
	{
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string path);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr lib, string funcName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);

		#region Members

		private const int m_MaxFramesCount = 11;

		private bool m_ShowUserInterface;

		private event EventHandler<ScanEventArgs> m_ScanEvent;

		private string m_TransferPath = string.Empty;

		/// <summary>
		/// Frame positions use the same units as ScanRegion. Nothing in this class clears the list;
		/// the Frames setter replaces it, and segmentation and GetImageInformation append to it.
		/// </summary>
		private List<Frame> m_Frames = new List<Frame>();

		private List<string> m_Images = new List<string>();

		private IntPtr m_BaseWindowHandle;
		private string m_ScanSourceName;

		/// <summary>
		/// Set in DoScan and cleared in the completion handler after SaveFile; while it is set,
		/// Scan and Preview throw.
		/// </summary>
		private bool m_Scanning;

		/// <summary>
		/// Multiplier between frame units and Hippo region units: frame Left 1.5 becomes region
		/// OffsetX 1800, and the reverse conversion divides.
		/// </summary>
		private const double m_Frame2HippoRegionLengthRatio = 1200.0;

		/// <summary>
		/// Reset by DoScan; the first message PreFilterMessage sees after that sets it.
		/// </summary>
		private bool m_IsScanCompleted = false;

		private bool m_Finalizing;

        private WIAScanManager m_ScanManager;

		private const int defaultPreviewResolution = 150;

        private const int SupportedHighestResolution = 2400;

		/// <summary>
		/// Records whether the running scan is a preview; SaveFile and SetFrames read it after
		/// completion.
		/// </summary>
		private bool m_IsPreveiw = false;

		/// <summary>
		/// Static, so every WIAScanJob shares it. A preview's segmentation stores a bounding box
		/// here, and the next non-preview DoScan passes it to the manager unless it computes a new
		/// one.
		/// </summary>
		private static ScanRegion ScanRegion;

        private IntPtr m_HippoPtr = IntPtr.Zero;

        private IntPtr m_HippoWrapperPtr = IntPtr.Zero;

		#endregion

		#region Constructors

		public WIAScanJob()
		{
            // Both native libraries are loaded by full path from the assembly's own directory;
            // their module handles are kept so Close can free them.
            String curPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String hippoSDKPath = Path.Combine(curPath, "hippo_sdk.dll");
            String hippoWrapperPath = Path.Combine(curPath, "HippoDLLWrapper.dll");
            LoggerManager.Default.WriteLog("Load Hippo dll-->>" + hippoSDKPath, LogLevel.Info, LogCategory.System, this);

            m_HippoPtr = LoadLibrary(hippoSDKPath);
            LoggerManager.Default.WriteLog("Load Hippo wrapper dll-->>" + hippoWrapperPath, LogLevel.Info, LogCategory.System, this);

            m_HippoWrapperPtr = LoadLibrary(hippoWrapperPath);

            LoggerManager.Default.WriteLog("before import com!", LogLevel.Info, LogCategory.System, this);
            this.m_ScanManager = new WIAScanManager();
            if (this.m_ScanManager == null)
            {
                LoggerManager.Default.WriteLog("import failed!", LogLevel.Info, LogCategory.System, this);
            }
            LoggerManager.Default.WriteLog("after import com!", LogLevel.Info, LogCategory.System, this);
            // All post-scan work hangs off this subscription; without it SaveFile would never run
            // and m_Scanning would stay set.
            this.m_ScanManager.WIAScanCompleted += new EventHandler<ScanEventArgs>(m_ScanManager_WIAScanCompleted);
		}

		#endregion

        bool isClosed = false;

		#region IScanJob Implements
		public string Name
		{
			get
			{
				return "";
			}
		}

		public ScannerInfo ScannerInfo
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public ScanJobSettings ScanSettings
		{
			get
			{
				return m_ScanManager.ScanSettings;
			}
			set
			{
                m_ScanManager.ScanSettings = value;
			}
		}

		public bool ShowUserInterface
		{
			get
			{
				return m_ShowUserInterface;
			}
			set
			{
				m_ShowUserInterface = value;
			}
		}

		public string TransferPath
		{
			get
			{
				return m_TransferPath;
			}
			set
			{
				m_TransferPath = value;
			}
		}

		public List<string> Images
		{
			get
			{
				return m_Images;
			}
		}

		public List<Frame> Frames
		{
			get
			{
				return m_Frames;
			}
			set
			{
				m_Frames = value;
			}
		}

		public int MaxFrames
		{
			get
			{
				return m_MaxFramesCount;
			}
		}

		public event EventHandler<ScanEventArgs> ScanEvent
		{
			add
			{
				m_ScanEvent += value;
			}
			remove
			{
				m_ScanEvent -= value;
			}
		}

		public bool Initialize(IntPtr windowHandle, string scanSourceName)
		{
			m_BaseWindowHandle = windowHandle;
            // The owner window handle goes to the manager; the source name is only stored.
            m_ScanManager.SetWIAWindowHandle(windowHandle);
			m_ScanSourceName = scanSourceName;

			return true;
		}

		public void Scan()
		{
			if (m_Scanning)
			{
				throw new InvalidOperationException("Scanning is currently in progress.");
			}

			DoScan(false);
		}

		public void Preview()
		{
			if (m_Scanning)
			{
				throw new InvalidOperationException("Scanning is currently in progress.");
			}

			DoScan(true);
		}

		public void Cancel()
		{
		}

		public void Close()
		{
            try
            {
                // The handles are zeroed only when both FreeLibrary calls return true; isClosed is
                // set in either case unless an exception is thrown.
                if (FreeLibrary(m_HippoPtr) && FreeLibrary(m_HippoWrapperPtr))
                {
                    m_HippoPtr = IntPtr.Zero;
                    m_HippoWrapperPtr = IntPtr.Zero;
                }
                isClosed = true;
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogLevel.Info, this);
                isClosed = false;
            }
		}

		#endregion

		#region IMessageFilter

		/// <summary>
		/// Swallows the first message after a scan starts (returning true marks it handled) and
		/// lets every later one through until DoScan resets the flag.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (!m_IsScanCompleted)
			{
				m_IsScanCompleted = true;
				return true;
			}

			return false;
		}

		#endregion

		#region IDisposable Implements

		public void Dispose()
		{
			// After a Close that threw, isClosed stays false, so Dispose calls Close again.
			if (!isClosed)
			{
				this.Close();
			}
		}

		#endregion

		#region Private Methods

		private void DoScan(bool preview)
		{
			if (m_Scanning)
			{
				throw new InvalidOperationException("Scanning is currently in progress.");
			}

			// The transfer path is checked before any state changes, so failing here leaves the
			// job idle.
			if (string.IsNullOrEmpty(m_TransferPath))
			{
				throw new ArgumentException("The transfer path can not be null or empty.");
			}

			m_Scanning = true;
			m_IsScanCompleted = false;
			// A new list, so a list a caller took from Images earlier keeps the previous scan's
			// results.
			m_Images = new List<string>();
			m_IsPreveiw = preview;

			if (preview)
			{
				// A preview clears the shared region so it scans the full area. It also writes 150
				// into ScanSettings itself, so later scans keep that resolution unless the caller
				// sets another.
				ScanRegion = null;
                ScanSettings.Resolution = defaultPreviewResolution;
			}
			else
			{
                // Document mode with frames computes a new bounding box; otherwise a region left
                // by a preview is reused.
                if ((this.ScanSettings.ScanMode == ScanMode.Document) && m_Frames.Count > 0)
				{
					ScanRegion = GetScanRegion(m_Frames);
				}

				if (ScanRegion != null)
				{
					foreach (Frame frame in m_Frames)
					{
						// Frames are shifted to be relative to the region's corner: a frame at
						// Left 3 with region Left 2 ends up at Left 1.
						frame.Left -= ScanRegion.Left;
						frame.Top -= ScanRegion.Top;
					}

					m_ScanManager.ScanRegion = ScanRegion;
				}
			}

			
			// Post-processing happens in the completion handler, not after this call.
			m_ScanManager.Scan(m_TransferPath, preview);
			
			if (!preview)
			{
				// Only a non-preview scan clears the region here; after a preview it stays for
				// SetFrames and the next scan.
				ScanRegion = null;
			}
		}

		/// <summary>
		/// Processes each .tif in the transfer directory in the order GetFiles returns them,
		/// counting processed pages in index. A failure is logged for that file and the loop moves
		/// on. A failing file, or one whose image information cannot be read, does not advance
		/// index.
		/// </summary>
		private void SaveFile()
		{
			int index = 0;
			DirectoryInfo directory = new DirectoryInfo(m_TransferPath);
			FileInfo[] files = directory.GetFiles();

			bool bPerfectPage = false;

			foreach (FileInfo file in files)
			{
				try
				{
					if (file.Extension.ToLower().Trim() == ".tif")
					{
						// A preview keeps only its first page.
						if (m_IsPreveiw && index > 0)
						{
							break;
						}

						if (index > 0)
						{
                            // In document mode from a source other than the platen, pages after
                            // the first are kept whole instead of being cropped by frames.
                            bPerfectPage = (this.ScanSettings.ScanMode == ScanMode.Document && (this.ScanSettings.PaperSource != ScanSource.Platen));
						}

						// ChangeTiffDpi returns a new file path or null. On success the original
						// file is deleted; on failure the original is used as it is.
						string path = ImageHelper.ChangeTiffDpi(file.FullName, this.ScanSettings.Resolution);

						if (path == null)
						{
                            LoggerManager.Default.WriteLog("Change dpi failed", LogLevel.Info, LogCategory.Application, this);
                            path = file.FullName;
                        }
                        else
                        {
                            file.Delete();
                        }

                        // The perfect-page output replaces the page, and its input file is
                        // deleted.
                        if (ScanSettings.ScanType == ScanType.Color && ScanSettings.ScanMode == ScanMode.Document && ScanSettings.PerfectPage)
                        {
                            LoggerManager.Default.WriteLog("Perfect page applied.", LogLevel.Info, LogCategory.System, this);
                            String perfectPath = ApplyPerfectPage(path);
                            File.Delete(path);
                            path = perfectPath;
                        }

                        // Segmentation runs only while the list is empty, so only the first
                        // qualifying page fills the frames.
                        if (ScanSettings.DetectMultiplePictures && m_Frames.Count == 0)//item multiple picture
                        {
                            SetFrames(path);
                        }

                        LoggerManager.Default.WriteLog("Frame Count -->>" + m_Frames.Count, LogLevel.Info, LogCategory.System, this);
                        // Crops when not previewing and frames exist, except for later pages under
                        // the whole-page rule above; the uncropped page is deleted after cropping.
                        if (!m_IsPreveiw && m_Frames.Count > 0 && (!bPerfectPage || index == 0))
                        {
                            //crop pictures according to frames
                            SaveFrames2Files(path);//save frame picture
                            File.Delete(path);//delete intermediate picture
                        }
                        else
                        {
                            //append norderix information.
                            ImageInformation info = this.GetImageInformation(path);
                            if (info == null)
                            {
                                continue;
                            }
                            // Otherwise the page is moved to a new temporary name in the transfer
                            // directory, image information is appended, and the name is added to
                            // Images.
                            ScanTemporaryFileManager temporaryFileManager = new ScanTemporaryFileManager(m_TransferPath);
                            String name = temporaryFileManager.GetNewTemporaryFileName();
                            File.Move(path, name);

                            NorderixHelper.AppendImageInformation(name, info);

                            LoggerManager.Default.WriteLog("Scan Image :" + name, LogLevel.Info, LogCategory.System, this);
                            this.m_Images.Add(name);
                        }

						index++;
					}
				}
				catch (Exception ex)
				{
					LoggerManager.Default.WriteException(ex, LogLevel.Info, this);
				}
			}
		}

		private void m_ScanManager_WIAScanCompleted(object sender, ScanEventArgs e)
		{
            // Post-processing runs even when the event reports an error. The busy flag is cleared
            // before ScanEvent is raised, so handlers can start another scan.
            LoggerManager.Default.WriteLog("Scan event type:" + e.EventType, LogLevel.Info, LogCategory.Device, this);
            if (e.EventType == ScanEventType.Error)
			{
                LoggerManager.Default.WriteLog("Scan error type:" + e.ErrorType, LogLevel.Info, LogCategory.Device, this);
			}
			SaveFile();
			m_Scanning = false;
			FireScanEvent(e);
		}

		private void FireScanEvent(ScanEventArgs args)
		{
			if (m_ScanEvent != null)
			{
				m_ScanEvent(this, args);
			}
		}

		/// <summary>
		/// Builds image information from the TIFF header. It returns null for a name without the
		/// .tif extension, an unreadable header or an unsupported bit depth.
		/// </summary>
		private ImageInformation GetImageInformation(string path)
		{
            ImageInformation info = new ImageInformation();

            if (System.IO.Path.GetExtension(path) != ".tif")
            {
                LoggerManager.Default.WriteLog(string.Format("The file {0} is not a tif!", path), LogLevel.Info, LogCategory.Application, this);
                return null;
            }

            BitmapInfo structInfo = ImageHelper.ReadImageHeader(path);
            
            if (structInfo == null)
            {
                LoggerManager.Default.WriteLog(string.Format("The file {0} is not a real tif formatted file!", path), LogLevel.Info, LogCategory.Application, this);
                return null;
            }
            
            info.Width = structInfo.Width;
            info.Height = structInfo.Height;
            int bitPerPixel = structInfo.BitsPerPixel;
            // Row bytes are rounded up to a multiple of 4: width 101 at 24 bits gives 303 bytes,
            // padded to 304, while width 100 gives 300 unchanged.
            int stride = (int)Math.Ceiling(structInfo.Width * bitPerPixel / 8.0);
            for (; stride % 4 != 0; ++stride)
            { 
                ;
            }
            info.Stride = stride;

            info.XResolution = (float)Math.Round(structInfo.HorizontalResolution, 0);
            info.YResolution = (float)Math.Round(structInfo.VerticalResolution, 0);
            // Mono's GDI+ writes TIFFs without resolution tags; the page was scanned at the asked one.
            if (info.XResolution <= 0 || info.YResolution <= 0)
            {
                info.XResolution = info.YResolution = ScanSettings.Resolution;
            }
            // 1 and 8 bits are single-sample, 24 bits is three 8-bit samples, and 32 bits is four.
            switch (structInfo.BitsPerPixel)
            {
                case 1:
                    info.SamplesPerPixel = 1;
                    info.BitsPerSample = 1;
                    break;
                case 8:
                    info.SamplesPerPixel = 1;
                    info.BitsPerSample = 8;
                    break;
                case 24:
                    info.SamplesPerPixel = 3;
                    info.BitsPerSample = 8;
                    break;
                case 32:
                    info.SamplesPerPixel = 4;
                    info.BitsPerSample = 8;
                    break;
                default:
                    LoggerManager.Default.WriteLog("Unacceptable bmp format with invalid BitsPerPixel ->>" + structInfo.BitsPerPixel, LogLevel.Info, LogCategory.Application, this);
                    return null;
            }

            // Without multi-picture detection, each image that lacks a matching frame gets a
            // full-page frame sized in pixels over resolution. For example, 2550 pixels at 300 dpi
            // gives width 8.5, which keeps frames and images paired by count.
            if (ScanSettings.DetectMultiplePictures == false && this.m_Frames.Count == this.m_Images.Count)
            {
                Frame frame = new Frame(0, 0, info.Width / info.XResolution, info.Height / info.YResolution, 0);
                this.m_Frames.Add(frame);
            }

			return info;
		}

        /// <summary>
        /// Fills frames by segmenting the page. If segmentation throws or returns null, one
        /// full-page frame is built from the header instead; any other exception is logged and
        /// swallowed.
        /// </summary>
        private void SetFrames(String path)
        {
            try
            {
                List<HippoRegion> regions = null;
                
                try
                {
                    regions = HippoManager.Instance.SegmentWithFrames(path);
                }
                catch(Exception e)
                {
                    LoggerManager.Default.WriteException(e, LogLevel.Info, this);
                }

                if (regions == null)
                {
                    LoggerManager.Default.WriteLog("Hippo failed to segment picture !", LogLevel.Info, LogCategory.Application, this);
                    BitmapInfo structInfo = ImageHelper.ReadImageHeader(path);
                    if (structInfo == null)
                    {
                        LoggerManager.Default.WriteLog("Failed to read head info from :" + path, LogLevel.Info, LogCategory.Application, this);
                    }
                    else
                    {
                        Frame frame = new Frame(0, 0, structInfo.Width / structInfo.HorizontalResolution, structInfo.Height / structInfo.VerticalResolution, 0);
                        m_Frames.Add(frame);
                    }
                }
                else
                {
                    // A lone image region becomes one frame, and every non-image region also
                    // becomes a frame. Offsets and sizes are divided by the ratio and the angle by
                    // 10000, so OffsetX 3600 gives Left 3.
                    if (regions.Count == 1 && regions[0].IsImageRegion == true)
                    {
                        Frame frame = new Frame(regions[0].OffsetX / m_Frame2HippoRegionLengthRatio, 
                            regions[0].OffsetY / m_Frame2HippoRegionLengthRatio,
                            regions[0].Width / m_Frame2HippoRegionLengthRatio,
                            regions[0].Height / m_Frame2HippoRegionLengthRatio,
                            regions[0].Angle / 10000.0);

                        m_Frames.Add(frame);
                    }

                    foreach (HippoRegion region in regions)
                    {
                        if (region.IsImageRegion == false)
                        {
                            Frame frame = new Frame(region.OffsetX / m_Frame2HippoRegionLengthRatio
                                , region.OffsetY / m_Frame2HippoRegionLengthRatio, region.Width / m_Frame2HippoRegionLengthRatio
                                , region.Height / m_Frame2HippoRegionLengthRatio, region.Angle / 10000.0);
                            m_Frames.Add(frame);
                        }
                    }

                    // In a preview, the bounding box of the frames is stored in the shared region
                    // for the next scan.
                    if (this.m_IsPreveiw)
                    {
                        ScanRegion = GetScanRegion(m_Frames);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogLevel.Info, this);
            }
        }

        private String ApplyPerfectPage(String imagePath)
        {
            return HippoManager.Instance.ApplyPerfectPage(imagePath, this.ScanSettings.Resolution);
        }

        /// <summary>
        /// Crops one page into one image per frame. It works on a copy with a random name in the
        /// process's current directory, and uses the source itself if the copy fails. If
        /// segmentation fails, the whole source counts as the only output. Any exception is logged
        /// and rethrown to SaveFile.
        /// </summary>
        private void SaveFrames2Files(String srcImg)
        {
            try
            {
                
                //copy the image to working directory
                String path = Path.GetRandomFileName() + Path.GetExtension(srcImg);
                try
                {
                    File.Copy(srcImg, path);
                }
                catch
                {
                    path = srcImg;
                }
                //Convert the regions to hippo regions
                List<HippoRegion> regions = new List<HippoRegion>();

                List<String> outputImgPaths = null;

                foreach (Frame frame in m_Frames)
                {
                    // Frames convert back to region units by multiplying: Left 1.5 and angle 0.5
                    // become OffsetX 1800 and angle 5000.
                    HippoRegion region = new HippoRegion(frame.Left * m_Frame2HippoRegionLengthRatio, frame.Top * m_Frame2HippoRegionLengthRatio,
                       frame.Width * m_Frame2HippoRegionLengthRatio, frame.Height * m_Frame2HippoRegionLengthRatio, frame.RotateAngle * 10000);
                    regions.Add(region);
                }

                //Segment the image use frames or hippo regions
                try
                {
                    outputImgPaths = HippoManager.Instance.GetImagesFromRegions(path, regions, this.ScanSettings.Resolution);
                }
                catch (Exception e)
                {
                    LoggerManager.Default.WriteException(e, LogLevel.Info, this);
                }
                if (outputImgPaths == null)
                {
                    LoggerManager.Default.WriteLog("Hippo failed to segment picture !", LogLevel.Info, LogCategory.Application, this);
                    outputImgPaths = new List<string>();
                    outputImgPaths.Add(srcImg);
                }

                LoggerManager.Default.WriteLog("Segment Results:" + outputImgPaths.Count, LogLevel.Info, LogCategory.System, this);
                foreach (String file in outputImgPaths)
                {
                    LoggerManager.Default.WriteLog("Segment Result Path:" + file, LogLevel.Info, LogCategory.System, this);
                    //Append NORDERIX information to the segmented images
                    if (file != null)
                    {
                        ImageInformation info = GetImageInformation(file);
                        if (info != null)
                        {
                            ScanTemporaryFileManager temporaryFileManager = new ScanTemporaryFileManager(m_TransferPath);
                            String name = temporaryFileManager.GetNewTemporaryFileName();
                            try
                            {
                                // A failed move is logged, and processing continues with the new
                                // name.
                                File.Move(file, name);
                            }
                            catch (Exception e)
                            {
                                LoggerManager.Default.WriteException(e, LogLevel.Info, this);
                            }

                            NorderixHelper.AppendImageInformation(name, info);

                            LoggerManager.Default.WriteLog("Cropped image:" + name, LogLevel.Info, LogCategory.System, this);

                            this.m_Images.Add(name);
                        }
                    }
                }

                // Removes the working copy; when the copy failed, this path is the source itself.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception e)
            {
                LoggerManager.Default.WriteException(e, LogLevel.Info, this);
                throw e;
            }
        }

		/// <summary>
		/// Returns the axis-aligned box around all frames, each rotated by RotateAngle degrees. A
		/// frame at Left 1, Top 2, Width 4, Height 3 spans left 1 to 5 and top 2 to 5 at angle 0.
		/// At angle 90 it spans about −2 to 1 and 2 to 6. An empty list gives a box of all zeros.
		/// </summary>
		private ScanRegion GetScanRegion(List<Frame> frames)
		{
			ScanRegion region;

			double left = 0;
			double top = 0;
			double bottom = 0;
			double right = 0;

			for (int i = 0; i < frames.Count; i++)
			{
				Frame frame = frames[i];

				double fAngle = frame.RotateAngle / 180 * Math.PI;

				double fLeft = Math.Min(frame.Left, frame.Left - frame.Height * Math.Sin(fAngle));
				double fTop = Math.Min(frame.Top, frame.Top + frame.Width * Math.Sin(fAngle));

				double fWidth = Math.Abs(frame.Width * Math.Cos(fAngle)) + Math.Abs(frame.Height * Math.Sin(fAngle));
				double fHeight = Math.Abs(frame.Height * Math.Cos(fAngle)) + Math.Abs(frame.Width * Math.Sin(fAngle));

				double fRight = fLeft + fWidth;
				double fBottom = fTop + fHeight;

                // The first frame sets the bounds, so the zero starting values never enter the min
                // and max.
                if (i == 0)
                {
                    top = fTop;
                    bottom = fBottom;

                    left = fLeft;
                    right = fRight;
                }
                else
                {
                    top = Math.Min(top, fTop);
                    left = Math.Min(left, fLeft);

                    bottom = Math.Max(bottom, fBottom);
                    right = Math.Max(right, fRight);
                }
			}

            LoggerManager.Default.WriteLog(string.Format("Get Region : Left->{0};Top->{1};Width->{2};Height->{3}", left, top, right - left, bottom - top),
                LogLevel.Info, LogCategory.System, this);
			region = new ScanRegion(left, top, right - left, bottom - top);

			return region;
		}
		#endregion
	}
}
