/*
 * Keeps an ordered list of edit records with a position, LastRecordIndex, that marks the last
 * record in effect; -1 means none. Undo and redo only move that position within the list. Adding a
 * record first drops every record after the position, so a new edit ends the redo branch.
 */
namespace Inkjet.Editing {
    using System.Collections;
    using System.Collections.Generic;

    public class EditJournal : IEditJournal, IEnumerable<EditRecord> {
        private readonly List<EditRecord> m_RecordList = new List<EditRecord>();

        public EditJournal() {
            LastRecordIndex = -1;
        }

        public int LastRecordIndex { get; private set; }

        #region IEditJournal Members

        public bool Redoable { get { return LastRecordIndex < m_RecordList.Count - 1; } }

        public bool Undoable { get { return LastRecordIndex >= 0; } }

        public int Count { get { return m_RecordList.Count; } }

        public EditRecord this[int index] { get { return m_RecordList[index]; } }

        public void AddRecord(EditRecord editRecord) {
            // Example: three records with LastRecordIndex 2 are undone twice, so the index is 0.
            // RemoveRange(1, 3 - 0 - 1) drops records 1 and 2, the new record becomes index 1, and
            // Count is 2.
            if (LastRecordIndex != m_RecordList.Count - 1) {
                m_RecordList.RemoveRange(LastRecordIndex + 1, m_RecordList.Count - LastRecordIndex - 1);
            }
            m_RecordList.Add(editRecord);
            LastRecordIndex = LastRecordIndex + 1;
        }
        public void UndoRecord() {
            if (LastRecordIndex < 0) {
                return ;
            }
            LastRecordIndex = LastRecordIndex - 1;
        }
        public void RedoRecord() {
            if (LastRecordIndex >= m_RecordList.Count - 1) {
                return ;
            }
            LastRecordIndex = LastRecordIndex + 1;
        }

        #endregion

        #region IEnumerable<EditRecord> Members

        public void Clear() {
            m_RecordList.Clear();
            LastRecordIndex = -1;
        }

        public IEnumerator<EditRecord> GetEnumerator() { return m_RecordList.GetEnumerator(); }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }
}
