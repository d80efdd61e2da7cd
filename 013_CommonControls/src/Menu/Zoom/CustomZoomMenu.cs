using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Trackbar;

namespace CommonControls.Menu.Zoom
{
    /// <summary>
    /// The zoom slider shown in a <see cref="Popup"/>: a vertical track bar on a dark panel.
    /// </summary>
    [ToolboxItem(true)]
    public class CustomZoomMenu : Control
    {
        private readonly VTrackbar m_Trackbar = new VTrackbar();

        public CustomZoomMenu()
        {
            BackColor = Color.FromArgb(38, 38, 38);
            Size = new Size(32, 140);
            m_Trackbar.TickStyle = TickStyle.None;
            m_Trackbar.Dock = DockStyle.Fill;
            // The track bar's changes are re-raised through ValueChanged with this control as
            // sender.
            m_Trackbar.ValueChanged += Trackbar_ValueChanged;
            Controls.Add(m_Trackbar);
        }

        /// <summary>
        /// Occurs when <see cref="Value"/> changes.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// These properties pass straight to the track bar, which applies its own range rules.
        /// </summary>
        public int Minimum
        {
            get { return m_Trackbar.Minimum; }
            set { m_Trackbar.Minimum = value; }
        }

        public int Maximum
        {
            get { return m_Trackbar.Maximum; }
            set { m_Trackbar.Maximum = value; }
        }

        public int SmallChange
        {
            get { return m_Trackbar.SmallChange; }
            set { m_Trackbar.SmallChange = value; }
        }

        public int LargeChange
        {
            get { return m_Trackbar.LargeChange; }
            set { m_Trackbar.LargeChange = value; }
        }

        public int Value
        {
            get { return m_Trackbar.Value; }
            set { m_Trackbar.Value = value; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus goes on to the track bar so keyboard input reaches the slider.
            m_Trackbar.Focus();
        }

        private void Trackbar_ValueChanged(object sender, EventArgs e)
        {
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
