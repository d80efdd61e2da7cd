/*
 * Lets the user build an ordered list of preferred applications, either from a tree of known
 * programs or by browsing to an .exe file, and saves it when OK is pressed. The constructor copies
 * the nodes from GetApplications into the TreeList and seeds the list from the saved preferences.
 * m_SelectedApplicationList is the one record of the choices. Every change to it is followed by
 * RefreshSelectedProgramListView, which rebuilds the list box in the same order, so a list box
 * index always matches a list index. After each change, SelectedStateChangeHandler and
 * UpdateButtonState recompute which buttons are enabled. OK saves the list through
 * PreferredApplicationsHelper; Cancel closes without saving.
 */
namespace Inkjet.Tools
{
    using System;
    using System.Windows.Forms;
    using Inkjet.DeviceSettings;
    using System.IO;
    using System.Collections.Generic;
    using CommonControls.Forms;
    using CommonControls.ListBox;
    using Inkjet.Destination.IO;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Core;
    using Inkjet.IO;
    using CommonControls.Properties;
    using System.Drawing;
    using System.Threading;
    using Inkjet.Diagnostics;
    using Inkjet.Utilities;
    using Application = Inkjet.DeviceSettings.Application;

    /// <summary>
    /// Dialog for choosing the preferred applications.
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public partial class GetApplicationsForm:CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Ordered selection that every add, remove, move and rename works on; list box items are
        /// rebuilt from it and carry its objects in their Tag.
        /// </summary>
        private List<Application> m_SelectedApplicationList;

        /// <summary>
        /// Returns the form's own list, not a copy, so a caller reading it after the dialog closes
        /// sees the final order, and changes made by the caller reach the form's state.
        /// </summary>
        public List<Application> SelectedApplications
        {
            get { return m_SelectedApplicationList; }
        }

        /// <summary>
        /// File name of the running executable; Browse compares it case-insensitively to reject
        /// picking this program, even a copy of it at another path.
        /// </summary>
        private readonly string HomeCenterAppName;
        /// <summary>
        /// Full path of the running executable, compared with FileOperator.IsSameFilePath in
        /// Browse.
        /// </summary>
        private readonly string HomeCenterAppPath;

        /// <summary>
        /// Purpose type of window.
        /// </summary>
        public enum PurposeType
        {
            /// <summary>Window for settings</summary>
            ForSettings,
            /// <summary>Window for destination</summary>
            ForDestination
        };

        /// <summary>
        /// Chooses which message Browse shows when the running program is picked; if never set it
        /// holds ForSettings, the enum's zero value.
        /// </summary>
        private PurposeType m_Purpose;

