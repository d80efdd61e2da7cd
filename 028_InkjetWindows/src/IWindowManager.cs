/*
 * Contract for the main window host: showing controls, returning home, toggling UI.
 */
using System.Windows.Forms;

namespace Inkjet.Windows
{
    public interface IWindowManager
    {
        Form MainForm { get; }

        void Show(Control form);

        void ShowHomeForm();

        void EnableUI();

        void DisableUI();
    }
}
