/*
 * Wraps one native VideoFrame instance behind an object: the constructor opens an instance for a
 * video file and stores its handle, each instance method checks that handle and forwards to the
 * matching static import, and Dispose closes it. Text results come back by having the native side
 * fill a StringBuilder sized to MAX_FILEPATH, while sizes come back through ref parameters and
 * name lists through caller-allocated arrays. The static imports are public too, so callers
 * holding their own handle can call them without the checks. Instance calls work only between a
 * successful construction and Dispose; outside that window CheckHandle throws.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace Inkjet.VideoPrinting.VideoPlayback
{

	/// <summary>
	/// Wraps VideoFrame.dll in an API.
	/// </summary>
	public class VideoFrameInvoke : IDisposable
	{
		public enum YccToRgbConversionEnum
		{
			YccToRgbConversionDefault = 0,
			YccToRgbConversionCCIR601a,
			YccToRgbConversionCCIR601d,
			YccToRgbConversionCCIR709a,
			YccToRgbConversionCCIR709d,
			/// <summary>
			/// Gets the implicit value 5, equal to the number of members declared before it.
			/// </summary>
			NYccToRgbConversionEnum
		}

		/// <summary>
		/// Capacity given to every StringBuilder the wrappers pass to the native side, including
		/// non-path text such as status, comment and codec name.
		/// </summary>
		private const int MAX_FILEPATH = 260;

		/// <summary>
		/// Shares its native entry point with the IntPtr-returning import below; the instance
		/// method of this name goes through that pointer variant and converts the result itself.
		/// </summary>
		[DllImport ("VideoFrame.dll", EntryPoint = "YccToRgbConversionToString")]
		public static extern char[] YccToRgbConversionToString(IntPtr handle, YccToRgbConversionEnum YccToRgbConversion);
		[DllImport ("VideoFrame.dll", EntryPoint = "YccToRgbConversionToString")]
		private static extern IntPtr YccToRgbConversionToStringPtr(IntPtr handle, YccToRgbConversionEnum YccToRgbConversion);
		[DllImport ("VideoFrame.dll", EntryPoint = "StringToYccToRgbConversion")]
		public static extern YccToRgbConversionEnum StringToYccToRgbConversion(IntPtr handle, string pYccToRgbConversionString);
		/// <summary>
		/// The file name is marshaled as an ANSI string; the returned handle is the first argument
		/// every other import takes.
		/// </summary>
		[DllImport ("VideoFrame.dll", EntryPoint = "NewInstance", CharSet = CharSet.Ansi)]
		public static extern IntPtr NewInstance(string VideoFileName);
		[DllImport ("VideoFrame.dll", EntryPoint = "CloseInstance")]
		public static extern void CloseInstance(IntPtr handle);
		/// <summary>
		/// Text-returning imports like this one write into a caller-supplied StringBuilder instead
		/// of returning a string; the instance wrappers size it to MAX_FILEPATH.
		/// </summary>
		[DllImport ("VideoFrame.dll", EntryPoint = "GetVideoFileName", CharSet = CharSet.Ansi)]
		public static extern void GetVideoFileName(IntPtr handle, StringBuilder fileName);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetID", CharSet = CharSet.Ansi)]
		public static extern void GetID(IntPtr handle, StringBuilder ID);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetStatus", CharSet = CharSet.Ansi)]
		public static extern void GetStatus(IntPtr handle, StringBuilder status);
		[DllImport ("VideoFrame.dll", EntryPoint = "ClearStatus")]
		public static extern void ClearStatus(IntPtr handle);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetAutoCrop")]
		public static extern bool GetAutoCrop(IntPtr handle);
		[DllImport ("VideoFrame.dll", EntryPoint = "SetAutoCrop")]
		public static extern void SetAutoCrop(IntPtr handle, bool AutoCrop);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetYccToRgbConversionOverride")]
		public static extern  YccToRgbConversionEnum GetYccToRgbConversionOverride(IntPtr handle);
		[DllImport ("VideoFrame.dll", EntryPoint = "SetYccToRgbConversionOverride")]
		public static extern void SetYccToRgbConversionOverride(IntPtr handle, YccToRgbConversionEnum YccToRgbConversion);
		/// <summary>
		/// Name-list imports take an array the caller has already allocated; [In, Out] makes the
		/// marshaler copy the array's strings back after the call.
		/// </summary>
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFormatReaderNames", CharSet = CharSet.Ansi)]
		public static extern void GetFormatReaderNames(IntPtr handle, [In, Out] string [] FormatReaderNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFormatWriterNames")]
		public static extern void GetFormatWriterNames(IntPtr handle, [In, Out] string [] FormatWriterNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetVideoDecoderNames", CharSet = CharSet.Ansi)]
		public static extern void GetVideoDecoderNames(IntPtr handle, [In, Out] string [] VideoDecoderNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetVideoEncoderNames", CharSet = CharSet.Ansi)]
		public static extern void GetVideoEncoderNames(IntPtr handle, [In, Out] string [] VideoEncoderNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetAudioDecoderNames", CharSet = CharSet.Ansi)]
		public static extern void GetAudioDecoderNames(IntPtr handle, [In, Out] string [] AudioDecoderNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetAudioEncoderNames", CharSet = CharSet.Ansi)]
		public static extern void GetAudioEncoderNames(IntPtr handle, [In, Out] string [] AudioEncoderNames);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFormatName", CharSet = CharSet.Ansi)]
		public static extern void GetFormatName(IntPtr handle, StringBuilder formatName);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetCodecName", CharSet = CharSet.Ansi)]
		public static extern void GetCodecName(IntPtr handle, StringBuilder codecName);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetComment", CharSet = CharSet.Ansi)]
		public static extern void GetComment(IntPtr handle, StringBuilder comment);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetDateCreated", CharSet = CharSet.Ansi)]
		public static extern void GetDateCreated(IntPtr handle, StringBuilder dataCreated);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetOrientation")]
		public static extern int GetOrientation(IntPtr handle);
		/// <summary>
		/// Width and height reach the caller through the two ref parameters.
		/// </summary>
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFrameSize")]
		public static extern void GetFrameSize(IntPtr handle, ref uint FrameWidth, ref uint FrameHeight);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetDataFrameSize")]
		public static extern void GetDataFrameSize(IntPtr handle, ref uint FrameWidth, ref uint FrameHeight);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetDisplayedFrameSize")]
		public static extern void GetDisplayedFrameSize(IntPtr handle, ref uint FrameWidth, ref uint FrameHeight);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetNFrames")]
		public static extern uint GetNFrames(IntPtr handle);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFrameRate")]
		public static extern double GetFrameRate(IntPtr handle);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetFrame")]
		public static extern void GetFrame(IntPtr handle, uint FrameNumber, IntPtr pPixels, StringBuilder pFrameType);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetNextIFrameNumber")]
		public static extern uint GetNextIFrameNumber(IntPtr handle, uint FrameNumber, int Direction);
		[DllImport ("VideoFrame.dll", EntryPoint = "SetDefaultVideoInterfaceID")]
		public static extern void SetDefaultVideoInterfaceID(IntPtr handle, string ID);
		[DllImport ("VideoFrame.dll", EntryPoint = "GetDefaultVideoInterfaceID")]
		public static extern string GetDefaultVideoInterfaceID(IntPtr handle);


		/// <summary>
		/// Zero means no native instance is open: NewInstance returned zero or threw during
		/// construction, or Dispose has run. CheckHandle guards every instance method on this
		/// value.
		/// </summary>
		private IntPtr m_VIhandle = IntPtr.Zero;

		#region Public Methods

		/// <summary>
		/// The exception thrown for a zero handle is caught by the empty catch below, as is any
		/// exception NewInstance raises, so construction does not fail here; a failed open shows up
		/// only when a later method call reaches CheckHandle and throws.
		/// </summary>
		public VideoFrameInvoke (string VideoFileName)
		{
			try
			{
				m_VIhandle = NewInstance (VideoFileName);
				if (m_VIhandle == IntPtr.Zero)
				{
					throw (new Exception ("There are no VideoInterfaces linked with this program!"));
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Throws the same plain Exception whether the instance never opened or was already
		/// disposed.
		/// </summary>
		private void CheckHandle ()
		{
			if (m_VIhandle == IntPtr.Zero)
			{
				throw (new Exception ("Video Interface isn't initialized"));
			}
		}

		public char[] YccToRgbConversionToString (YccToRgbConversionEnum YccToRgbConversion)
		{
			CheckHandle ();
			// Marshal.PtrToStringAnsi returns null for a zero pointer, and that null is passed on
			// rather than turned into an empty array.
			string conversion = Marshal.PtrToStringAnsi (YccToRgbConversionToStringPtr (m_VIhandle, YccToRgbConversion));
			return conversion == null ? null : conversion.ToCharArray ();
		}

		public YccToRgbConversionEnum StringToYccToRgbConversion (string pYccToRgbConversionString)
		{
			CheckHandle ();
			// Resolves to the static import because of the extra IntPtr argument; every wrapper
			// below follows the same overload pattern.
			return StringToYccToRgbConversion (m_VIhandle, pYccToRgbConversionString);
		}

		public string GetVideoFileName ()
		{
			CheckHandle ();
			// The native call writes the file name into this 260-character builder, and ToString
			// returns what it wrote.
			StringBuilder fileName = new StringBuilder (MAX_FILEPATH);
			GetVideoFileName (m_VIhandle, fileName);
			return fileName.ToString ();
		}

		public string GetID ()
		{
			CheckHandle ();
			StringBuilder ID = new StringBuilder (MAX_FILEPATH);
			GetID (m_VIhandle, ID);
			return ID.ToString ();
		}

		public string GetStatus ()
		{
			CheckHandle ();
			StringBuilder status = new StringBuilder (MAX_FILEPATH);
			GetStatus (m_VIhandle, status);
			return status.ToString ();
		}

		public void ClearStatus ()
		{
			CheckHandle ();
			ClearStatus (m_VIhandle);
		}

		public bool GetAutoCrop ()
		{
			CheckHandle ();
			return GetAutoCrop (m_VIhandle);
		}

		public void SetAutoCrop (bool AutoCrop)
		{
			CheckHandle ();
			SetAutoCrop (m_VIhandle, AutoCrop);
		}

		public YccToRgbConversionEnum GetYccToRgbConversionOverride ()
		{
			CheckHandle ();
			return GetYccToRgbConversionOverride (m_VIhandle);
		}

		public void SetYccToRgbConversionOverride (YccToRgbConversionEnum YccToRgbConversion)
		{
			CheckHandle ();
			SetYccToRgbConversionOverride (m_VIhandle, YccToRgbConversion);
		}

		/// <summary>
		/// The caller supplies and sizes the array; this wrapper passes it straight through, and
		/// any entries the native side fills are visible in it after the call.
		/// </summary>
		public void GetFormatReaderNames (string [] FormatReaderNames)
		{
			CheckHandle ();
			GetFormatReaderNames (m_VIhandle, FormatReaderNames);
		}

		public void GetFormatWriterNames (string [] FormatWriterNames)
		{
			CheckHandle ();
			GetFormatWriterNames (m_VIhandle, FormatWriterNames);
		}

		public void GetVideoDecoderNames (string [] VideoDecoderNames)
		{
			CheckHandle ();
			GetVideoDecoderNames (m_VIhandle, VideoDecoderNames);
		}

		public void GetVideoEncoderNames (string [] VideoEncoderNames)
		{
			CheckHandle ();
			GetVideoEncoderNames (m_VIhandle, VideoEncoderNames);
		}

		public void GetAudioDecoderNames (string [] AudioDecoderNames)
		{
			CheckHandle ();
			GetAudioDecoderNames (m_VIhandle, AudioDecoderNames);
		}

		public void GetAudioEncoderNames (string [] AudioEncoderNames)
		{
			CheckHandle ();
			GetAudioEncoderNames (m_VIhandle, AudioEncoderNames);
		}


		public string GetFormatName ()
		{
			CheckHandle ();
			StringBuilder formatName = new StringBuilder (MAX_FILEPATH);
			GetFormatName (m_VIhandle, formatName);
			return formatName.ToString ();
		}

		public string GetCodecName ()
		{
			CheckHandle ();
			StringBuilder codecName = new StringBuilder (MAX_FILEPATH);
			GetCodecName (m_VIhandle, codecName);
			return codecName.ToString ();
		}

		public string GetComment ()
		{
			CheckHandle ();
			StringBuilder comment = new StringBuilder (MAX_FILEPATH);
			GetComment (m_VIhandle, comment);
			return comment.ToString ();
		}

		public string GetDateCreated ()
		{
			CheckHandle ();
			StringBuilder dateCreated = new StringBuilder (MAX_FILEPATH);
			GetDateCreated (m_VIhandle, dateCreated);
			return dateCreated.ToString ();
		}

		public int GetOrientation ()
		{
			CheckHandle ();
			return GetOrientation (m_VIhandle);
		}

		/// <summary>
		/// Both ref arguments are handed to the native call, so the results land in the caller's
		/// own variables; the data and displayed size methods below work the same way.
		/// </summary>
		public void GetFrameSize (ref uint FrameWidth, ref uint FrameHeight)
		{
			CheckHandle ();
			GetFrameSize (m_VIhandle, ref FrameWidth, ref FrameHeight);
		}

		public void GetDataFrameSize (ref uint FrameWidth, ref uint FrameHeight)
		{
			CheckHandle ();
			GetDataFrameSize (m_VIhandle, ref FrameWidth, ref FrameHeight);
		}

		public void GetDisplayedFrameSize (ref uint FrameWidth, ref uint FrameHeight)
		{
			CheckHandle ();
			GetDisplayedFrameSize (m_VIhandle, ref FrameWidth, ref FrameHeight);
		}

		public uint GetNFrames ()
		{
			CheckHandle ();
			return GetNFrames (m_VIhandle);
		}

		public double GetFrameRate ()
		{
			CheckHandle ();
			return GetFrameRate (m_VIhandle);
		}

		/// <summary>
		/// Passes the caller's pixel pointer and frame-type builder through unchanged; allocating
		/// and sizing both is left to the caller.
		/// </summary>
		public void GetFrame (uint FrameNumber, IntPtr pPixels, StringBuilder pFrameType)
		{
			CheckHandle ();
			GetFrame (m_VIhandle, FrameNumber, pPixels, pFrameType);
		}

		/// <summary>
		/// Direction is forwarded as given; its meaning is defined by the native library.
		/// </summary>
		public uint GetNextIFrameNumber (uint FrameNumber, int Direction)
		{
			CheckHandle ();
			return GetNextIFrameNumber (m_VIhandle, FrameNumber, Direction);
		}

		public void SetDefaultVideoInterfaceID (string ID)
		{
			CheckHandle ();
			SetDefaultVideoInterfaceID (m_VIhandle, ID);
		}

		/// <summary>
		/// The native return value is marshaled straight into a managed string, unlike the
		/// StringBuilder-based getters above.
		/// </summary>
		public string GetDefaultVideoInterfaceID ()
		{
			CheckHandle ();
			return GetDefaultVideoInterfaceID (m_VIhandle);
		}

		/// <summary>
		/// After the first call, later calls return at once; the first closes the native instance
		/// and zeroes the handle, so any later wrapper call throws from CheckHandle. The class has
		/// no finalizer, so the native instance is closed only when Dispose is called.
		/// </summary>
		public void Dispose ()
		{
			if (m_alreadyDisposed)
			{
				return ;
			}
			CloseInstance (m_VIhandle);
			m_VIhandle = IntPtr.Zero;
			m_alreadyDisposed = true;
		}
		#endregion Public Methods

		#region Member data

		/// <summary>
		/// Set by Dispose so that CloseInstance runs at most once per object.
		/// </summary>
		private bool m_alreadyDisposed = false;

		#endregion Member data
	}
}
