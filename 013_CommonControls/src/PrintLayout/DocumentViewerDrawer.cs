using System;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.PrintLayout
{
    internal class DocumentViewerDrawer : IControlDrawer
    {
        #region IControlDrawer 成员

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // The cast is to this drawer type, not to a control class, so any control passed in
            // fails it and the method throws.
            DocumentViewerDrawer thisControl = control as DocumentViewerDrawer;
            if (thisControl == null)
            {
                throw new ArgumentException("Is not a DocumentViewerDrawer", "control");
            }
        }

        #endregion
    }
}
