/*
 * Event data naming the home-center page that was navigated to; the page is set once, at
 * construction.
 */
using System;


namespace Inkjet.Core.Events
{
    public class NavigateEventArgs : EventArgs
    {
        public HomeCenterPages NavigatedPage { get; private set; }

        public NavigateEventArgs(HomeCenterPages navigatedPage)
        {
            NavigatedPage = navigatedPage;
        }
    }
}
