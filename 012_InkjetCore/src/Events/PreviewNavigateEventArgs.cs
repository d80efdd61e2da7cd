/*
 * Event data for a pending navigation: the target page is fixed at construction, and handlers may
 * set Handled.
 */
using System;

namespace Inkjet.Core.Events
{
    public class PreviewNavigateEventArgs : EventArgs
    {
        public HomeCenterPages NavigatedPage { get; private set; }

        public bool Handled { get; set; }
        public PreviewNavigateEventArgs(HomeCenterPages navigatedPage)
        {
            NavigatedPage = navigatedPage;
        }
    }
}
