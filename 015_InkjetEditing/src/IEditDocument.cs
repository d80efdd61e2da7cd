using System.Collections.Generic;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Editing.Filters;

namespace Inkjet.Editing
{
    /// <summary>
    /// An interface used to describe an edit document with all the functionality to
    /// edit a image.
    /// </summary>
    public interface IEditDocument
    {
        /// <summary>
        /// Gets the image on which to apply edit to it.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Gets the data that specifies how the image is being edited.
        /// </summary>
        EditData EditData { get; }

        /// <summary>
        /// Gets the edit journal that contains records of all the edits that
        /// has been applied to the image.
        /// </summary>
        IEditJournal EditJournal { get; }

        /// <summary>
        /// Gets a value indingcating whether the image can be redone.
        /// </summary>
        bool Redoable { get; }

        /// <summary>
        /// Gets a value indicating whether the image can be undone.
        /// </summary>
        bool Undoable { get; }

        /// <summary>
        /// Applies the specified edit filter on the image.
        /// </summary>
        /// <param name="filter">An <see cref="IEditFilter"/> that specifies
        /// the edit that needs to be applied on the image.</param>
        void Apply(IEditFilter filter);

        /// <summary>
        /// Applies a collection of edit filters on the image.
        /// </summary>
        /// <param name="filters">A collection of <see cref="IEditFilter"/> specifying
        /// the edits that needs to be applied on the image.</param>
        void Apply(IEnumerable<IEditFilter> filters);

        /// <summary>
        /// Undoes the last edit that has been applied on the image.
        /// </summary>
        void Undo();

        /// <summary>
        /// Redoes the last edit that has been undone on the image.
        /// </summary>
        void Redo();
    }
}
