/*
 * Shows a dialog where the user builds an ordered list of applications from a category tree or by
 * browsing for an executable, then saves that list to the device settings. On construction, the
 * tree is filled from GetApplications, and the working list is loaded from DeviceSettings, keeping
 * only entries whose file exists and whose path is not already in the list. Add, Browse, Remove
 * and the move buttons change m_SelectedApplicationList. Each change is followed by
 * RefreshSelectedProgramListView, which rebuilds the list box, and by SelectedStateChangeHandler,
 * which sets which buttons are enabled. OK compares the working list with the snapshot taken at
 * load and writes it back only when they differ, after dropping HomeCenter and any file no longer
 * on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using CommonControls;
using CommonControls.Button;
using CommonControls.List;
using CommonControls.ListBox;
using CommonControls.Forms;
using CommonControls.TextBox;
using CommonControls.GroupBox;
using Inkjet.DeviceSettings;
using Inkjet.Utilities;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Application = Inkjet.DeviceSettings.Application;
using TreeNode = CommonControls.List.TreeNode;

namespace Essentials.Package
{
	[DesignerCategory("form")]
	public class GetApplicationsForm : CommonControls.Forms.BlackFadeForm
	{
		#region Fields And Properties

		private System.ComponentModel.IContainer components;
		private TreeList m_ProgramsTreeView;
		private CustomButton m_BrowseButton;
		private Label m_MainLabel;
		private CustomButton m_AddButton;
		private CustomButton m_RemoveButton;
		private CustomButton m_OKButton;
		private CustomButton m_CancelButton;
		private BitmapButton m_MoveUpButton;
		private BitmapButton m_MoveDownButton;
		private CustomGroupBox customGroupBox1;
		private CustomListBox m_SelectedProgramsListView;
		private CustomGroupBox customGroupBox2;
		/// <summary>
		/// Full path of the running executable. It is passed to DeviceSettings to exclude it from
		/// the loaded list, and Browse compares against it to refuse adding it.
		/// </summary>
		readonly private string HomeCenterAppPath;
		/// <summary>
		/// File name of the running executable. Browse compares it case-insensitively, so a file
		/// with the same name in any other folder is refused too.
		/// </summary>
		readonly private string HomeCenterAppName;
		/// <summary>
		/// Holds the list read from settings at load. SaveApplicationListToSetting clears it and
		/// reuses it as the filtered list that is written back.
		/// </summary>
		private Collection<Application> m_ScanToApplications;
		/// <summary>
		/// Working list the user edits. Its order is the display and saved order, and it is the
		/// list the SelectedApplications property returns.
		/// </summary>
		private List<Application> m_SelectedApplicationList;
		/// <summary>
		/// Snapshot of every entry read from settings, including ones the load filter dropped.
		/// IsSameAppList compares against it to decide whether anything needs saving.
		/// </summary>
		private List<Application> m_SelectedAppListBackup;
		/// <summary>
		/// Returns the live working list whatever the dialog result, so edits made before Cancel
		/// are still visible here; callers should check DialogResult.
		/// </summary>
		public List<Application> SelectedApplications
		{
			get
			{
				return m_SelectedApplicationList;
			}
		}

		/// <summary>
		/// Only used by Browse to choose which message to show when the user picks HomeCenter
		/// itself.
		/// </summary>
		private PurposeType m_Purpose;
		public PurposeType Purpose
		{
			get
			{
				return m_Purpose;
			}
			set
			{
				m_Purpose = value;
			}
		}
		// This enum is used to get the usage for the application selection window.
		public enum PurposeType
		{
			ForSettings,                             // For the Program Configure/Essentials window.
			ForDestination                              // For the user to select the applications for Destination.
		};
		#endregion //Fields And Properties

		#region Constructor and Disposer
		public GetApplicationsForm()
		{
			// Must be set before InitializeControls runs, because that method passes this path to
			// DeviceSettings.
			HomeCenterAppPath = System.Windows.Forms.Application.ExecutablePath;
			m_ScanToApplications = new Collection<Application>();
			m_SelectedApplicationList = new List<Application>();
			m_SelectedAppListBackup = new List<Application>();
			// Used to remove the HomeCenter application from the application list.
			HomeCenterAppName = Path.GetFileName(HomeCenterAppPath);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeControls();
			Icon = global::Essentials.Package.Properties.Resources.AiO;
			// Sets the initial button states. With nothing selected in either control, Add,
			// Remove, Move Up and Move Down all start disabled.
			SelectedStateChangeHandler(this, EventArgs.Empty);
		}
		/// <summary>
		/// Disposes the designer component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion //Constructor and Disposer

		#region Event Handlers
		/// <summary>
		/// Loads the programs available for scan. This happens when
		/// the user wants to configure the scan to destination settings.
		/// </summary>
		private void InitializeControls()
		{
			// Prepare the ProgramsTreeView, part 1
			List<System.Windows.Forms.TreeNode> itemTmps;
			// Copies each WinForms category node and its direct children into TreeList nodes,
			// keeping Name, Text, Tag and Level. Only two levels are copied. Child nodes (Level >
			// 0) are expected to carry an Application in Tag, which the Add handlers cast.
			GetApplications.GetAppTreeViewNodes(out itemTmps);
			foreach (System.Windows.Forms.TreeNode tmpCategory in itemTmps)
			{
				TreeNode root = new TreeNode(tmpCategory.Name, tmpCategory.Text);
				root.Tag = tmpCategory.Tag;
				root.Level = tmpCategory.Level;
				root.Expanded = true;
				foreach (System.Windows.Forms.TreeNode tmpApp in tmpCategory.Nodes)
				{
					TreeNode child = new TreeNode(tmpApp.Name, tmpApp.Text);
					child.Tag = tmpApp.Tag;
					child.Level = tmpApp.Level;
					root.ChildNodes.Add(child);
				}
				m_ProgramsTreeView.Nodes.Add(root);
			}
			m_ProgramsTreeView.ShowExpandIcon = false;
			m_ProgramsTreeView.ShowNodeIcon = false;
			m_ProgramsTreeView.ShowSeparatLine = false;
			// Prepare the m_SelectedApplicationList list.
			m_ScanToApplications = DeviceSettings.GetScanToApplicationsExceptThese(HomeCenterAppPath);
			foreach (Application app in m_ScanToApplications)
			{
				m_SelectedAppListBackup.Add(app);
				// An entry is added to the working list only if no earlier entry has the same path
				// and its file exists. The backup still gets every entry. For example, if settings
				// hold 3 apps and one is missing on disk, the working list has 2 and the backup
				// has 3, so OK will save even with no user edits.
				if ((!HaveSelected(app)) && File.Exists(app.Path.ToLower((Thread.CurrentThread.CurrentUICulture))))
				{
					m_SelectedApplicationList.Add(app);
				}
			}
			// After adding applications, RefreshSelectedListView() is need to be called to
			// update the m_SelectedProgramsListView.
			RefreshSelectedProgramListView();
			// The designer of Scan to Destination require that update the UI when cursor moves out.
			m_ProgramsTreeView.MouseLeave += new EventHandler(SelectedStateChangeHandler);
			m_SelectedProgramsListView.MouseLeave += new EventHandler(SelectedStateChangeHandler);
			m_SelectedProgramsListView.SelectedIndexChanged += new EventHandler(SelectedStateChangeHandler);
		}
		/// <summary>
		/// Closes without touching the settings. The working list keeps any edits made so far.
		/// </summary>
		void m_CancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		/// <summary>
		/// Saves the selected application list to the settings.
		/// </summary>
		private void SaveApplicationListToSetting()
		{
			// Skips the write when the working list matches the snapshot in count and in order.
			// Reordering two entries counts as a change.
			if (IsSameAppList(m_SelectedApplicationList, m_SelectedAppListBackup))
			{
				return;
			}
			// HomeCenter should never be in HomeCenter's application list.
			string homeCenterApplicationFilePath = string.Empty, cmdFuncFilePath = string.Empty;
			// Builds an Application for the installed HomeCenter and removes it from the working
			// list. List.Remove uses Application.Equals, so the removal happens only if that
			// comparison matches this newly built object.
			bool installed = Installed.HomeCenter(ref homeCenterApplicationFilePath, ref cmdFuncFilePath);
			if (installed)
			{
				Application homeCenterApp = new Application();
				homeCenterApp.Path = homeCenterApplicationFilePath;
				homeCenterApp.Nickname = GetApplications.GetFriendlyName(homeCenterApplicationFilePath);
				m_SelectedApplicationList.Remove(homeCenterApp);
			}
			// Another apply we need to filter the application list, now some of the Applications do not exists on the disk.
			m_ScanToApplications.Clear();
			foreach (Application app in m_SelectedApplicationList)
			{
				if (File.Exists(app.Path.ToLower((Thread.CurrentThread.CurrentUICulture))))
				{
					m_ScanToApplications.Add(app);
				}
			}
			DeviceSettings.SetScanToApplications(m_ScanToApplications);
		}
		/// <summary>
		/// The save happens before DialogResult is set and Close is called. If saving throws, the
		/// dialog stays open and the error is reported and logged.
		/// </summary>
		void m_OKButton_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				SaveApplicationListToSetting();
				DialogResult = DialogResult.OK;
				Close();
				Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_RemoveButtonClick, Properties.Resources.GenericError);
				LoggerManager.Write(ex, "Exception happened when click remove button.", LogLevel.Error, this);
			}
		}
		private void m_BrowseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog exeFileSelector = new OpenFileDialog();
			// The picker opens in Program Files and only lists .exe files.
			exeFileSelector.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			exeFileSelector.Filter = "(*.exe)|*.exe";
			exeFileSelector.Multiselect = false;
			if (exeFileSelector.ShowDialog(this) == DialogResult.OK)
			{
				// populate the application and fix it's name
				Application app = new Application();
				// There might be more than one Photo Gallery application on the Windows7 machine (one is 32-bit another is 64-bit).
				// Let the user choose either one of them will have problem when sending to the Photo Gallery, because it check the title of the window.
				// According to the user experience, treat these two windows to be the same when the user try to re-select any one of them.
				OperatingSystem osInfo = Environment.OSVersion;
				string programFilesFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				string photoAppFilePath32Bit = programFilesFolderPath + @"\Windows Photo Gallery\WindowsPhotoGallery.exe";
				string photoAppRegisterAppFilePath64Bit = programFilesFolderPath + @"\Windows Photo Gallery\PhotoViewer.dll";
				// On Windows major version 6, choosing the gallery executable at
				// photoAppFilePath32Bit is stored as the PhotoViewer.dll path when that dll
				// exists. Picking either file then gives the same stored path, so HaveSelected can
				// catch it as a duplicate.
				if (exeFileSelector.FileName.ToLower() == photoAppFilePath32Bit.ToLower() && osInfo.Version.Major == 6)
				{
					// If PhotoViewer.dll exists, replace the photo app path with "Windows Photo Gallery\PhotoViewer.dll"
					if (File.Exists(photoAppRegisterAppFilePath64Bit))
					{
						app.Path = photoAppRegisterAppFilePath64Bit;
						app.Nickname = Properties.Resources.WindowsPhotoGallery;
						app.Filename = "PhotoViewer.dll";
					}
				}
				else
				{
					// Any other file is turned into an Application by
					// GetApplications.PopulateApplication, using the file name as the second
					// argument.
					app = GetApplications.PopulateApplication(exeFileSelector.FileName, Path.GetFileName(exeFileSelector.FileName));
				}
				// HomeCenter and the same application should not be double added.
				if (FileOperator.IsSameFilePath(exeFileSelector.FileName, HomeCenterAppPath)
					|| Path.GetFileName(exeFileSelector.FileName).ToUpper() == HomeCenterAppName.ToUpper())
				{
					// HomeCenter is refused with a message worded for the dialog's Purpose, and
					// nothing is added.
					if (Purpose == PurposeType.ForDestination)
					{
						MessageForm.Show(this, Properties.Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForDestination, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
					}
					else if (Purpose == PurposeType.ForSettings)
					{
						MessageForm.Show(this, Properties.Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForSettings, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
					}
					return;
				}
				else if (!HaveSelected(app))
				{
					// The limit comes from the MaxApplicationListCount setting. For example, with
					// a limit of 10 and 10 entries, the add is refused with a message.
					if (m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
					{
						m_SelectedApplicationList.Add(app);
						RefreshSelectedProgramListView();
						// Scrolls so the newly appended entry, which is always the last item, is
						// visible at the top.
						m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.Items[m_SelectedProgramsListView.Items.Count - 1];
					}
					else
					{
						MessageForm.Show(this, Properties.Resources.ErrorMsgCanNotAddMoreApplication, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
					}
				}
				else
				{
					MessageForm.Show(this, Properties.Resources.ErrorMsgApplicationAlreadyExists, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
				}
			}
		}
		/// <summary>
		/// used to check whether the application is already added to the selected list.
		/// </summary>
		/// <param name="app"></param>
		/// <returns></returns>
		private bool HaveSelected(Application app)
		{
			// Duplicates are detected by path through FileOperator.IsSameFilePath, not by
			// nickname, so two entries with different names but the same file count as the same.
			foreach (Application addedApp in m_SelectedApplicationList)
			{
				if (FileOperator.IsSameFilePath(app.Path, addedApp.Path))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Adds the selected application from the tree to
		/// the selected applications list.
		/// </summary>
		private void m_AddButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Only child nodes (Level > 0) hold applications. Selecting a category node does
				// nothing.
				if ((m_ProgramsTreeView.SelectedNode != null) && (m_ProgramsTreeView.SelectedNode.Level > 0))
				{
					Application app = (Application)m_ProgramsTreeView.SelectedNode.Tag;
					// Entries already in the list and tree entries with no path are ignored
					// silently, with no message.
					if (HaveSelected(app) || string.IsNullOrEmpty(app.Path))
					{
						return;
					}
					if (m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
					{
						// Tree entries get their Filename set from the path here. Browse sets it
						// through PopulateApplication or explicitly for the dll case.
						app.Filename = System.IO.Path.GetFileName(app.Path);
						m_SelectedApplicationList.Add(app);
						RefreshSelectedProgramListView();
					}
					else
					{
						MessageForm.Show(this, Properties.Resources.ErrorMsgCanNotAddMoreApplication, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
					}
				}
				// Passes null sender and args, which the handler ignores, to refresh the button
				// states after the change.
				SelectedStateChangeHandler(null, null);
			}
			catch (Exception)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_AddButtonClick, Properties.Resources.GenericError);
			}
		}
		/// <summary>
		/// remove the app from the selected list.
		/// </summary>
		private void m_RemoveButton_Click(object sender, EventArgs e)
		{
			try
			{
				ListBoxObjectCollection selected = m_SelectedProgramsListView.SelectedItems;
				if (selected.Count == 0) return;
				foreach (ListViewItem item in selected)
				{
					// Removal goes through Application.Equals via List.Remove, so the first
					// matching entry is taken out for each selected item.
					m_SelectedApplicationList.Remove((Application)item.Tag);
				}
				RefreshSelectedProgramListView();
				SelectedStateChangeHandler(null, null);
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_RemoveButtonClick, Properties.Resources.GenericError);
				LoggerManager.Write(ex, "Exception happened when click remove button.", LogLevel.Error, this);
			}
		}
		/// <summary>
		/// Refreshes the selected applications list view.
		/// </summary>
		private void RefreshSelectedProgramListView()
		{
			//HomeCenter should not be in this list
			string homeCenterApplicationFilePath = string.Empty, cmdFuncFilePath = string.Empty;
			// The installed HomeCenter is hidden from the display only. It stays in the working
			// list until SaveApplicationListToSetting removes it.
			bool installed = Installed.HomeCenter(ref homeCenterApplicationFilePath, ref cmdFuncFilePath);
			// Rebuilds every item from the working list, so any existing selection is lost.
			// Callers that need to keep a selection must re-add it afterwards.
			m_SelectedProgramsListView.Items.Clear();
			foreach (Application app in m_SelectedApplicationList)
			{
				if (!installed || !Application.IsSameFilePath(app.Path, homeCenterApplicationFilePath))
				{
					ListViewItem newItem = new ListViewItem();
					// The nickname is stored both as a sub-item and as the item text, and Tag
					// keeps the Application so handlers can map items back to the working list.
					newItem.SubItems.Add(app.Nickname);
					newItem.Tag = app;
					newItem.Text = app.Nickname;
					m_SelectedProgramsListView.Items.Add(newItem);
				} 
			}
		}
		/// <summary>
		/// This is the EventHandler for major state changes (used to update UI).
		/// </summary>
		private void SelectedStateChangeHandler(object sender, EventArgs e)
		{
			try
			{
				// If the selected application can be added.
				bool addEnabled = false;
				// Add is enabled only when a child node with a non-empty path is selected and that
				// path is not already in the list.
				if ((m_ProgramsTreeView.SelectedNode != null) && (m_ProgramsTreeView.SelectedNode.Level > 0))
				{
					Application app = (Application)m_ProgramsTreeView.SelectedNode.Tag;
					if (!HaveSelected(app) && (!string.IsNullOrEmpty(app.Path)))
					{
						// If the selected application is not already added to the list and has a valid path, then enable the Add button.
						addEnabled = true;
					}
				}
				// Update the button of Add/Remove and MoveUp/MoveDown.
				m_AddButton.Enabled = addEnabled;
				m_RemoveButton.Enabled = (m_SelectedProgramsListView.SelectedItems.Count > 0);
				UpdateButtonState();
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_SelectStateChanged, Properties.Resources.GenericError);
				LoggerManager.Write(ex, "Exception happened when update button status.", LogLevel.Error, this);
			}
		}
		private void m_MoveUpButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_SelectedProgramsListView.SelectedItems.Count > 0)
				{
					// The selected entry swaps places with the one before it in the working list.
					// The list is then rebuilt, and the item at the new index is selected again
					// because the rebuild cleared the selection.
					int selectedIndex = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
					// Start to change the list.
					Application app = m_SelectedApplicationList[selectedIndex - 1];
					// Exchange the index
					m_SelectedApplicationList[selectedIndex - 1] = m_SelectedApplicationList[selectedIndex];
					m_SelectedApplicationList[selectedIndex] = app;
					// And refresh
					RefreshSelectedProgramListView();
					// Keep selected
					ListViewItem item = m_SelectedProgramsListView.Items[selectedIndex - 1];
					m_SelectedProgramsListView.SelectedItems.Add(item);
					// Recomputes the button states for the new position. For example, after moving
					// an entry to index 0, Move Up becomes disabled.
					SelectedStateChangeHandler(null, null);
					// Move focus to selected item.
					if (m_SelectedProgramsListView.SelectedItems.Count > 0)
					{
						m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.SelectedItems[0];
					}
					m_SelectedProgramsListView.Focus();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_MoveUpButtonClick, Properties.Resources.GenericError);
				LoggerManager.Write(ex, "Exception happened when click move up button.", LogLevel.Error, this);
			}
		}
		private void m_MoveDownButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_SelectedProgramsListView.SelectedItems.Count > 0)
				{
					// Mirror of Move Up: the entry swaps with the next one, the list is rebuilt,
					// and the item at index + 1 is selected again.
					int selectedIndex = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
					// Start to change the list.
					Application app = m_SelectedApplicationList[selectedIndex + 1];
					// Exchange the index
					m_SelectedApplicationList[selectedIndex + 1] = m_SelectedApplicationList[selectedIndex];
					m_SelectedApplicationList[selectedIndex] = app;
					// And refresh
					RefreshSelectedProgramListView();
					// Keep selected
					ListViewItem item = m_SelectedProgramsListView.Items[selectedIndex + 1];
					m_SelectedProgramsListView.SelectedItems.Add(item);
					SelectedStateChangeHandler(null, null);
					// Move focus to selected item.
					if (m_SelectedProgramsListView.SelectedItems.Count > 0)
					{
						m_SelectedProgramsListView.TopItem = m_SelectedProgramsListView.SelectedItems[0];
					}
					m_SelectedProgramsListView.Focus();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(this, ErrorCode.GetApplicationsPackage_MoveDownButtonClick, Properties.Resources.GenericError);
				LoggerManager.Write(ex, "Exception happened when click move down button.", LogLevel.Error, this);
			}
		}
		private void m_SelectedProgramsListView_DoubleClick(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// A tree selection change re-evaluates whether Add can be enabled.
		/// </summary>
		private void m_ProgramsTreeView_SelectedNodeChanged(object sender, EventArgs e)
		{
			SelectedStateChangeHandler(sender, e);
		}
		/// <summary>
		/// Updates the state of the up/down buttons based on the selected application in the list.
		/// </summary>
		void UpdateButtonState()
		{
			// Get the selected application index
			int index = -1;
			// Index is -1 when nothing is selected. Both move buttons also require exactly one
			// selected item, so a multi-selection disables them.
			if (m_SelectedProgramsListView.SelectedItems.Count > 0)
			{
				index = m_SelectedApplicationList.IndexOf((Application)m_SelectedProgramsListView.SelectedItems[0].Tag);
			}

			// Update the up and down buttons accordingly.
			m_MoveUpButton.Enabled = (m_SelectedProgramsListView.SelectedItems.Count == 1) && (index > 0);
			// Move Down is enabled only when index + 1 is not past the last item. For example,
			// with 3 items, index 1 gives 2, which is not greater than 2, so it is enabled; index
			// 2 gives 3, which is greater than 2, so it is disabled.
			m_MoveDownButton.Enabled =
				(m_SelectedProgramsListView.SelectedItems.Count == 1) && (!((index + 1) > (m_SelectedProgramsListView.Items.Count - 1)));
			//
			// Update the add/remove buttons as well.
			m_RemoveButton.Enabled = m_SelectedProgramsListView.SelectedItems.Count > 0;
		}
		// if the appList1 is the same as appList2, return true, or return false
		bool IsSameAppList(List<Application> appList1, List<Application> appList2)
		{
			// they are not the same if they do not have the same number of apps.
			if (appList1.Count != appList2.Count)
				return false;
			// also they are not the same if each app is not the same.
			for (int i = 0; i < appList1.Count; i++)
			{
				// Compares position by position with Application.Equals, so lists with the same
				// entries in a different order are treated as different.
				if (!appList2[i].Equals(appList1[i]))
				{
					return false;
				}
			}
			// they are the same else
			return true;
		}
		#endregion //Event Handlers
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetApplicationsForm));
			this.m_ProgramsTreeView = new CommonControls.List.TreeList();
			this.m_BrowseButton = new CommonControls.Button.CustomButton();
			this.m_MainLabel = new System.Windows.Forms.Label();
			this.m_AddButton = new CommonControls.Button.CustomButton();
			this.m_RemoveButton = new CommonControls.Button.CustomButton();
			this.m_OKButton = new CommonControls.Button.CustomButton();
			this.m_CancelButton = new CommonControls.Button.CustomButton();
			this.m_MoveDownButton = new CommonControls.Button.BitmapButton();
			this.m_MoveUpButton = new CommonControls.Button.BitmapButton();
			this.customGroupBox1 = new CommonControls.GroupBox.CustomGroupBox();
			this.m_SelectedProgramsListView = new CommonControls.ListBox.CustomListBox();
			this.customGroupBox2 = new CommonControls.GroupBox.CustomGroupBox();
			this.customGroupBox1.SuspendLayout();
			this.customGroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ProgramsTreeView
			// 
			resources.ApplyResources(this.m_ProgramsTreeView, "m_ProgramsTreeView");
			this.m_ProgramsTreeView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_ProgramsTreeView.EnableDeselection = true;
			this.m_ProgramsTreeView.EnableKeyboardNavigation = true;
			this.m_ProgramsTreeView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_ProgramsTreeView.Name = "m_ProgramsTreeView";
			this.m_ProgramsTreeView.SelectedTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_ProgramsTreeView.TabStop = false;
			this.m_ProgramsTreeView.SelectedNodeChanged += new System.EventHandler(this.m_ProgramsTreeView_SelectedNodeChanged);
			// 
			// m_BrowseButton
			// 
			this.m_BrowseButton.ButtonStyle = CommonControls.Button.ButtonStyle.LetterBlackButton;
			resources.ApplyResources(this.m_BrowseButton, "m_BrowseButton");
			this.m_BrowseButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_BrowseButton.Name = "m_BrowseButton";
			this.m_BrowseButton.UseVisualStyleBackColor = true;
			this.m_BrowseButton.Click += new System.EventHandler(this.m_BrowseButton_Click);
			// 
			// m_MainLabel
			// 
			resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
			this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_MainLabel.Name = "m_MainLabel";
			// 
			// m_AddButton
			// 
			resources.ApplyResources(this.m_AddButton, "m_AddButton");
			this.m_AddButton.ForeColor = System.Drawing.Color.Black;
			this.m_AddButton.Name = "m_AddButton";
			this.m_AddButton.UseVisualStyleBackColor = true;
			this.m_AddButton.Click += new System.EventHandler(this.m_AddButton_Click);
			// 
			// m_RemoveButton
			// 
			resources.ApplyResources(this.m_RemoveButton, "m_RemoveButton");
			this.m_RemoveButton.ForeColor = System.Drawing.Color.Black;
			this.m_RemoveButton.Name = "m_RemoveButton";
			this.m_RemoveButton.UseVisualStyleBackColor = true;
			this.m_RemoveButton.Click += new System.EventHandler(this.m_RemoveButton_Click);
			// 
			// m_OKButton
			// 
			this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.LetterBlackButton;
			resources.ApplyResources(this.m_OKButton, "m_OKButton");
			this.m_OKButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_OKButton.Name = "m_OKButton";
			this.m_OKButton.UseVisualStyleBackColor = true;
			this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
			// 
			// m_CancelButton
			// 
			this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.LetterBlackButton;
			this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
			this.m_CancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_MoveDownButton
			// 
			this.m_MoveDownButton.DisabledBitmap = global::Essentials.Package.Properties.Resources.MoveDownGray;
			this.m_MoveDownButton.DownBitmap = global::Essentials.Package.Properties.Resources.MoveDownGray;
			resources.ApplyResources(this.m_MoveDownButton, "m_MoveDownButton");
			this.m_MoveDownButton.HighlightBitmap = null;
			this.m_MoveDownButton.Name = "m_MoveDownButton";
			this.m_MoveDownButton.ShowTooltip = true;
			this.m_MoveDownButton.TabStop = false;
			this.m_MoveDownButton.UpBitmap = global::Essentials.Package.Properties.Resources.MoveDown;
			this.m_MoveDownButton.UseVisualStyleBackColor = true;
			this.m_MoveDownButton.Click += new System.EventHandler(this.m_MoveDownButton_Click);
			// 
			// m_MoveUpButton
			// 
			this.m_MoveUpButton.DisabledBitmap = global::Essentials.Package.Properties.Resources.MoveUpGray;
			this.m_MoveUpButton.DownBitmap = global::Essentials.Package.Properties.Resources.MoveUpGray;
			resources.ApplyResources(this.m_MoveUpButton, "m_MoveUpButton");
			this.m_MoveUpButton.HighlightBitmap = null;
			this.m_MoveUpButton.Name = "m_MoveUpButton";
			this.m_MoveUpButton.ShowTooltip = true;
			this.m_MoveUpButton.TabStop = false;
			this.m_MoveUpButton.UpBitmap = global::Essentials.Package.Properties.Resources.MoveUp;
			this.m_MoveUpButton.UseVisualStyleBackColor = true;
			this.m_MoveUpButton.Click += new System.EventHandler(this.m_MoveUpButton_Click);
			// 
			// customGroupBox1
			// 
			this.customGroupBox1.Controls.Add(this.m_SelectedProgramsListView);
			resources.ApplyResources(this.customGroupBox1, "customGroupBox1");
			this.customGroupBox1.Name = "customGroupBox1";
			// 
			// m_SelectedProgramsListView
			// 
			resources.ApplyResources(this.m_SelectedProgramsListView, "m_SelectedProgramsListView");
			this.m_SelectedProgramsListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_SelectedProgramsListView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(189)))), ((int)(((byte)(189)))));
			this.m_SelectedProgramsListView.MultiSelect = true;
			this.m_SelectedProgramsListView.Name = "m_SelectedProgramsListView";
			this.m_SelectedProgramsListView.TextStartPoint = new System.Drawing.Point(10, 2);
			this.m_SelectedProgramsListView.TopItem = null;
			this.m_SelectedProgramsListView.DoubleClick += new System.EventHandler(this.m_SelectedProgramsListView_DoubleClick);
			// 
			// customGroupBox2
			// 
			this.customGroupBox2.Controls.Add(this.m_ProgramsTreeView);
			resources.ApplyResources(this.customGroupBox2, "customGroupBox2");
			this.customGroupBox2.Name = "customGroupBox2";
			// 
			// GetApplicationsForm
			// 
			this.AcceptButton = this.m_OKButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.CancelButton = this.m_CancelButton;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.customGroupBox2);
			this.Controls.Add(this.customGroupBox1);
			this.Controls.Add(this.m_MoveDownButton);
			this.Controls.Add(this.m_MoveUpButton);
			this.Controls.Add(this.m_CancelButton);
			this.Controls.Add(this.m_OKButton);
			this.Controls.Add(this.m_RemoveButton);
			this.Controls.Add(this.m_AddButton);
			this.Controls.Add(this.m_MainLabel);
			this.Controls.Add(this.m_BrowseButton);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GetApplicationsForm";
			this.ShowInTaskbar = false;
			this.customGroupBox1.ResumeLayout(false);
			this.customGroupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
