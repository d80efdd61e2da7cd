using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Inkjet.VideoPrinting.Controls
{
	public static class DwmInterop
	{
		public const uint DWM_EC_DISABLECOMPOSITION = 0;
		public const uint DWM_EC_ENABLECOMPOSITION = 1;
		public const int GWL_EXSTYLE = -20;
		public const int LWA_COLORKEY = 1;
		public const int WM_SYSCOMMAND = 0x0112;
		public const int WM_NCHITTEST = 0x0084;
		public const int WM_NCLBUTTONDBLCLK = 0x00A3;
		public const int SC_MOVE = 0xF010;

		/// <summary>
		/// Several names are aliases with the same value: SizeBox = GrowBox (4), ReduceButton =
		/// MinimizeButton (8), ZoomButton = MaximizeButton (9).
		/// </summary>
		public enum WindowHitTestRegions{
		Error = -2,
		TransparentOrCovered = -1,
		NoWhere = 0,
		ClientArea = 1,
		TitleBar = 2,
		SystemMenu = 3,
		GrowBox = 4,
		Menu = 5,
		HorizontalScrollBar = 6,
		VerticalScrollBar = 7,
		MinimizeButton = 8,
		MaximizeButton = 9,
		LeftSizeableBorder = 10,
		RightSizeableBorder = 11,
		TopSizeableBorder = 12,
		TopLeftSizeableCorner = 13,
		TopRightSizeableCorner = 14,
		BottomSizeableBorder = 15,
		BottomLeftSizeableCorner = 16,
		BottomRightSizeableCorner = 17,
		NonSizableBorder = 18,
		Object = 19,
		CloseButton = 20,
		SizeBox = 4,
		ReduceButton = 8,
		ZoomButton = 9,
		HelpButton = 21 // HelpButton == ContextHelp
	}
		public enum WindowExStyles { 
		WS_EX_DLGMODALFRAME = 0x00000001,
		WS_EX_NOPARENTNOTIFY = 0x00000004,
		WS_EX_TOPMOST = 0x00000008,
		WS_EX_ACCEPTFILES = 0x00000010,
		WS_EX_TRANSPARENT = 0x00000020,
		WS_EX_MDICHILD = 0x00000040,
		WS_EX_TOOLWINDOW = 0x00000080,
		WS_EX_WINDOWEDGE = 0x00000100,
		WS_EX_CLIENTEDGE = 0x00000200,
		WS_EX_CONTEXTHELP = 0x00000400,
		WS_EX_RIGHT = 0x00001000,
		/// <summary>
		/// LEFT, LTRREADING and RIGHTSCROLLBAR are zero defaults, so they cannot be detected with a
		/// bitwise test.
		/// </summary>
		WS_EX_LEFT = 0x00000000,
		WS_EX_RTLREADING = 0x00002000,
		WS_EX_LTRREADING = 0x00000000,
		WS_EX_LEFTSCROLLBAR = 0x00004000,
		WS_EX_RIGHTSCROLLBAR = 0x00000000,
		WS_EX_CONTROLPARENT = 0x00010000,
		WS_EX_STATICEDGE = 0x00020000,
		WS_EX_APPWINDOW = 0x00040000,
		WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE),
		WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),
		WS_EX_LAYERED = 0x00080000,
        WS_EX_NOINHERITLAYOUT = 0x00100000, // Disable inheritence of mirroring by children
        WS_EX_LAYOUTRTL = 0x00400000, // Right to left mirroring
		WS_EX_COMPOSITED = 0x02000000,
		WS_EX_NOACTIVATE = 0x08000000 
		}

		#region Windows 7, Vista

		private struct Margins
		{
			public int Left;
			public int Right;
			public int Top;
			public int Bottom;
		}

		[DllImport("dwmapi.dll", SetLastError=false, PreserveSig = false, EntryPoint="DwmExtendFrameIntoClientArea")]
		private static extern void DwmExtendFrameIntoClientArea(IntPtr hwnd, ref Margins margins);

		[DllImport("dwmapi.dll", SetLastError=false, PreserveSig = false, EntryPoint="DwmIsCompositionEnabled")]
		private static extern bool DwmIsCompositionEnabled();

		[DllImport("dwmapi.dll", SetLastError=false, EntryPoint="DwmEnableComposition")]
		private static extern void DwmEnableComposition(uint uCompositionAction);

		[StructLayout(LayoutKind.Sequential)]
		private struct DWM_BLURBEHIND
		{
			public DWM_BB dwFlags;
			public bool fEnable;
			public IntPtr hRgnBlur;
			public bool fTransitionOnMaximized;
				
		}
		[Flags]
		public enum DWM_BB
		{
			Enable = 0x00000001,
			BlurRegion = 0x00000002,
			TransitionMaximized = 0x00000004
		}

		[DllImport("dwmapi.dll", SetLastError=false, EntryPoint="DwmEnableBlurBehindWindow")]
		private static extern void DwmEnableBlurBehindWindow(IntPtr hwnd, ref DWM_BLURBEHIND blurBehind);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
		private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Gets the window long (either x86 (32bit) or x64 (64bit))
		/// </summary>
		/// <param name="hWnd">The h WND.</param>
		/// <param name="nIndex">Index of the n.</param>
		/// <returns></returns>
		private static IntPtr GetWindowLong(IntPtr hWnd, int nIndex)
		{
			// GetWindowLongPtr is exported only by 64-bit user32, so the choice follows pointer
			// size.
			if (IntPtr.Size > 4) return GetWindowLongPtr64(hWnd, nIndex);

			return new IntPtr(GetWindowLong32(hWnd, nIndex));
		}

		/// <summary>
		/// This bool determines if we're running on Vista or greater
		/// </summary>
		/// <returns></returns>
		private static bool OSSupport()
		{
			// Major version 6 or higher means Vista or later, where dwmapi is present.
			return Environment.OSVersion.Version.Major >= 6;
		}



		/// <summary>
		/// This function gets the extended styles from the handle.
		/// </summary>
		/// <param name="hWnd">The HWND.</param>
		/// <returns></returns>
		private static WindowExStyles GetExStyles(IntPtr hWnd)
		{
			return (WindowExStyles)((int)GetWindowLong(hWnd, GWL_EXSTYLE));
		}

		/// <summary>
		/// Converts a System.Drawing.Color to a COLORREF value, for passing into Win32 API calls.
		/// </summary>
		/// <param name="color">Color to convert</param>
		/// <returns>COLORREF representation of the color</returns>
		private static int ColorToCOLORREF(Color color)
		{

			// COLORREF keeps red in the low byte. Example: A=0, R=0x0A, G=0x14, B=0x1E gives
			// 0x001E140A.
			return (int)color.R | (int)color.G << 8 | (int)color.B << 16;

		}


		/// <summary>
		/// Extends the frame into client area.
		/// </summary>
		/// <param name="control">The form</param>
		public static void ExtendFrameIntoClientArea(Control control, Padding padding)
		{
			try
			{
				//Better check for Vista/Win7
				if (DwmIsCompositionEnabled())
				{

					//Make sure our test window is created
					if (!control.IsHandleCreated) return;

					//Margins to extend glass. Use 0 to finish where
					//composition begins, -1 to extend it infinitely.

					Margins margins = new Margins();

					// set the values
					margins.Top = padding.Top;
					// Each margin is copied as given, so a -1 extends the glass across the whole
					// client area on that side.
					margins.Left = padding.Left;
					margins.Right = padding.Right;
					margins.Bottom = padding.Bottom;

					// extend the glass
					DwmExtendFrameIntoClientArea(control.Handle, ref margins);
				}
			}
			catch (DllNotFoundException)
			{
				// do nothing
			}
		}

		/// <summary>
		/// Extends the frame into client area.
		/// </summary>
		/// <param name="control">The form</param>
		public static void ExtendFrameIntoAllClientArea(Control control)
		{
			try
			{
				//Better check for Vista/Win7
				if (DwmIsCompositionEnabled())
				{
					//Make sure our test window is created
					if (!control.IsHandleCreated) return;

					//Margins to extend glass. Use 0 to finish where
					//composition begins, -1 to extend it infinitely.

					Margins margins = new Margins();
					// All four margins set to -1 turn the entire client area into glass.
					margins.Left = margins.Right = margins.Bottom = margins.Top = -1;

					DwmExtendFrameIntoClientArea(control.Handle, ref margins);
				}
			}
			catch (DllNotFoundException)
			{
				// do nothing
			}
		}

		/// <summary>
		/// Determines whether [is composition enabled].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is composition enabled]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCompositionEnabled()
		{
			try
			{
				// Returning early on older systems avoids loading dwmapi, which they do not have.
				if (!OSSupport()) return false;

				//Better check for Vista/Win7
				return DwmIsCompositionEnabled();
			}
			catch (DllNotFoundException)
			{
				return false;
			}
		}

		/// <summary>
		/// Enables the composition.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		public static void EnableComposition(bool enable)
		{
			if (!OSSupport()) return;
			// The HRESULT is not checked here, so a failed call goes unnoticed.
			if (enable) DwmEnableComposition(DWM_EC_ENABLECOMPOSITION);
			else DwmEnableComposition(DWM_EC_DISABLECOMPOSITION);
			return;
		}

		/// <summary>
		/// Enables the blur on a form. This form MUST have the
		/// AllowTransparency flag set.
		/// </summary>
		/// <param name="control">The form.</param>
		public static void EnableBlur(Control control)
		{
			if (!OSSupport()) return;

			// allow the blur to transition to blur and on maximizing the form
			DWM_BLURBEHIND blurBehind = new DWM_BLURBEHIND();
			// The handle must already exist, or reading control.Handle would create the window
			// early.
			if(control.IsHandleCreated == false) return;
			blurBehind.fEnable = true;
			blurBehind.fTransitionOnMaximized = false;
			blurBehind.hRgnBlur = IntPtr.Zero;
			// TransitionMaximized is flagged so the fTransitionOnMaximized value takes effect.
			// BlurRegion is not flagged, so hRgnBlur is ignored and the whole window blurs.
			blurBehind.dwFlags = DWM_BB.Enable | DWM_BB.TransitionMaximized;

			DwmEnableBlurBehindWindow(control.Handle, ref blurBehind);
		}

		/// <summary>
		/// Sets the layered transparent color accordingly. Use
		/// this with Opacity turned to 1 to allow it to fully appear
		/// </summary>
		/// <param name="control">The form.</param>
		/// <param name="color">The color.</param>
		public static void SetLayeredTransparentColor(Control control, Color color)
		{
			// The layered style is OR-ed onto the existing extended styles so they are kept, and
			// it must be set before SetLayeredWindowAttributes takes effect.
			SetWindowLong(control.Handle, GWL_EXSTYLE, (int)GetExStyles(control.Handle) | (int)WindowExStyles.WS_EX_LAYERED);
			SetLayeredWindowAttributes(control.Handle, (uint)ColorToCOLORREF(color), 0, LWA_COLORKEY);
		}

		[DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes")]
		private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		private static extern Bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst,ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pprSrc, Int32 crKey,ref BLENDFUNCTION pblend, Int32 dwFlags);
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct ARGB
		{
			public byte Blue;
			public byte Green;
			public byte Red;
			public byte Alpha;
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}
		public const int ULW_ALPHA = 2;
		public const byte AC_SRC_OVER = 0x00;
		public const byte AC_SRC_ALPHA = 0x01;
		private struct Point
		{
			public int x;
			public int y;

			public Point(int x, int y)
			{
				this.x = x;
				this.y = y;
			}
		}
		private struct Size
		{
			public int cx;
			public int cy;

			public Size(int cx, int cy)
			{
				this.cx = cx;
				this.cy = cy;
			}
		}

		public enum Bool
	    {
	       False = 0,
	       True
	    }

		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		private static extern IntPtr CreateCompatibleDC(IntPtr hDC);
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		private static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("user32.dll", ExactSpelling = true)]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[DllImport("user32.dll")]
		private static extern bool ReleaseCapture();
		[DllImport("user32.dll")]
		private static extern bool SendMessage(IntPtr hwnd,int wMsg,int wParam,int IParam);
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		private static extern Bool DeleteDC(IntPtr hdc);
		[DllImport("gdi32.dll", ExactSpelling = true)]
		private static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		private static extern Bool DeleteObject(IntPtr hObject);
	
		/// <summary>
		/// Sets the background.
		/// </summary>
		/// <param name="control">The form.</param>
		/// <param name="bitmap">The bitmap.</param>
		public static void SetBackground(Control control, Bitmap bitmap)
		{
			// Only 32bpp ARGB bitmaps carry the per-pixel alpha that ULW_ALPHA blending needs. Any
			// other format returns without any change.
			if(bitmap.PixelFormat!=System.Drawing.Imaging.PixelFormat.Format32bppArgb)
				return;
			IntPtr screenDc= GetDC(IntPtr.Zero);
			IntPtr memDc = CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
 
			try
			{
				// A transparent background colour keeps the bitmap's own alpha in the GDI bitmap.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = SelectObject(memDc, hBitmap);
				Size size = new Size(bitmap.Width, bitmap.Height);
				Point pointSource = new Point(0, 0);
				Point topPos = new Point(control.Left, control.Top);
				BLENDFUNCTION blend = new BLENDFUNCTION();
				blend.BlendOp = AC_SRC_OVER;
                blend.BlendFlags = 0;
				// 255 leaves the per-pixel alpha as the only source of transparency.
				blend.SourceConstantAlpha = 255;
                blend.AlphaFormat = AC_SRC_ALPHA;

				UpdateLayeredWindow(control.Handle,screenDc, ref topPos, ref size, memDc, ref pointSource,0,ref blend,ULW_ALPHA);
 
			}
			finally
			{
				ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					// The original bitmap is selected back in before deletion, because a bitmap
					// still selected into a DC cannot be deleted.
					SelectObject(memDc, oldBitmap);
					DeleteObject(hBitmap);
				}
				DeleteDC(memDc);
			}

		}
		public static void EnableFormMove(Control control)
		{
			// Mouse capture is released first so the system command can take over the drag.
			ReleaseCapture();
			SendMessage(control.Handle,WM_SYSCOMMAND,0xF012,0);
		}
		#endregion



	}

}
