/*
 * Panel that keeps at most one child: whenever a control is added and more than one is present,
 * the oldest, at index 0, is removed.
 */
using System.Windows.Forms;

namespace Inkjet.Core
{
    public class SinglePanel : Panel
    {
        public SinglePanel()
        {
            ControlAdded += new ControlEventHandler(SinglePanel_ControlAdded);
        }

        void SinglePanel_ControlAdded(object sender, ControlEventArgs e)
        {
            if (Controls.Count > 1)
            {
                Controls.RemoveAt(0);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
        }
    }
}
