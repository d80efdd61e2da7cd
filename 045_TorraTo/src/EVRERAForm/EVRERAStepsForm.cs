/*
 * An empty user control whose constructor only builds its designer layout and resources.
 */
using System.Windows.Forms;
using Inkjet.Localization;

namespace TorraTo.EVRERAForm
{
    public partial class EVRERAStepsForm :  UserControl
    {
        #region Constructor
        public EVRERAStepsForm()
        {
            InitializeComponent();
        }
        #endregion
    }
}
