/*
 * Creates the fade-styled progress dialog and builds its cancel button, progress bar and message
 * label.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Destination.Properties;

namespace Inkjet.Destination
{
    [DesignerCategory("form")]
    public partial class ProgressForm : BlackFadeForm
    {
        public ProgressForm()
        {
            InitializeComponent();
        }
    }
}
