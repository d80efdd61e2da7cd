/*
 * Wraps an image with an edit journal so filters can be applied, undone and redone. Applying
 * filters adds one record per filter to the journal. PerformEditing then asks a new Editor to
 * rebuild the bitmap from the image and journal, marks the image edited and modified, and stores
 * flags that summarize which kinds of filter the journal holds. Undo and Redo only move the
 * journal's position and then rebuild in the same way. Bitmap change notifications from the image
 * mark it dirty in the media element tray and clear its Sent flag.
 */
namespace Inkjet.Editing {
    using System;
    using System.Collections.Generic;

    using Inkjet.Core;
    using Inkjet.Core.Media;
    using Inkjet.Core.Tray;
    using Inkjet.Editing.Filters;
    using Inkjet.Editing.Filters.Adjustment;
    using Inkjet.Editing.Filters.ColorRestoration;
    using Inkjet.Editing.Filters.Crop;
    using Inkjet.Editing.Filters.RedEye;
    using Inkjet.Core.Statistics;

    /// <summary>
    /// Edit document
    /// </summary>
    public class EditDocument : IEditDocument {
        public EditDocument(Image image) {
            Image = image;
            EditData = new EditData();
            EditJournal = new EditJournal();
            // Every bitmap change the image reports after construction runs SetDirtyElement
            // through this handler.
            Image.BitmapChanging += Image_BitmapChanging;
        }

        /// <summary>
        /// Get image
        /// </summary>
        public Image Image { get; private set; }

        #region IEditDocument Members

        /// <summary>
        /// EditData to get data in the original image during editing
        /// </summary>
        public EditData EditData { get; private set; }

        /// <summary>
        /// EditJournal
        /// </summary>
        public IEditJournal EditJournal { get; private set; }

        /// <summary>
        /// Whether to redo
        /// </summary>
        public bool Redoable { get { return EditJournal.Redoable; } }

        /// <summary>
        /// Whether to undo
        /// </summary>
        public bool Undoable { get { return EditJournal.Undoable; } }

        /// <summary>
        /// Filter applies
        /// </summary>
        /// <param name="filter">filter</param>
        public void Apply(IEditFilter filter) { Apply(new IEditFilter[] { filter }); }

        /// <summary>
        /// Filter applies
        /// </summary>
        /// <param name="filters">filter</param>
        public void Apply(IEnumerable<IEditFilter> filters) {
            // The sequence is enumerated only once, so a counter replaces a size query; i stays 0
            // for an empty sequence.
            var i = 0;
            var hasCropFilter = false; // when crop filter has applied, face points are deleted.
            foreach (var filter in filters) {
                // Each record pairs the filter with the EditData.CloneData() result taken when the
                // record is made; AddRecord also discards any undone records past the current
                // position.
                var editRecord = new EditRecord(EditData.CloneData(), filter);
                EditJournal.AddRecord(editRecord);
                
                if (filter is CropFilter) {
                    hasCropFilter = true;
                }
                i++;
            }
            // With no filters the journal is unchanged, so nothing is rebuilt and the face points
            // are kept.
            if (i == 0) {
                return ;
            }
            PerformEditing();

            // Face points are cleared after the rebuild, and only if at least one filter in this
            // call was a CropFilter.
            if (hasCropFilter) {
                EditData.FacePoints = null; // face point delete.
            }
        }

        /// <summary>
        /// Undo filter
        /// </summary>
        public void Undo() {
            if (Undoable == false) {
                return ;
            }
            EditJournal.UndoRecord();
            PerformEditing();
        }

        /// <summary>
        /// Redo filter
        /// </summary>
        public void Redo() {
            if (Redoable == false) {
                return ;
            }
            EditJournal.RedoRecord();
            PerformEditing();
        }

        #endregion

        /// <summary>
        /// Edit the document and redraw the image
        /// </summary>
        private void PerformEditing() {
            IEditor editor = new Editor();
            var bitmap = editor.Edit(Image, EditJournal);
            Image.Bitmap = bitmap;
            Image.IsEdited = true;
            Image.IsModified = true;
            // A new parameter object is built on each call, so flags set by earlier calls do not
            // carry over.
            ImageEditParameter imgParam = new ImageEditParameter();
            // Scans every stored record from 0 to Count - 1. The else-if chain sets at most one
            // flag per record, and an AdjustImageFilter sets its flag only when KptOperation is
            // Apply.
            for (int i = 0; i < EditJournal.Count; i++) {
                if (EditJournal[i].EditFilter is AdjustImageFilter) {
                    if ((EditJournal[i].EditFilter as AdjustImageFilter).KptOperation == KptOperation.Apply) {
                        imgParam.VelnetoPerfectTouch = true;
                    }
                } else if (EditJournal[i].EditFilter is AdjustBrightnessFilter) {
                    imgParam.BrightnessAdjusted = true;
                } else if (EditJournal[i].EditFilter is ColorRestorationFilter) {
                    imgParam.ColorRestoration = true;
                } else if (EditJournal[i].EditFilter is AdjustContrastFilter) {
                    imgParam.ContrastAdjusted = true;
                } else if (EditJournal[i].EditFilter is RedEyeFilter) {
                    imgParam.RedEyeFix = true;
                } else if (EditJournal[i].EditFilter is AdjustSaturationFilter) {
                    imgParam.SaturationAdjusted = true;
                }
            }
            Image.Properties["ImageEditParameter"] = imgParam;
        }

        private void Image_BitmapChanging(object sender, EventArgs e) { SetDirtyElement(); }

        private void SetDirtyElement() {
            // The tray is fetched from the service locator on each change rather than kept in a
            // field.
            IMediaElementTray mediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            mediaElementTray.Dirty(Image);
            Image.Sent = false;
        }
    }
}
