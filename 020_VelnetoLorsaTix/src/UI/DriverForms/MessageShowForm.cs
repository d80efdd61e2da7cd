/*
 * Shows a fixed dialog with up to three parts stacked top to bottom: a message label, a countdown
 * progress bar and a button. The constructor hides whichever parts were not supplied and moves the
 * remaining ones up, keeping a 6-pixel gap between them. OnLoad then fits the client height to the
 * lowest visible control and starts the countdown timer, which advances the bar once a second. The
 * button only invokes ClearEvent subscribers and does not close the form.
 */
using Velneto.LorsaTix.OS.Logging; 

namespace Velneto.LorsaTix.UI.DriverForms
{
  public class MessageShowForm : Velneto.LorsaTix.UI.DriverForms.DriverFormBase
  {
    private System.Windows.Forms.Button m_buttonClear;
    private System.Windows.Forms.ProgressBar m_progressbar;
    private System.Windows.Forms.Label m_label;
    /// <summary>
    /// Created only when a non-zero timeout is given and null otherwise; OnLoad checks for null
    /// before starting it.
    /// </summary>
    private System.Windows.Forms.Timer m_timer;
    private System.ComponentModel.Container m_containerComponents = null;

    /// <summary>
    /// Only stored and returned through MessageType; nothing in this form reads it.
    /// </summary>
    private string m_strType;

    public delegate void ClearEventDelegate();
    /// <summary>
    /// Public delegate field invoked by the button click; it stays null, so nothing runs, until a
    /// caller assigns a handler.
    /// </summary>
    public ClearEventDelegate ClearEvent; 

    public MessageShowForm(string a_strType, string a_strText, string a_strTimeout, string a_strButtonText)
    {
      InitializeComponent();

      this.m_strType = a_strType;

      // With no text the label is hidden and the bar takes the label's top (9), so no blank band
      // is left above it.
      if( a_strText == null || a_strText == "" )
      {
        this.m_label.Visible = false;
        this.m_progressbar.Top = this.m_label.Top;
        this.m_buttonClear.Top = this.m_progressbar.Bottom + 6;
      }
      else
      {
        this.m_label.Text = a_strText;
        this.m_label.Visible = true;
        this.m_progressbar.Top = this.m_label.Bottom + 6;
        this.m_buttonClear.Top = this.m_progressbar.Bottom + 6;
      }

      // A missing or "0" timeout hides the bar and moves the button to the bar's top; when the
      // label is also hidden, the button ends up at 9.
      if( a_strTimeout == null || a_strTimeout == "" || a_strTimeout == "0" )
      {
        this.m_progressbar.Visible = false;
        this.m_buttonClear.Top = this.m_progressbar.Top;
      }
      else
      {
        this.m_progressbar.Minimum = 0;
        // The timeout counts seconds because the interval is 1000 ms and the step is 1; for
        // example "30" gives Maximum 30, filled after 30 ticks. A non-numeric string makes
        // int.Parse throw a FormatException from the constructor.
        this.m_progressbar.Maximum = int.Parse(a_strTimeout);
        this.m_progressbar.Step = 1;
        this.m_progressbar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;

        this.m_timer = new System.Windows.Forms.Timer();
        this.m_timer.Interval = 1000;
        this.m_timer.Tick += new System.EventHandler(this.m_timer_Tick);

        this.m_progressbar.Visible = true;
        this.m_buttonClear.Top = this.m_progressbar.Bottom + 6;
      }

      // The button is hidden when either string is exactly empty; a null button text keeps the
      // designer caption "OK", and a null message text does not hide the button.
      if( a_strButtonText == "" || a_strText == "" )
      {
        this.m_buttonClear.Visible = false;
      }
      else if( a_strButtonText != null )
      {
        this.m_buttonClear.Text = a_strButtonText;
      }

    }

    /// <summary>
    /// Initialize the size of the form
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);

      // Sizes to the lowest visible control plus 6 px, checking button, then bar, then label; with
      // all three shown, label 9–61, bar 67–90 and button 96–119 give a client height of 125.
      if( this.m_buttonClear.Visible == true )
      {
        base.ClientSize = new System.Drawing.Size(this.Width, this.m_buttonClear.Bottom + 6);
      }
      else if( this.m_progressbar.Visible == true )
      {
        base.ClientSize = new System.Drawing.Size(this.Width, this.m_progressbar.Bottom + 6);
      }
      else if( this.m_label.Visible == true )
      {
        base.ClientSize = new System.Drawing.Size(this.Width, this.m_label.Bottom + 6);
      }
      else
      {
        // With nothing visible, the designer client size of 292x129 is kept.
        Log.WriteMessage("No controls to display");
      }

      // The countdown starts when the form loads rather than when it is constructed.
      if( this.m_timer != null )
      {
        this.m_timer.Start();
      }
    }

    /// <summary>
    /// Each tick fills one more second of the bar and stops the timer at Maximum; it neither closes
    /// the form nor raises ClearEvent.
    /// </summary>
    private void m_timer_Tick(object sender, System.EventArgs e)
    {
      this.m_progressbar.PerformStep();
      this.m_progressbar.Refresh();

      if( this.m_progressbar.Value >= this.m_progressbar.Maximum )
      {
        this.m_timer.Stop();
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool a_blDisposing)
    {
      if( a_blDisposing == true )
      {
        if( this.m_containerComponents != null )
        {
          this.m_containerComponents.Dispose();
          this.m_containerComponents = null;
        }
      }
      base.Dispose(a_blDisposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
		private void InitializeComponent()
		{
      this.m_buttonClear = new System.Windows.Forms.Button();
      this.m_progressbar = new System.Windows.Forms.ProgressBar();
      this.m_label = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_buttonClear
      // 
      this.m_buttonClear.Location = new System.Drawing.Point(96, 95);
      this.m_buttonClear.Name = "m_buttonClear";
      this.m_buttonClear.Size = new System.Drawing.Size(100, 23);
      this.m_buttonClear.TabIndex = 3;
      this.m_buttonClear.Text = "OK";
      this.m_buttonClear.Click += new System.EventHandler(this.m_buttonClear_Click);
      // 
      // m_progressbar
      // 
      this.m_progressbar.Location = new System.Drawing.Point(12, 66);
      this.m_progressbar.Name = "m_progressbar";
      this.m_progressbar.Size = new System.Drawing.Size(268, 23);
      this.m_progressbar.Step = 1;
      this.m_progressbar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.m_progressbar.TabIndex = 2;
      // 
      // m_label
      // 
      this.m_label.Location = new System.Drawing.Point(12, 9);
      this.m_label.Name = "m_label";
      this.m_label.Size = new System.Drawing.Size(268, 52);
      this.m_label.TabIndex = 1;
      this.m_label.Text = "Here is the message text you will see.Hopefully if it is really long it will wrap" +
        " and grow appropriately.";
      // 
      // MessageShowForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 129);
      this.ControlBox = false;
      this.Controls.Add(this.m_label);
      this.Controls.Add(this.m_progressbar);
      this.Controls.Add(this.m_buttonClear);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MessageShowForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "MessageShowForm";
      this.ResumeLayout(false);

    }
		#endregion

    public string MessageType
    {
      get
      {
        return this.m_strType;
      }
      set
      {
        this.m_strType = value;
      }
    }

    /// <summary>
    /// Relies on ClearEvent for any action, including closing the dialog; with no subscriber a
    /// click does nothing.
    /// </summary>
    private void m_buttonClear_Click(object sender, System.EventArgs e)
    {
      if( this.ClearEvent != null)
      {
        this.ClearEvent();
      }
    }
  }
}
