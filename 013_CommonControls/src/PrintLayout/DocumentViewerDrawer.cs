/*
 * Implements the drawer interface for DocumentViewer controls; Draw checks that the control it
 * receives is a DocumentViewer and throws ArgumentException otherwise.
 */
using System;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.PrintLayout
{
    internal class DocumentViewerDrawer : IControlDrawer
    {
        #region IControlDrawer 成员

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            DocumentViewer thisControl = control as DocumentViewer;
            if (thisControl == null)
            {
                throw new ArgumentException("Is not a DocumentViewer", "control");
            }
        }

        #endregion
    }
}
