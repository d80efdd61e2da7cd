using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;

namespace TorraTo.TORTAZAForm
{
    /// <summary>
    /// Class implements Fw Updater Heading Form
    /// </summary>
    public class TORTAZAHeadingForm : UserControl, IHeadingStrip
    {
        #region designer fields
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_NavigateTextLabel;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TORTAZAHeadingForm"/> class.
        /// </summary>
        public TORTAZAHeadingForm()
        {
            InitializeComponent();
        }
        #endregion

        #region IHeadingStrip Members

        /// <summary>
        /// Gets or sets the navigate text.
        /// </summary>
        /// <value>The navigate text.</value>
        public string NavigateText
        {
            get
            {
                // The getter reads the label directly with no marshalling, unlike the setter.
                return this.m_NavigateTextLabel.Text;
            }
            set
            {
                // The delegate calls the property setter again; on the UI thread InvokeRequired is
                // false, so the second pass sets the label and there is no recursion.
                MethodInvoker del = delegate { this.NavigateText = value; };

                // Need to marshal the call across to the form's main thread
                if (this.InvokeRequired)
                {
                    // Invoke is synchronous: the calling thread waits until the UI thread has
                    // updated the label.
                    this.Invoke(del);
                }
                else
                {
                    this.m_NavigateTextLabel.Text = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the navigate picture. TORTAZA does not need this property
        /// </summary>
        /// <value>The picture name.</value>
        public string NavigatePictureName { get { return string.Empty; } set { } }  

        /// <summary>
        /// Gets or sets the help id.
        /// </summary>
        /// <value>The help id.</value>
        public string HelpId { get { return this.m_HelpID; } set { this.m_HelpID = value; } }  

        private string m_HelpID = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating whether [at home].
        /// </summary>
        /// <value><c>true</c> if [at home]; otherwise, <c>false</c>.</value>
        public bool AtHome { get { return this.m_AtHome; } set { this.m_AtHome = value; } } 
        private bool m_AtHome = true;
        #endregion

        #region designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAHeadingForm));
            this.m_NavigateTextLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_NavigateTextLabel
            // 
            this.m_NavigateTextLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
            this.m_NavigateTextLabel.ForeColor = System.Drawing.Color.White;
            this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
            // 
            // TORTAZAHeadingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_NavigateTextLabel);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(99, 99, 99);
            this.Name = "TORTAZAHeadingForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
