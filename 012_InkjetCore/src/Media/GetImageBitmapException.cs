namespace Inkjet.Core.Media
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Collects the images whose bitmaps could not be obtained, possibly merged from several
    /// failures through Compose.
    /// </summary>
    public class GetImageBitmapException : Exception
    {
        #region Memeber Variables

        /// <summary>
        /// the inner velneto API exception
        /// </summary>
        private Exception m_InnerException;

        /// <summary>
        /// the complete failed images collection list.
        /// </summary>
        private List<Image> m_FailedImages = new List<Image>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the inner exp.
        /// </summary>
        /// <value>The inner exp.</value>
        public Exception InnerExp
        {
            get { return this.m_InnerException; }
            set { this.m_InnerException = value; }
        }

        /// <summary>
        /// Gets or sets the failed images.
        /// </summary>
        /// <value>The failed images.</value>
        public List<Image> FailedImages
        {
            get { return this.m_FailedImages; }
            set { this.m_FailedImages = value; }
        }

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageBitmapException"/> class.
        /// </summary>
        /// <param name="exThrownByKImage">The Ex throw by K image.</param>
        /// <param name="failedImages">The failed images.</param>
        public GetImageBitmapException(Exception exThrownByKImage,List<Image> failedImages):base(null,exThrownByKImage)
        {
            // Kept alongside the base InnerException. Compose and the setter change only this
            // field, so the two can differ.
            this.m_InnerException = exThrownByKImage;
            // The caller's list is stored by reference, so a later Compose adds to that same list.
            this.FailedImages = failedImages;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageBitmapException"/> class.
        /// </summary>
        /// <param name="exThrownByKImage">The ex thrown by K image.</param>
        /// <param name="failedImage">The failed image.</param>
        public GetImageBitmapException(Exception exThrownByKImage, Image failedImage): base(null, exThrownByKImage)
        {
            this.m_InnerException = exThrownByKImage;
            List<Image> failedImages = new List<Image>();
            // A single failure is wrapped in a new one-element list.
            failedImages.Add(failedImage);
            this.FailedImages = failedImages;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageBitmapException"/> class.
        /// </summary>
        /// <param name="failedImages">The failed images.</param>
        public GetImageBitmapException(List<Image> failedImages)
        {
            this.FailedImages = failedImages;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageBitmapException"/> class.
        /// </summary>
        public GetImageBitmapException()
        {
        }
        #endregion

        #region Memeber Functions
        /// <summary>
        /// Composes the specified ex.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns>This exception with the failed images of <paramref name="ex"/> added.</returns>
        public GetImageBitmapException Compose(GetImageBitmapException ex)
        {
            // The latest inner exception replaces the earlier one, even when it is null. Failed
            // images are appended, and duplicates are kept.
            this.m_InnerException = ex.InnerExp;
            this.m_FailedImages.AddRange(ex.FailedImages);
            return this; 
        }
        #endregion
    }
}
