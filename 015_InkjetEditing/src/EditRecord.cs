/*
 * Pairs one filter with the edit data captured when it was added to the journal.
 */
namespace Inkjet.Editing {
    using Inkjet.Editing.Filters;

    public class EditRecord {
        public EditRecord(EditData editData, IEditFilter editFilter) {
            EditData = editData;
            EditFilter = editFilter;
        }

        public EditData EditData { get; private set; }
        public IEditFilter EditFilter { get; private set; }
    }
}
