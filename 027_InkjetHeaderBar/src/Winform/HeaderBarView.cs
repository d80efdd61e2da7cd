/*
 * WinForms header strip with Home and Help buttons, a navigation picture and a navigation text. It
 * has two layouts, home and workflow, and AtHome picks positions, sizes and fonts from the static
 * pairs below. State flows in from the header service: the ViewModel setter subscribes to its
 * PropertyChanged event, and the handler copies the text and home state into the view. Button
 * clicks run the model's commands, and Home also writes the home caption back to the service.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Button;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.HeaderBar.Winform.Properties;

namespace Inkjet.HeaderBar.Winform
{
    public partial class HeaderBarView : UserControl
    {
        #region Constants
        /// <summary>
        /// Each value comes in a home and a workflow variant, and the home layout is the larger
        /// one.
        /// </summary>
        private static readonly Point HomeNavigateTextLocation = new Point(187, 32);
        private static readonly Point WorkflowNavigateTextLocation = new Point(127, 23);

        private static readonly Point HomeNavigatePictureLocation = new Point(54, 28);
        private static readonly Point WorkflowNavigatePictureLocation = new Point(28, 21);

        private static readonly Point HomeVerticalLineLocation = new Point(184, 29);
        private static readonly Point WorkflowVerticalLineLocation = new Point(120, 18);

        private static readonly Size HomeNavigatePictureSize = new Size(130, 34);
        private static readonly Size WorkflowNavigatePictureSize = new Size(82, 22);

        private static readonly Font HomeNavigateTextFont = new Font("Arial", 31f, GraphicsUnit.Pixel);
        private static readonly Font WorkflowNavigateTextFont = new Font("Arial", 19.25f, GraphicsUnit.Pixel);

        #endregion

        #region Fields
        /// <summary>
        /// Resource key of the image shown at start, matching the picture the designer code sets.
        /// </summary>
        private string m_ImageName = "Velneto";
        private string m_HelpID = string.Empty;
        /// <summary>
        /// Starts true like the header service's IsAtHome, so the first layout is the home one.
        /// </summary>
        private bool m_AtHome = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderBarView"/> class.
        /// </summary>
        public HeaderBarView()
        {
            // The designer controls must exist before the view reads the help button's tooltip and
            // positions the controls.
            InitializeComponent();
            InitilizeHeaderBarView();
        }
        #endregion

        #region Properties
        public HeaderBarPresentationModel ViewModel
        {
            get { return m_HeaderBarViewModel; }
            set
            {
                m_HeaderBarViewModel = value;
                // Only a model that has a header service gets the subscription. Current service
                // values aren't copied here, so the view shows its own values until a change is
                // raised.
                if (m_HeaderBarViewModel != null && m_HeaderBarViewModel.HeaderService != null)
                {
                    m_HeaderBarViewModel.HeaderService.PropertyChanged += HeaderService_PropertyChanged;
                }
            }
        }

        public string NavigateText
        {
            get { return m_NavigateTextLabel.Text; }
            set
            {
                // The text is set first. Position and font are then re-applied for the current
                // layout inside a suspended layout, and Refresh repaints at once.
                m_NavigateTextLabel.Text = value;
                this.SuspendLayout();
                UpdateNavigateText();
                this.ResumeLayout(true);
                Refresh();
            }
        }

        public string NavigatePictureName
        {
            get { return m_ImageName; }
            set
            {
                // The name is a resource key. UpdateNavigatePicture looks it up and clears the
                // picture for an unknown key.
                m_ImageName = value;
                this.SuspendLayout();
                UpdateNavigatePicture();
                this.ResumeLayout(true);
                Refresh();
            }
        }

        public string HelpId
        {
            get { return m_HelpID; }
            set { m_HelpID = value; }
        }

        public bool AtHome
        {
            get { return m_AtHome; }
            set
            {
                if (m_AtHome == value)
                {
                    return;
                }
                m_AtHome = value;
                UpdateHeadStrip();
            }
        }
        #endregion

        #region Private Methods

        private void InitilizeHeaderBarView()
        {
            this.Location = Point.Empty;
            Dock = DockStyle.Top;
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // The designer-supplied tooltip text is resolved through the product configuration
            // before it is shown.
            string tooltipText = ProductConfigService.Instance.ResolveString(m_HelpButton.TooltipText);
            m_HelpButton.TooltipText = tooltipText;

            UpdateHeadStrip();
        }

        private void m_HomeButton_Click(object sender, EventArgs e)
        {

            // The service state is read only after the command has run.
            m_HeaderBarViewModel.GoHomeCommand.Execute(null);

            IHeaderService service = m_HeaderBarViewModel.HeaderService;
            AtHome = service.IsAtHome;
            if (AtHome)
            {
                // Writing the service's NavigationText raises its change event when the value
                // differs, and the handler then sets NavigateText again.
                NavigateText = service.NavigationText = Resources.HomeCenter;
                NavigatePictureName = Resources.VelnetoImageName;
            }
            
            UpdateHeadStrip();
        }

        private void m_HelpButton_Click(object sender, EventArgs e)
        {

            m_HeaderBarViewModel.HelpCommand.Execute(null);
        }

        private void UpdateHeadStrip()
        {
            this.SuspendLayout();

            UpdateNavigateText();
            UpdateNavigatePicture();

            this.ResumeLayout(true);
            Refresh();
        }

        private void UpdateNavigateText()
        {
            // Text position and font follow AtHome; the text itself is left alone.
            m_NavigateTextLabel.Location = AtHome ? HomeNavigateTextLocation : WorkflowNavigateTextLocation;
            m_NavigateTextLabel.Font = AtHome ? HomeNavigateTextFont : WorkflowNavigateTextFont;
        }

        private void UpdateNavigatePicture()
        {
            Image itemPicture;
            try
            {
                // A missing key gives null, and any exception is also turned into null, which
                // leaves the picture box empty.
                itemPicture = Resources.ResourceManager.GetObject(NavigatePictureName) as Image;
            }
            catch
            {
                itemPicture = null;
            }

            m_NavigatePicture.Image = itemPicture;
            m_NavigatePicture.Location = AtHome ? HomeNavigatePictureLocation : WorkflowNavigatePictureLocation;
            m_NavigatePicture.Size = AtHome ? HomeNavigatePictureSize : WorkflowNavigatePictureSize;
            m_VerticalLine.Location = AtHome ? HomeVerticalLineLocation : WorkflowVerticalLineLocation;
        }

        private void HeaderService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IHeaderService service = m_HeaderBarViewModel.HeaderService;
            // Names must match the strings HeaderService raises. HelpID and any other name are
            // ignored.
            switch (e.PropertyName)
            {
                case "NavigationText":
                    NavigateText = service.NavigationText;
                    break;

                case "IsAtHome":
                    // When returning home, the service raises NavigationText first. That text is
                    // laid out with the old AtHome value and then laid out again when AtHome
                    // changes here.
                    AtHome = service.IsAtHome;
                    if (!AtHome)
                    {
                        NavigatePictureName = Resources.VelnetoNavigateImageName;
                    }
                    else
                    {
                        NavigatePictureName = Resources.VelnetoImageName;
                    }
                    break;
            }
        }
        #endregion
    }
}
