using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lantevel.Windows.Forms
{
  /// <summary>
  /// A form skinned by a <see cref="FormStyle"/>. The window frame stays the system's; the
  /// style's frame image, without its stretch margins, is laid as the client background, and
  /// <see cref="EnableClose"/> decides whether the user may close the form.
  /// </summary>
  public class CustomBorderForm : Form
  {
    private const int WM_NCHITTEST = 0x84;
    private FormStyle _formStyle;
    private bool _enableClose = true;
    private int _defaultHitTest;

    public CustomBorderForm()
    {
      SetStyle(ControlStyles.ResizeRedraw, true);
    }

    /// <summary>
    /// Style used to paint the form.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FormStyle FormStyle
    {
      get { return _formStyle; }
      set
      {
        _formStyle = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Whether the close button (and Alt+F4) closes the form.
    /// </summary>
    [DefaultValue(true)]
    public bool EnableClose
    {
      get { return _enableClose; }
      set { _enableClose = value; }
    }

    /// <summary>
    /// Whether the frame is painted through an off-screen buffer.
    /// </summary>
    [DefaultValue(false)]
    public bool NonClientAreaDoubleBuffering
    {
      get { return DoubleBuffered; }
      set { DoubleBuffered = value; }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (!_enableClose && e.CloseReason == CloseReason.UserClosing)
      {
        e.Cancel = true;
      }
      base.OnFormClosing(e);
    }

    /// <summary>
    /// Where a point (screen coordinates) lies in the window: an HT* code. By default the system's answer.
    /// </summary>
    protected virtual int OnNonClientAreaHitTest(Point p)
    {
      return _defaultHitTest;
    }

    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);
      if (m.Msg == WM_NCHITTEST)
      {
        _defaultHitTest = m.Result.ToInt32();
        int lParam = m.LParam.ToInt32();
        m.Result = (IntPtr)OnNonClientAreaHitTest(new Point((short)(lParam & 0xFFFF), (short)(lParam >> 16)));
      }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      Image image = _formStyle == null ? null : _formStyle.NormalState.Image;
      if (image == null)
      {
        return;
      }
      Padding margins = _formStyle.NormalState.StretchMargins;
      Rectangle middle = Rectangle.FromLTRB(margins.Left, margins.Top,
                                            image.Width - margins.Right, image.Height - margins.Bottom);
      if (middle.Width <= 0 || middle.Height <= 0)
      {
        middle = new Rectangle(Point.Empty, image.Size);
      }
      e.Graphics.DrawImage(image, ClientRectangle, middle, GraphicsUnit.Pixel);
    }
  }
}