        /// <summary>
        /// Get or set the purpose of GetApplicationsForm window
        /// </summary>
        public PurposeType Purpose
        {
            get { return m_Purpose; }
            set { m_Purpose = value; }
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public GetApplicationsForm()
        {
            // Read-only fields can only be assigned here, and the name below is derived from this
            // path, so the path must be set first.
            HomeCenterAppPath = System.Windows.Forms.Application.ExecutablePath;
            // Initialize member(s).
            m_SelectedApplicationList = new List<Application>();
            HomeCenterAppName = Path.GetFileName(HomeCenterAppPath);

            // Initialize GUI.
            this.InitializeComponent();

            // Initialize controls.
            this.InitializeControls();

            // The icon is set after InitializeComponent, so it replaces any icon the designer
            // resources applied.
            this.Icon = CommonControls.Properties.Resources.AiO;

            //Init button status.
            SelectedStateChangeHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initialize controls.
        /// </summary>
        private void InitializeControls()
        {
            //Set treeview of program.
            List<TreeNode> appTreeNodes;
            // Fills appTreeNodes with the standard tree nodes; each top-level node and its direct
            // children are then copied into TreeList nodes.
            GetApplications.GetAppTreeViewNodes(out appTreeNodes);
            foreach (TreeNode appTreeNode in appTreeNodes)
            {
                CommonControls.List.TreeNode root = new CommonControls.List.TreeNode(appTreeNode.Name, appTreeNode.Text);
                // Tag and Level are carried over because Add and the button-state logic treat
                // nodes with Level > 0 as programs and cast their Tag to Application.
                root.Tag = appTreeNode.Tag;
                root.Level = appTreeNode.Level;
                // Roots are expanded because the expand icon is hidden below, so every program is
                // visible at once.
                root.Expanded = true;
                foreach (TreeNode node in appTreeNode.Nodes)
                {
                    // Only one level of children is copied; nodes nested deeper in appTreeNode are
                    // not carried into the TreeList.
                    CommonControls.List.TreeNode childNode = new CommonControls.List.TreeNode(node.Name, node.Text);
                    childNode.Tag = node.Tag;
                    childNode.Level = node.Level;
                    root.ChildNodes.Add(childNode);
                }

                m_ProgramsTreeView.Nodes.Add(root);
            }

            //Set style.
            m_ProgramsTreeView.ShowExpandIcon = false;
            // Together with the expand icon, node icons and separator lines are turned off,
            // leaving a flat text list.
            m_ProgramsTreeView.ShowNodeIcon = false;
            m_ProgramsTreeView.ShowSeparatLine = false;

            //Set user pereference programs.
            List<Application> apps = PreferredApplicationsHelper.GetPreferredApplications();
            // Saved preferences are filtered as they load: an entry whose path is already in the
            // list is dropped, as is one whose file no longer exists. The MaxApplicationListCount
            // limit is not applied here, only when adding.
            foreach (Application app in apps)
            {
                if (!this.HaveSelected(app) && File.Exists(app.Path.ToLower(Thread.CurrentThread.CurrentUICulture)))
                {
                    m_SelectedApplicationList.Add(app);
                }
            }
            // The list box starts empty, so it has to be built once here after the saved entries
            // are loaded.
            RefreshSelectedProgramListView();

            // Wire events.
            this.m_ProgramsTreeView.MouseLeave += new EventHandler(this.SelectedStateChangeHandler);
            // Button states are re-evaluated when the mouse leaves either control and whenever the
            // list box selection changes.
            this.m_SelectedProgramsListView.MouseLeave += new EventHandler(this.SelectedStateChangeHandler);
            this.m_SelectedProgramsListView.SelectedIndexChanged += new EventHandler(this.SelectedStateChangeHandler);
        }

        /// <summary>
        /// Closes without saving; m_SelectedApplicationList keeps any unsaved edits, but the stored
        /// preferences are untouched.
        /// </summary>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// Persists the current order and nicknames of the whole list, replacing what was saved
        /// before.
        /// </summary>
        private void SaveApplicationListToSetting()
        {
            PreferredApplicationsHelper.SavePreferredApplications(m_SelectedApplicationList);
        }

        /// <summary>
        /// The list is saved before the result is set, so if saving throws, the dialog stays open.
        /// The error is passed to the registered IErrorHandler, if there is one, and logged.
        /// </summary>
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                SaveApplicationListToSetting();
                this.DialogResult = DialogResult.OK;
                this.Close();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.RemoveApplicationFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(ex, "Exception happened when click remove button.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Event handler for click event of Browse button.
        /// </summary>
        private void m_BrowseButton_Click(object sender, EventArgs e)
        {
            // Single .exe selection, starting in the Program Files folder.
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            openFileDlg.Filter = "(*.exe)|*.exe";
            openFileDlg.Multiselect = false;
            if (openFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                Application app = new Application();
                OperatingSystem osInfo = System.Environment.OSVersion;
                string sProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // Both paths sit in the same Windows Photo Gallery folder under Program Files and
                // are compared case-insensitively with the chosen file below.
                string sPhotoViewerPath = sProgramFiles + @"\Windows Photo Gallery\WindowsPhotoGallery.exe";
                string sPhotoViewerMeritexisPath = sProgramFiles + @"\Windows Photo Gallery\PhotoViewer.dll";
                //Special case: If the select file is not exist on xp,use the Windows Photo Gallery under vista.
                if (openFileDlg.FileName.ToLower() == sPhotoViewerPath.ToLower() && osInfo.Version.Major == 6)
                {
                    // When Windows Photo Gallery's exe is chosen on an OS with major version 6,
                    // the entry points at PhotoViewer.dll in the same folder, provided that file
                    // exists, with the resource nickname and a fixed Filename.
                    if (File.Exists(sPhotoViewerMeritexisPath))
                    {
                        app.Path = sPhotoViewerMeritexisPath;
                        app.Nickname = Properties.Resources.WindowsPhotoGallery;
                        app.Filename = "PhotoViewer.dll";
                    }
                }
                else
                {
                    // For every other file, PopulateApplication builds the entry from the full
                    // path and its file name, e.g. "C:\Tools\app.exe" and "app.exe".
                    app = GetApplications.PopulateApplication(openFileDlg.FileName, Path.GetFileName(openFileDlg.FileName));
                }
                //If select the application of home center,give the error message.
                if (FileOperator.IsSameFilePath(openFileDlg.FileName, HomeCenterAppPath)
                    || Path.GetFileName(openFileDlg.FileName).ToUpper() == this.HomeCenterAppName.ToUpper())
                {
                    // The message text depends on Purpose; either way the method returns without
                    // adding.
                    if (m_Purpose == PurposeType.ForDestination)
                    {
                        MessageForm.Show(this,
                            Properties.Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForDestination,
                            Properties.Resources.ProductName,
                            MessageBoxButtons.OK);
                    }
                    else if (m_Purpose == PurposeType.ForSettings)
                    {
                        MessageForm.Show(this,
                            Properties.Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForSettings,
                            Properties.Resources.ProductName,
                            MessageBoxButtons.OK);
                    }
                    return;
                }

                //If not have selected.
                if (!this.HaveSelected(app))
                {
                    // A full list blocks the add; e.g. with a limit of 10 and 10 entries, the
                    // "cannot add more" message is shown instead.
                    if (m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
                    {
                        m_SelectedApplicationList.Add(app);
                        this.RefreshSelectedProgramListView();
                        // Scrolls to the new entry, which RefreshSelectedProgramListView placed
                        // last.
                        m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.Items[m_SelectedProgramsListView.Items.Count - 1];
                    }
                    //The count of added program greater than the max program,give the error message.
                    else
                    {
                        MessageForm.Show(this,
                            Properties.Resources.ErrorMsgCanNotAddMoreApplication,
                            Properties.Resources.ProductName,
                            MessageBoxButtons.OK);
                    }
                }
                //if have selected,give the error message.
                else
                {
                    MessageForm.Show(this,
                        Properties.Resources.ErrorMsgApplicationAlreadyExists,
                        Properties.Resources.ProductName,
                        MessageBoxButtons.OK);
                }

            }
        }

        /// <summary>
        /// Go through the application list to judge if the application have selected.
        /// </summary>
        /// <param name="app">Application to be judged.</param>
        /// <returns>True if the application is already in the selected list.</returns>
        private bool HaveSelected(Application app)
        {
            // Duplicates are found by file path through FileOperator.IsSameFilePath, not by
            // nickname or object, so one exe can appear only once whatever its nickname. An empty
            // list returns false.
            foreach (Application appTemp in m_SelectedApplicationList)
            {
                if (FileOperator.IsSameFilePath(app.Path, appTemp.Path))
                {
                    return true;
                }
            }
            return false;
        }

        private void m_AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only nodes below the top level count as programs; a top-level selection or no
                // selection skips the add and just refreshes button states.
                if (m_ProgramsTreeView.SelectedNode != null && m_ProgramsTreeView.SelectedNode.Level > 0)
                {
                    Application selectedApp = (Application)m_ProgramsTreeView.SelectedNode.Tag;
                    // A program already in the list, or one with no path, is ignored silently; the
                    // Add button is normally disabled in these cases too.
                    if (this.HaveSelected(selectedApp) || string.IsNullOrEmpty(selectedApp.Path))
                    {
                        return;
                    }
                    if (m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
                    {
                        // Filename is derived from the path, e.g. "C:\X\viewer.exe" gives
                        // "viewer.exe"; the nickname editor later shows it.
                        selectedApp.Filename = Path.GetFileName(selectedApp.Path);
                        // The node's own Application object from Tag is added, so later nickname
                        // edits change the object the tree node also holds.
                        m_SelectedApplicationList.Add(selectedApp);
                        this.RefreshSelectedProgramListView();
                    }
                    else
                    {

                        MessageForm.Show(this,
                            Properties.Resources.ErrorMsgCanNotAddMoreApplication,
                            Properties.Resources.ProductName,
                            MessageBoxButtons.OK);
                    }
                }
                // Re-evaluates the buttons; the handler ignores its arguments, so nulls are fine.
                SelectedStateChangeHandler(null, null);
            }
            catch (Exception)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.AddApplicationFailure,
                      Properties.Resources.GenericError);
                }
            }
        }

