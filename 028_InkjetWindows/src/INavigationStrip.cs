/*
 * Contract for a strip that shows navigation actions, including accept and cancel, plus a
 * printer-selection toggle.
 */
using System.Collections.Generic;

namespace Inkjet.Windows
{
    public interface INavigationStrip
    {
        void SetActions(IList<INavigateAction> actions, INavigateAction acceptAction, INavigateAction cancelAction);

        bool EnableSelectPrinter { get; set; }
    }
}
