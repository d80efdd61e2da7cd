/*
 * Implements the heading strip: a user control showing a caption, a picture looked up by resource
 * name, and a help button. Setting the caption, the picture name or the home flag re-places the
 * affected controls inside one suspended layout, then repaints at once. AtHome picks between the
 * home and workflow location, font and size values declared with the designer fields. With the
 * values set there, both choices currently give the same results.
 */
namespace AiOPrinterTools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Inkjet.Configuration;
    using Inkjet.Windows;

    public partial class HeadingForm : UserControl, IHeadingStrip
    {
        private string m_ImageName;
        private string m_HelpID = string.Empty;
        private bool m_AtHome = true;

        public HeadingForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it rewrites the tooltip text that the
            // designer resources put on the help button.
            InitializeTooltip();
        }

        private void InitializeTooltip()
        {
            // The resource-applied tooltip text is treated as a key, and the resolved string
            // replaces it.
            m_HelpButton.TooltipText = ProductConfigService.Instance.ResolveString(m_HelpButton.TooltipText);
        }

        /// <summary>
        /// Subscriptions go straight to the help button's Click, so handlers see the button, not
        /// this control, as the sender.
        /// </summary>
        public event EventHandler HCHelpButtonClicked
        {
            add
            {
                m_HelpButton.Click += value;
            }
            remove
            {
                m_HelpButton.Click -= value;
            }
        }

        public string NavigateText
        {
            get
            {
                return m_NavigateTextLabel.Text;
            }
            set
            {
                m_NavigateTextLabel.Text = value;
                // The text is assigned before the layout pass so the new position, font and text
                // are painted together by the immediate Refresh.
                this.SuspendLayout();
                UpdateNavigateText();
                this.ResumeLayout(true);
                this.Refresh();
            }
        }

        public string NavigatePictureName
        {
            get
            {
                return m_ImageName;
            }
            set
            {
                // Stored before UpdateNavigatePicture runs, because that method reads the name
                // back through the getter.
                m_ImageName = value;
                this.SuspendLayout();
                UpdateNavigatePicture();
                this.ResumeLayout(true);
                this.Refresh();
            }
        }

        public string HelpId
        {
            get
            {
                return m_HelpID;
            }
            set
            {
                m_HelpID = value;
            }
        }

        public bool AtHome
        {
            get
            {
                return m_AtHome;
            }
            set
            {
                // An unchanged value returns early, so repeated sets cause no relayout or repaint.
                if (m_AtHome == value)
                {
                    return;
                }
                m_AtHome = value;
                UpdateHeadStrip();
            }
        }

        private void UpdateHeadStrip()
        {
            this.SuspendLayout();
            UpdateNavigateText();
            UpdateNavigatePicture();
            this.ResumeLayout(true);
            this.Refresh();
        }

        private void UpdateNavigateText()
        {
            m_NavigateTextLabel.Location = AtHome ? HomeNavigateTextLocation : WorkflowNavigateTextLocation;
            m_NavigateTextLabel.Font = AtHome ? HomeNavigateTextFont : WorkflowNavigateTextFont;
        }

        private void UpdateNavigatePicture()
        {
            Image picture;
            try
            {
                // GetObject throws on a null name, which happens if the picture name was never
                // set. A missing name or a resource that is not an Image leaves the picture
                // cleared instead of failing.
                picture = Properties.Resources.ResourceManager.GetObject(NavigatePictureName) as Image;
            }
            catch
            {
                picture = null;
            }
            m_NavigatePicture.Image = picture;
            m_NavigatePicture.Location = AtHome ? HomeNavigatePictureLocation : WorkflowNavigatePictureLocation;
            m_NavigatePicture.Size = AtHome ? HomeNavigatePictureSize : WorkflowNavigatePictureSize;
        }
    } // class HeadingForm

} // namespace AiOPrinterTools
