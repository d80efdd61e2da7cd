using System.Collections.Generic;

namespace Inkjet.Editing
{
    /// <summary>
    /// Represents an edit journal which records all edit taking place and assists
    /// in maintaining undo / redo chain.
    /// </summary>
    public interface IEditJournal : IEnumerable<EditRecord>
    {
        /// <summary>
        /// Gets the last good record index.
        /// </summary>
        int LastRecordIndex { get; }

        /// <summary>
        /// Gets a boolean value indicating whether the document can be redone.
        /// </summary>
        bool Redoable { get; }

        /// <summary>
        /// Gets a boolean value indicating whether the document can be undone.
        /// </summary>
        bool Undoable { get; }

        /// <summary>
        /// Gets the count of total number of edit records.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets a spefific Edit Record depending upon the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        EditRecord this[int index] { get;}

        /// <summary>
        /// Adds an <see cref="EditRecord"/> to the <see cref="IEditJournal"/>.
        /// </summary>
        /// <param name="editRecord">The edit Record to be added in the Journal.</param>
        void AddRecord(EditRecord editRecord);

        /// <summary>
        /// Performs an Undo operation on the Journal.
        /// </summary>
        void UndoRecord();

        /// <summary>
        /// Perfroms a Redo operation on the Journal.
        /// </summary>
        void RedoRecord();

        /// <summary>
        /// Clears the current journal and edit chain.
        /// </summary>
        void Clear();
    }
}
