using Inkjet.Core.Media;

namespace Inkjet.Editing
{
    /// <summary>
    /// An interface with functionality to create edit documents and manage
    /// a collection of edit document.
    /// </summary>
    public interface IEditWorkspace
    {
        /// <summary>
        /// Gets an <see cref="IEditDocument"/> for a given <see cref="Image"/>.
        /// </summary>
        /// <param name="image">The image for which an edit document needs
        /// to be created.</param>
        /// <returns></returns>
        IEditDocument GetEditDocument(Image image);

        /// <summary>
        /// Removes an edit documnet for the given image.
        /// </summary>
        /// <param name="image">The image for which an edit document needs to
        /// be removed.</param>
        /// <returns></returns>
        bool RemoveEditDocument(Image image);

        /// <summary>
        /// Clears the workspace to remove all edit documents.
        /// </summary>
        void ClearWorkspace();
    }
}
