/*
 * A Windows Forms Panel subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace Inkjet.Core
{
    public class SingleActivePanel : Panel
    { }
}
