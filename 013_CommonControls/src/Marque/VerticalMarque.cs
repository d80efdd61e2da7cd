/*
 * A control that scrolls word-wrapped text upward. A timer tick moves the text's Y offset up one
 * pixel and repaints. OnPaint measures the text's wrapped height at the control's width and draws
 * it at that offset. The tick stops the timer once the offset passes the measured height plus the
 * control height. StartScroll and StopScroll drive the timer, and ResetScroll returns the text to
 * the top. RefreshUI routes every repaint onto the UI thread when called from another thread. The
 * measured height is only updated while painting, so each stop check uses the height from the
 * latest paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace CommonControls.Marque
{
  public class VerticalMarque : Control
  {
    private System.ComponentModel.IContainer components;


    /// <summary>
    /// 滑动控制定时器
    /// </summary>
    private Timer m_MarqueTimer;

    /// <summary>
    /// 文本框开始滑动Y轴坐标
    /// </summary>
    private int m_MarqueYCoordinate;

    /// <summary>
    /// Text height measured in the last OnPaint; it stays 0 until the control has painted once.
    /// </summary>
    private int m_MaximumHeight;

    #region Protected methods

    /// <summary>
    /// 控件系统释放.
    /// </summary>
    /// <param name="disposing">如果是系统释放,则为<c>true</c>.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Protected methods

    #region FocusableMarqueControl 成员

    /// <summary>
    /// 控件设计界面中属性初始化
    /// </summary>
    private void InitializeComponent()
    { 
      this.components = new System.ComponentModel.Container();
      this.m_MarqueTimer = new Timer(this.components);
      this.SuspendLayout();
      //
      // m_MarqueTimer
      //
      this.m_MarqueTimer.Interval = 75;
      this.m_MarqueTimer.Tick += new System.EventHandler(this.m_MarqueTimer_Tick);
      // 
      // VerticalMarque
      // 
      this.Name = "VerticalMarque";
      this.ResumeLayout(false);
    }
    #endregion

    #region FocusableMarqueControl 构造函数

    /// <summary>
    /// 构造函数.
    /// </summary>
    public VerticalMarque()
    {
      // The timer is created here, so InitializeComponent must run before anything touches
      // MarqueScrollSpeed.
      InitializeComponent();
      // UserPaint makes OnPaint do all drawing, and the double-buffering flags keep the
      // once-per-tick repaint from flickering.
      ControlStyles styles = ControlStyles.UserPaint
        | ControlStyles.SupportsTransparentBackColor
        | ControlStyles.AllPaintingInWmPaint
        | ControlStyles.OptimizedDoubleBuffer;
      SetStyle(styles, true);
    }

    #endregion FocusableMarqueControl 构造函数

    #region FocusableMarqueControl 公共属性

    /// <summary>
    /// 文本域文字描述.
    /// </summary>
    [Category("Appearance")]
    [Description("The text displayed in the VerticalMarque.")]
    [SettingsBindable(true)]
    [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        // Changing the text repaints at once, which also re-measures m_MaximumHeight.
        base.Text = value;
        this.RefreshUI();
      }
    }

    /// <summary>
    /// 滚动的速度.
    /// </summary>
    [Category("Behavior")]
    [Description("The scroll speed of the text.")]
    public ScrollSpeed MarqueScrollSpeed
    {
      get
      {
        try
        {
          // The enum's integer value serves directly as the timer interval in milliseconds; the
          // setter below stores it back the same way.
          return (ScrollSpeed)this.m_MarqueTimer.Interval;
        }
        catch (Exception)
        {
          this.MarqueScrollSpeed = ScrollSpeed.Medium;
          return this.MarqueScrollSpeed;
        }
      }
      set
      {
        this.m_MarqueTimer.Interval = (int)value;
      }
    }
    #endregion FocusableMarqueControl 公共属性

    #region FocusableMarqueControl 私有函数

    private void m_MarqueTimer_Tick(object sender, EventArgs e)
    {
      // One pixel per tick; at the default 75 ms interval that is about 13 pixels per second.
      this.m_MarqueYCoordinate--;

      // 刷新界面
      this.RefreshUI();

      // 检查是否已经滑动完字符
      if (-this.m_MarqueYCoordinate >= this.m_MaximumHeight + this.Height)
      {
        this.StopScroll();
      }
    }

    /// <summary>
    /// 实现滑动界面
    /// </summary>
    /// <param name="e">绘图板参数</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // WordBreak wraps the text at the control's width, and the unbounded measuring height lets
      // the full wrapped height be measured.
      TextFormatFlags textFormatFlags = TextFormatFlags.WordBreak;
      Size size = TextRenderer.MeasureText(e.Graphics, this.Text, this.Font,
          new Size(this.Width, int.MaxValue), textFormatFlags);

      this.m_MaximumHeight = size.Height;

      TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(0,
          this.m_MarqueYCoordinate, this.Width, this.m_MaximumHeight), this.ForeColor,
          textFormatFlags);

      base.OnPaint(e);
    }

    #endregion FocusableMarqueControl 私有函数

    #region FocusableMarqueControl 公共函数

    /// <summary>
    /// 滚动条回到原点.
    /// </summary>
    public void ResetScroll()
    {
      // Only moves the text back to the top; a running timer keeps scrolling from there.
      this.m_MarqueYCoordinate = 0;

      // 刷新界面
      this.RefreshUI();
    }

    /// <summary>
    /// 开始滚动.
    /// </summary>
    public void StartScroll()
    {
      this.m_MarqueTimer.Start();
    }

    /// <summary>
    /// 停止滚动.
    /// </summary>
    public void StopScroll()
    {
      this.m_MarqueTimer.Stop();
    }

    /// <summary>
    /// 刷新控件,以显示控件当前的状态
    /// </summary>
    private void RefreshUI()
    {
      MethodInvoker invoker = null;

      // Off the UI thread with a handle, Invoke blocks and reruns this method on the UI thread;
      // without a handle it falls through and only invalidates.
      if (this.IsHandleCreated && this.InvokeRequired)
      {
        if (invoker == null)
        {
          invoker = (() =>
          {
            this.RefreshUI();
          });
        }

        this.Invoke(invoker);
      }
      else
      {
        // Update paints synchronously, so the tick's stop check right after RefreshUI sees the
        // height measured by this paint.
        this.Invalidate();
        this.Update();
      }
    }

    #endregion FocusableMarqueControl 公共函数
  }
}
