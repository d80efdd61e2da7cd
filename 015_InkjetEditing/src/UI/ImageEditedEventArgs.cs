/*
 * Event data for an image edit, carrying a settable flag for whether layout is reset.
 */
using System;

namespace Inkjet.Editing.UI
{
    public class ImageEditedEventArgs : EventArgs
    {
        /// <summary>
        /// Chains with false, so no layout reset unless one is requested.
        /// </summary>
        public ImageEditedEventArgs() : this(false)
        {
        }

        public ImageEditedEventArgs(Boolean resetLayout)
        {
            this.ResetLayout = resetLayout;
        }

        public Boolean ResetLayout { get; set; }
    }
}