        /// <summary>
        /// Event handler for click event of Remove button.
        /// </summary>
        private void m_RemoveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Every selected item is removed, not only the first; each removal matches the
                // Application stored in the item's Tag.
                ListBoxObjectCollection selectedApps = m_SelectedProgramsListView.SelectedItems;
                if (selectedApps.Count == 0)
                {
                    return;
                }
                foreach (ListViewItem listItem in selectedApps)
                {
                    m_SelectedApplicationList.Remove((Application)listItem.Tag);
                }
                // Removal clears the selection, so Remove and the move buttons become disabled in
                // the state update that follows.
                this.RefreshSelectedProgramListView();
                SelectedStateChangeHandler(null, null);
            }
            catch (Exception exc)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.RemoveApplicationFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(exc, "Exception happened when click remove button.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Refresh selected program list view.
        /// </summary>
        private void RefreshSelectedProgramListView()
        {
            // Rebuilds the list box from scratch in list order, which discards its selection;
            // callers that keep a selection reselect by index afterwards.
            m_SelectedProgramsListView.Items.Clear();
            foreach (Application app in m_SelectedApplicationList)
            {
                ListViewItem item = new ListViewItem();
                // Both the item text and its one extra sub-item show the nickname; Tag keeps the
                // Application so handlers can map an item back to the list.
                item.SubItems.Add(app.Nickname);
                item.Tag = app;
                item.Text = app.Nickname;
                m_SelectedProgramsListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Add is enabled only for a program node with a path that is not in the list yet. Remove
        /// is enabled whenever anything is selected. UpdateButtonState then sets the move buttons.
        /// Failures are reported and logged rather than thrown.
        /// </summary>
        private void SelectedStateChangeHandler(object sender, EventArgs e)
        {
            try
            {
                bool addState = false;
                if (m_ProgramsTreeView.SelectedNode != null && m_ProgramsTreeView.SelectedNode.Level > 0)
                {
                    Application app = (Application)m_ProgramsTreeView.SelectedNode.Tag;
                    if (!this.HaveSelected(app) && !string.IsNullOrEmpty(app.Path))
                    {
                        addState = true;
                    }
                }
                m_AddButton.Enabled = addState;
                m_RemoveButton.Enabled = m_SelectedProgramsListView.SelectedItems.Count > 0;

                //Update button state.
                UpdateButtonState();
            }
            catch (Exception exc)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.UpdateButtonStateFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(exc, "Exception happened when update button status.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Event handler for click event of Move Up button.
        /// </summary>
        private void m_MoveUpButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_SelectedProgramsListView.SelectedItems.Count > 0)
                {
                    // Only the first selected item moves. UpdateButtonState enables this button
                    // only for a single selection not at index 0. E.g. [A,B,C] with B at 1 becomes
                    // [B,A,C].
                    int selectedIndex = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
                    Application app = m_SelectedApplicationList[selectedIndex - 1];
                    m_SelectedApplicationList[selectedIndex - 1] = m_SelectedApplicationList[selectedIndex];
                    m_SelectedApplicationList[selectedIndex] = app;
                    this.RefreshSelectedProgramListView();
                    // The rebuild cleared the selection, so the moved item is reselected at its
                    // new index, scrolled into view and given focus to keep moving with repeated
                    // clicks.
                    ListViewItem item = m_SelectedProgramsListView.Items[selectedIndex - 1];
                    this.m_SelectedProgramsListView.SelectedItems.Add(item);
                    SelectedStateChangeHandler(null, null);
                    if (m_SelectedProgramsListView.SelectedItems.Count > 0)
                    {
                        m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.SelectedItems[0];
                    }
                    m_SelectedProgramsListView.Focus();

                }
            }
            catch (Exception exc)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.MoveUpApplicationFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(exc, "Exception happened when click move up button.", LogCategory.Error, this);
            }

        }

        /// <summary>
        /// Event handler for click event of Move Down button.
        /// </summary>
        private void m_MoveDownButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_SelectedProgramsListView.SelectedItems.Count > 0)
                {
                    // Mirror of Move Up: the button is enabled only for a single selection before
                    // the last item. E.g. [A,B,C] with B at 1 becomes [A,C,B], and item 2 is
                    // reselected.
                    int selectedIndex = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
                    Application app = m_SelectedApplicationList[selectedIndex + 1];
                    m_SelectedApplicationList[selectedIndex + 1] = m_SelectedApplicationList[selectedIndex];
                    m_SelectedApplicationList[selectedIndex] = app;
                    this.RefreshSelectedProgramListView();
                    // The moved entry's new position is selectedIndex + 1, which is reselected
                    // after the rebuild.
                    ListViewItem item = m_SelectedProgramsListView.Items[selectedIndex + 1];
                    this.m_SelectedProgramsListView.SelectedItems.Add(item);
                    SelectedStateChangeHandler(null, null);
                    if (m_SelectedProgramsListView.SelectedItems.Count > 0)
                    {
                        m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.SelectedItems[0];
                    }
                    m_SelectedProgramsListView.Focus();

                }
            }
            catch (Exception exc)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.MoveDownApplicationFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(exc, "Exception happened when click move down button.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Fills the whole visible header area with a light background, then draws the header text
        /// the default way on top.
        /// </summary>
        private void m_SelectedProgramsListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (SolidBrush backgroundBrush = new SolidBrush(Color.FromArgb(234, 242, 250)))
            {
                e.Graphics.FillRectangle(backgroundBrush, e.Graphics.VisibleClipBounds);
                e.DrawText();
            }
        }

        /// <summary>
        /// Items are drawn by the control's default rendering.
        /// </summary>
        private void m_SelectedProgramsListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Event handler for Edit NickName of application.
        /// </summary>
        private void m_SelectedProgramsListView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (m_SelectedProgramsListView.SelectedItems.Count <= 0)
                {
                    return;
                }
                // The list box index is also the list index because the box is rebuilt from the
                // list in order; only the first selected item is edited.
                ListViewItem selectListViewItem = m_SelectedProgramsListView.SelectedItems[0];
                int selectIndex = m_SelectedProgramsListView.Items.IndexOf(selectListViewItem);
                Application app = m_SelectedApplicationList[selectIndex];
                // The editor shows the file name and current nickname; anything but OK leaves the
                // entry unchanged.
                ApplicationForm appForm = new ApplicationForm(Properties.Resources.EditNickname, app.Filename, app.Nickname);
                DialogResult result = Window.ShowDialog(appForm);
                if (result != DialogResult.OK)
                {
                    return;
                }

                // The nickname is changed on the shared Application object, then the box is
                // rebuilt and the edited item reselected, since the rebuild drops the selection.
                app.Nickname = appForm.Nickname;
                m_SelectedApplicationList[selectIndex] = app;
                this.RefreshSelectedProgramListView();
                this.m_SelectedProgramsListView.SelectedItems.Add(m_SelectedProgramsListView.Items[selectIndex]);
                UpdateButtonState();
            }
            catch (Exception exc)
            {
                IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
                if (errorHandler != null)
                {
                    errorHandler.HandleError(this,
                      ErrorCode.EditApplicationNicknameFailure,
                      Properties.Resources.GenericError);
                }

                LoggerManager.Write(exc, "Exception happend in edit application nickname.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Tree selection changes go through the same state logic as the list box events.
        /// </summary>
        private void m_ProgramsTreeView_SelectedNodeChanged(object sender, EventArgs e)
        {
            SelectedStateChangeHandler(sender, e);
        }

        /// <summary>
        /// Update the state of button.
        /// </summary>
        private void UpdateButtonState()
        {
            // -1 stands for no selection, which disables both move buttons through the conditions
            // below.
            int selectedIndex = -1;
            if (m_SelectedProgramsListView.SelectedItems.Count > 0)
            {
                selectedIndex = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
            }

            // Both move buttons need exactly one selected item. Up also needs a previous entry;
            // Down needs a next one. E.g. with 3 items at index 2, 3 <= 2 fails, so Down is
            // disabled.
            m_MoveUpButton.Enabled = m_SelectedProgramsListView.SelectedItems.Count == 1 && selectedIndex > 0;
            m_MoveDownButton.Enabled = m_SelectedProgramsListView.SelectedItems.Count == 1 && selectedIndex + 1 <= m_SelectedProgramsListView.Items.Count - 1;
            m_RemoveButton.Enabled = m_SelectedProgramsListView.SelectedItems.Count > 0;
        }
    }
}
