namespace Inkjet.Core.Events
{
    using System;

    /// <summary>
    /// Provides data for a MediaFileBrowsing event.
    /// </summary>
    public class MediaFileBrowsingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaFileBrowsingEventArgs"/> class.
        /// </summary>
        /// <param name="path">The specified file's path.</param>
        public MediaFileBrowsingEventArgs(string path)
        {
            // The Selected flag starts false; handlers set it to mark the file.
            Path = path;
        }

        #region Properties
        /// <summary>
        /// Gets the path of the matched file.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the file is selected.
        /// </summary>
        public bool Selected { get; set; }
        #endregion
    }
}
