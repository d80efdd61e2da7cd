/*
 * Shows a borderless splash window whose look comes entirely from a bitmap with per-pixel alpha,
 * with optional upper and lower text painted over it. The window is created layered. Each Show
 * overload first shows the form, then pushes the composited bitmap to the screen through
 * UpdateLayeredWindow. Hit-testing reports the whole window as caption, so the user can drag it
 * anywhere.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace CommonControls.Splash
{
  public class SplashForm : Form
  {
    #region Fields

    private System.ComponentModel.IContainer components;
    private readonly Bitmap m_SplashImage;
    private readonly string m_LowerText;
    private readonly string m_UpperText;
    private readonly PointF m_LowerTextLocation;
    private readonly PointF m_UpperTextLocation;

    /// <summary>
    /// These positions are in pixels from the image's top-left corner: upper text at (80,80), lower
    /// text at (82,146).
    /// </summary>
    private static readonly PointF m_DefaultLowerTextLocation = new PointF(82, 146);
    private static readonly PointF m_DefaultUpperTextLocation = new PointF(80, 80);

    #endregion

    #region Overrides

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.SuspendLayout();
      //
      // SplashForm
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(373, 316);
      this.ControlBox = false;
      this.Font = new System.Drawing.Font("Verdana", 14F);
      this.ForeColor = System.Drawing.Color.FromArgb(97, 94, 91);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplashForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Splash";
      this.ResumeLayout(false);

    }

    #endregion

    #region Constructors

    public SplashForm(Bitmap splashImage)
      : this(splashImage, string.Empty, string.Empty)
    {
    }

    public SplashForm(Bitmap splashImage, string upperText, string lowerText)
      : this(splashImage, upperText, lowerText, m_DefaultUpperTextLocation, m_DefaultLowerTextLocation)
    {
      InitializeComponent();
      m_UpperText = upperText;
      m_LowerText = lowerText;
      m_SplashImage = splashImage;
      // The form takes the bitmap's size, so a null splashImage throws here.
      this.Size = m_SplashImage.Size;
    }

    public SplashForm(Bitmap splashImage, string upperText, string lowerText, PointF upperTextLocation, PointF lowerTextLocation)
    {
      InitializeComponent();
      m_UpperText = upperText;
      m_LowerText = lowerText;
      m_SplashImage = splashImage;
      this.Size = m_SplashImage.Size;
      m_LowerTextLocation = lowerTextLocation;
      m_UpperTextLocation = upperTextLocation;
    }

    #endregion

    #region Overrides

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // With WS_EX_LAYERED, UpdateLayeredWindow supplies the window's pixels, including alpha,
        // instead of normal painting.
        cp.ExStyle |= 0x00080000; // WS_EX_LAYERED 
        return cp;
      }
    }

    protected override void WndProc(ref System.Windows.Forms.Message message)
    {
      // Answering HTCAPTION for every hit test makes a press anywhere act like the title bar,
      // which lets the borderless form be dragged.
      if (message.Msg == 0x0084) // WM_NCHITTEST
      {
        message.Result = (System.IntPtr)Win32Api.HTCAPTION;
      }
      else
      {
        base.WndProc(ref message);
      }
    }

    /// <summary>
    /// This hides rather than overrides Form.Show, so a call made through a Form reference skips
    /// SelectBitmap and shows nothing of the image.
    /// </summary>
    public new void Show()
    {
      base.Show();
      SelectBitmap(m_SplashImage);
    }

    public new void Show(IWin32Window owner)
    {
      base.Show(owner);
      SelectBitmap(m_SplashImage);
    }

    #endregion


    #region Private Methods

    private void DrawLocalizedSplashText(Graphics graphics)
    {
      SolidBrush foreBrush = new SolidBrush(this.ForeColor);

      graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

      if (!string.IsNullOrEmpty(m_UpperText))
      {
        graphics.DrawString(m_UpperText, this.Font, foreBrush, m_UpperTextLocation);
      }

      if (!string.IsNullOrEmpty(m_LowerText))
      {
        graphics.DrawString(m_LowerText, this.Font, foreBrush, m_LowerTextLocation);

      }
    }

    /// <summary>
    /// Draws the text onto a GDI copy of the bitmap, so the source Bitmap stays unchanged and
    /// repeated calls start again from the original image.
    /// </summary>
    private void SelectBitmap(Bitmap bitmap)
    {
      IntPtr screenDC = Win32Api.GetDC(IntPtr.Zero);
      IntPtr memDC = Win32Api.CreateCompatibleDC(screenDC);
      IntPtr hBmp = IntPtr.Zero;
      IntPtr hOldBmp = IntPtr.Zero;
      try
      {
        // A zero-alpha background keeps the bitmap's own alpha in the HBITMAP, which AC_SRC_ALPHA
        // then reads per pixel.
        hBmp = bitmap.GetHbitmap(Color.FromArgb(0));
        hOldBmp = Win32Api.SelectObject(memDC, hBmp);

        Win32Api.Size newSize = new Win32Api.Size(bitmap.Width, bitmap.Height);
        Win32Api.Point zeroPoint = new Win32Api.Point(0, 0);
        Win32Api.Point newLocation = new Win32Api.Point(Left, Top);
        Win32Api.BLENDFUNCTION blend = new Win32Api.BLENDFUNCTION();
        blend.BlendOp = Win32Api.AC_SRC_OVER;
        blend.BlendFlags = 0;
        // At 255, no extra fading is applied on top of the per-pixel alpha.
        blend.SourceConstantAlpha = 255;
        blend.AlphaFormat = Win32Api.AC_SRC_ALPHA;

        DrawLocalizedSplashText(Graphics.FromHdc(memDC));

        Win32Api.UpdateLayeredWindow(Handle, screenDC, ref newLocation,
           ref newSize, memDC, ref zeroPoint, 0, ref blend, Win32Api.ULW_ALPHA);
      }
      finally
      {
        Win32Api.ReleaseDC(IntPtr.Zero, screenDC);
        if (hBmp != IntPtr.Zero)
        {
          // The old bitmap is reselected before the HBITMAP is deleted, because a bitmap still
          // selected into a DC cannot be freed.
          Win32Api.SelectObject(memDC, hOldBmp);
          Win32Api.DeleteObject(hBmp);
        }
        Win32Api.DeleteDC(memDC);
      }
    }
    #endregion

  }
}
