using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using CommonControls.Button;
using CommonControls.Forms;
using CommonControls.GroupBox;
using CommonControls.List;
using Inkjet.Configuration;
using Inkjet.Destination.IO;
using Inkjet.Destination.Properties;
using Resources = Inkjet.Destination.Properties.Resources;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.IO;
using Inkjet.Utilities;
using Application = Inkjet.DeviceSettings.Application;

namespace Inkjet.Destination.UI
{
	[DesignerCategory("form")]
	public class GetApplicationsForm : BlackFadeForm
	{
		private IContainer components = null;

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

		private CustomGroupBox customGroupBox2;

		private readonly string HomeCenterAppPath;

		private readonly string HomeCenterAppName;

		private List<Application> m_SelectedApplicationList;

		private PurposeType m_Purpose;

		private CommonControls.ListBox.CustomListBox m_SelectedProgramsListView;

		public List<Application> SelectedApplications
		{
			get
			{
				return this.m_SelectedApplicationList;
			}
		}

		public PurposeType Purpose
		{
			get
			{
				return this.m_Purpose;
			}
			set
			{
				this.m_Purpose = value;
			}
		}

		public GetApplicationsForm()
		{
			this.HomeCenterAppPath = System.Windows.Forms.Application.ExecutablePath;
			this.m_SelectedApplicationList = new List<Application>();
			this.HomeCenterAppName = Path.GetFileName(this.HomeCenterAppPath);
			this.InitializeComponent();
			this.InitializeControls();
			base.Icon = CommonControls.Properties.Resources.AiO;
			this.SelectedStateChangeHandler(this, EventArgs.Empty);
		}

		private void InitializeControls()
		{
			List<System.Windows.Forms.TreeNode> nodeList;
			GetApplications.GetAppTreeViewNodes(out nodeList);
			foreach (System.Windows.Forms.TreeNode node in nodeList)
			{
				CommonControls.List.TreeNode groupNode = new CommonControls.List.TreeNode(node.Name, node.Text);
				groupNode.Tag = node.Tag;
				groupNode.Level = node.Level;
				groupNode.Expanded = true;

				foreach (System.Windows.Forms.TreeNode childNode in node.Nodes)
				{
					CommonControls.List.TreeNode newNode = new CommonControls.List.TreeNode(childNode.Name, childNode.Text);
					newNode.Tag = childNode.Tag;
					newNode.Level = childNode.Level;
					groupNode.ChildNodes.Add(newNode);
				}
				this.m_ProgramsTreeView.Nodes.Add(groupNode);
			}
			this.m_ProgramsTreeView.ShowExpandIcon = false;
			this.m_ProgramsTreeView.ShowNodeIcon = false;
			this.m_ProgramsTreeView.ShowSeparatLine = false;
			List<Application> preferredAppList = PreferredApplicationsHelper.GetPreferredApplications();
			foreach (Application app in preferredAppList)
			{
				if (!this.HaveSelected(app) && File.Exists(app.Path.ToLower(
					System.Threading.Thread.CurrentThread.CurrentUICulture)))
				{
					this.m_SelectedApplicationList.Add(app);
				}
			}
			this.RefreshSelectedProgramListView();

			this.m_ProgramsTreeView.MouseLeave += new EventHandler(this.SelectedStateChangeHandler);
			this.m_SelectedProgramsListView.MouseLeave += new EventHandler(this.SelectedStateChangeHandler);
			this.m_SelectedProgramsListView.SelectedIndexChanged += new EventHandler(this.SelectedStateChangeHandler);
		}

		private void m_CancelButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		private void SaveApplicationListToSetting()
		{
			PreferredApplicationsHelper.SavePreferredApplications(this.m_SelectedApplicationList);
		}

		private void m_OKButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.SaveApplicationListToSetting();
				base.DialogResult = DialogResult.OK;
				base.Close();
				this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationRemoveButtonClickFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happened when click remove button.",
					3,
					this);
			}
		}

		private void m_BrowseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			fileDialog.Filter = "(*.exe)|*.exe";
			fileDialog.Multiselect = false;
			if (fileDialog.ShowDialog(this) == DialogResult.OK)
			{
				Application appInfo = new Application();
				OperatingSystem os = Environment.OSVersion;
				string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				string winPhotoPath = programFilesPath + "\\Windows Photo Gallery\\WindowsPhotoGallery.exe";
				string quicktimeFilePath = programFilesPath + "\\Windows Photo Gallery\\PhotoViewer.dll";
				// If the Windows Photo Gallery is Vista 6.0., and if the
				// PhotoViewer.dll exists, then use PhotoViewer.dll.
				if (fileDialog.FileName.ToLower() == winPhotoPath.ToLower() &&
					os.Version.Major == 6)
				{
					if (File.Exists(quicktimeFilePath))
					{
						appInfo.Path = quicktimeFilePath;
						appInfo.Nickname = Resources.WindowsPhotoGallery;
						appInfo.Filename = "PhotoViewer.dll";
					}
				}
				else
				{
					appInfo = GetApplications.PopulateApplication(fileDialog.FileName, Path.GetFileName(fileDialog.FileName));
				}

				if (FileOperator.IsSameFilePath(fileDialog.FileName, this.HomeCenterAppPath) ||
					Path.GetFileName(fileDialog.FileName).ToUpper() == this.HomeCenterAppName.ToUpper())
				{
					if (this.Purpose == PurposeType.ForDestination)
					{
						MessageForm.Show(this, Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForDestination, "<<ProductName>>", MessageBoxButtons.OK);
					}
					else if (this.Purpose == PurposeType.ForSettings)
					{
						MessageForm.Show(this, Resources.ErrorMsgGetApplicationHomeCenterAlreadyExistsForSettings, "<<ProductName>>", MessageBoxButtons.OK);
					}
					return;
				}
				if (!this.HaveSelected(appInfo))
				{
					if (this.m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
					{
						this.m_SelectedApplicationList.Add(appInfo);
						this.RefreshSelectedProgramListView();
						this.m_SelectedProgramsListView.TopItem = this.m_SelectedProgramsListView.Items[this.m_SelectedProgramsListView.Items.Count - 1];
					}
					else
					{
						MessageForm.Show(this, Resources.ErrorMsgCanNotAddMoreApplication, "<<ProductName>>", MessageBoxButtons.OK);
					}
				}
				else
				{
					MessageForm.Show(this, Resources.ErrorMsgApplicationAlreadyExists, "<<ProductName>>", MessageBoxButtons.OK);
				}
			}
		}

		private bool HaveSelected(Application app)
		{
			foreach (Application thisApp in this.m_SelectedApplicationList)
			{
				if (FileOperator.IsSameFilePath(app.Path, thisApp.Path))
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
				if (this.m_ProgramsTreeView.SelectedNode != null &&
					this.m_ProgramsTreeView.SelectedNode.Level > 0)
				{
					Application app = (Application)this.m_ProgramsTreeView.SelectedNode.Tag;

					if (HaveSelected(app) || string.IsNullOrEmpty(app.Path))
					{
						return;
					}
					if (this.m_SelectedApplicationList.Count < Properties.Settings.Default.MaxApplicationListCount)
					{
						// Normalize file name
						app.Filename = Path.GetFileName(app.Path);
						this.m_SelectedApplicationList.Add(app);
						this.RefreshSelectedProgramListView();
					}
					else
					{
						MessageForm.Show(this, Resources.ErrorMsgCanNotAddMoreApplication, "<<ProductName>>", MessageBoxButtons.OK);
					}
				}
				this.SelectedStateChangeHandler(null, null);
			}
			catch (Exception)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationAddButtonClickFailed,
					Resources.GenericError);
			}
		}

		private void m_RemoveButton_Click(object sender, EventArgs e)
		{
			try
			{
				CommonControls.ListBox.ListBoxObjectCollection selectedPrograms = this.m_SelectedProgramsListView.SelectedItems;
				if (selectedPrograms.Count == 0)
				{
					return;
				}

				foreach (ListViewItem item in selectedPrograms)
				{
					this.m_SelectedApplicationList.Remove((Application)item.Tag);
				}
				this.RefreshSelectedProgramListView();
				this.SelectedStateChangeHandler(null, null);
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationRemoveButtonClickFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happened when click remove button.",
					3,
					this);
			}
		}

		private void RefreshSelectedProgramListView()
		{
			this.m_SelectedProgramsListView.Items.Clear();
			foreach (Application app in this.m_SelectedApplicationList)
			{
				ListViewItem newItem = new ListViewItem();
				newItem.SubItems.Add(app.Nickname);
				newItem.Tag = app;
				newItem.Text = app.Nickname;
				this.m_SelectedProgramsListView.Items.Add(newItem);
			}
		}

		private void SelectedStateChangeHandler(object sender, EventArgs e)
		{
			try
			{
				bool addButtonEnabled = false;
				if (this.m_ProgramsTreeView.SelectedNode != null &&
					this.m_ProgramsTreeView.SelectedNode.Level > 0)
				{
					Application app = (Application)this.m_ProgramsTreeView.SelectedNode.Tag;

					if (!HaveSelected(app) && !string.IsNullOrEmpty(app.Path))
					{
						addButtonEnabled = true;
					}
				}
				this.m_AddButton.Enabled = addButtonEnabled;
				this.m_RemoveButton.Enabled = this.m_SelectedProgramsListView.SelectedItems.Count > 0;

				this.UpdateButtonState();
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationUpdateStatusFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happened when update button status.",
					3,
					this);
			}
		}

		private void m_MoveUpButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.m_SelectedProgramsListView.SelectedItems.Count > 0)
				{
					int currentIndex = this.m_SelectedApplicationList.IndexOf((Application)this.m_SelectedProgramsListView.SelectedItems[0].Tag);
					Application prev = this.m_SelectedApplicationList[currentIndex - 1];
					this.m_SelectedApplicationList[currentIndex - 1] = this.m_SelectedApplicationList[currentIndex];
					this.m_SelectedApplicationList[currentIndex] = prev;
					this.RefreshSelectedProgramListView();
					ListViewItem item = this.m_SelectedProgramsListView.Items[currentIndex - 1];
					this.m_SelectedProgramsListView.SelectedItems.Add(item);
					this.SelectedStateChangeHandler(null, null);
					if (this.m_SelectedProgramsListView.SelectedItems.Count > 0)
					{
						this.m_SelectedProgramsListView.TopItem = this.m_SelectedProgramsListView.SelectedItems[0];
					}
					this.m_SelectedProgramsListView.Focus();
				}
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationMoveUpButtonClickFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happened when click move up button.",
					3,
					this);
			}
		}

		private void m_MoveDownButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.m_SelectedProgramsListView.SelectedItems.Count > 0)
				{
					int currentIndex = this.m_SelectedApplicationList.IndexOf((Application)this.m_SelectedProgramsListView.SelectedItems[0].Tag);
					Application next = this.m_SelectedApplicationList[currentIndex + 1];
					this.m_SelectedApplicationList[currentIndex + 1] = this.m_SelectedApplicationList[currentIndex];
					this.m_SelectedApplicationList[currentIndex] = next;
					this.RefreshSelectedProgramListView();
					ListViewItem item = this.m_SelectedProgramsListView.Items[currentIndex + 1];
					this.m_SelectedProgramsListView.SelectedItems.Add(item);
					this.SelectedStateChangeHandler(null, null);
					if (this.m_SelectedProgramsListView.SelectedItems.Count > 0)
					{
						this.m_SelectedProgramsListView.TopItem = this.m_SelectedProgramsListView.SelectedItems[0];
					}
					this.m_SelectedProgramsListView.Focus();
				}
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationMoveDownButtonClickFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happened when click move down button.",
					3,
					this);
			}
		}

		private void m_SelectedProgramsListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(234, 242, 250)))
			{
				e.Graphics.FillRectangle(brush, e.Graphics.VisibleClipBounds);
				e.DrawText();
			}
		}

		private void m_SelectedProgramsListView_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			e.DrawDefault = true;
		}

		private void m_SelectedProgramsListView_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				if (this.m_SelectedProgramsListView.SelectedItems.Count <= 0)
				{
					return;
				}

				ListViewItem item = this.m_SelectedProgramsListView.SelectedItems[0];
				int i = this.m_SelectedProgramsListView.Items.IndexOf(item);
				Application app = this.m_SelectedApplicationList[i];
				ApplicationForm editForm = new ApplicationForm(Resources.EditNickname, app.Filename, app.Nickname);
				DialogResult result = Window.ShowDialog(editForm);
				if (result != DialogResult.OK)
				{
					return;
				}
				app.Nickname = editForm.Nickname;
				this.m_SelectedApplicationList[i] = app;
				this.RefreshSelectedProgramListView();
				this.m_SelectedProgramsListView.SelectedItems.Add(this.m_SelectedProgramsListView.Items[i]);
				this.UpdateButtonState();
			}
			catch (Exception ex)
			{
				// Show error UI to user
				ErrorHandler.Handle(
					this,
					ErrorCode.DsGetApplicationDoubleClickFailed,
					Resources.GenericError);

				// Write to Log
				LoggerManager.Write(ex,
					"Exception happend in edit application nickname.",
					3,
					this);
			}
		}

		private void m_ProgramsTreeView_SelectedNodeChanged(object sender, EventArgs e)
		{
			this.SelectedStateChangeHandler(sender, e);
		}

		private void UpdateButtonState()
		{
			int selectedIndex = -1;
			if (this.m_SelectedProgramsListView.SelectedItems.Count > 0)
			{
				selectedIndex = this.m_SelectedApplicationList.IndexOf((Application)this.m_SelectedProgramsListView.SelectedItems[0].Tag);
			}
			this.m_MoveUpButton.Enabled = (this.m_SelectedProgramsListView.SelectedItems.Count == 1 &&
				selectedIndex > 0);
			this.m_MoveDownButton.Enabled = (this.m_SelectedProgramsListView.SelectedItems.Count == 1 &&
				selectedIndex + 1 <= this.m_SelectedProgramsListView.Items.Count - 1);
			this.m_RemoveButton.Enabled = (this.m_SelectedProgramsListView.SelectedItems.Count > 0);
		}

		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(GetApplicationsForm));
			this.m_ProgramsTreeView = new CommonControls.List.TreeList();
			this.m_BrowseButton = new CustomButton();
			this.m_MainLabel = new System.Windows.Forms.Label();
			this.m_AddButton = new CustomButton();
			this.m_RemoveButton = new CustomButton();
			this.m_OKButton = new CustomButton();
			this.m_CancelButton = new CustomButton();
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
			this.m_ProgramsTreeView.AccessibleDescription = null;
			this.m_ProgramsTreeView.AccessibleName = null;
			resources.ApplyResources(this.m_ProgramsTreeView, "m_ProgramsTreeView");
			this.m_ProgramsTreeView.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.m_ProgramsTreeView.BackgroundImage = null;
			this.m_ProgramsTreeView.EnableDeselection = true;
			this.m_ProgramsTreeView.EnableKeyboardNavigation = true;
			this.m_ProgramsTreeView.Font = null;
			this.m_ProgramsTreeView.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_ProgramsTreeView.Name = "m_ProgramsTreeView";
			this.m_ProgramsTreeView.SelectedTextColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_ProgramsTreeView.TabStop = false;
			this.m_ProgramsTreeView.SelectedNodeChanged += new System.EventHandler(this.m_ProgramsTreeView_SelectedNodeChanged);
			// 
			// m_BrowseButton
			// 
			this.m_BrowseButton.AccessibleDescription = null;
			this.m_BrowseButton.AccessibleName = null;
			resources.ApplyResources(this.m_BrowseButton, "m_BrowseButton");
			this.m_BrowseButton.BackgroundImage = null;
			this.m_BrowseButton.ButtonStyle = CommonControls.Button.ButtonStyle.Normal;
			this.m_BrowseButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_BrowseButton.Name = "m_BrowseButton";
			this.m_BrowseButton.UseVisualStyleBackColor = true;
			this.m_BrowseButton.Click += new System.EventHandler(this.m_BrowseButton_Click);
			// 
			// m_MainLabel
			// 
			this.m_MainLabel.AccessibleDescription = null;
			this.m_MainLabel.AccessibleName = null;
			resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
			this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_MainLabel.Name = "m_MainLabel";
			// 
			// m_AddButton
			// 
			this.m_AddButton.AccessibleDescription = null;
			this.m_AddButton.AccessibleName = null;
			resources.ApplyResources(this.m_AddButton, "m_AddButton");
			this.m_AddButton.BackgroundImage = null;
			this.m_AddButton.ForeColor = System.Drawing.Color.Black;
			this.m_AddButton.Name = "m_AddButton";
			this.m_AddButton.UseVisualStyleBackColor = true;
			this.m_AddButton.Click += new System.EventHandler(this.m_AddButton_Click);
			// 
			// m_RemoveButton
			// 
			this.m_RemoveButton.AccessibleDescription = null;
			this.m_RemoveButton.AccessibleName = null;
			resources.ApplyResources(this.m_RemoveButton, "m_RemoveButton");
			this.m_RemoveButton.BackgroundImage = null;
			this.m_RemoveButton.ForeColor = System.Drawing.Color.Black;
			this.m_RemoveButton.Name = "m_RemoveButton";
			this.m_RemoveButton.UseVisualStyleBackColor = true;
			this.m_RemoveButton.Click += new System.EventHandler(this.m_RemoveButton_Click);
			// 
			// m_OKButton
			// 
			this.m_OKButton.AccessibleDescription = null;
			this.m_OKButton.AccessibleName = null;
			resources.ApplyResources(this.m_OKButton, "m_OKButton");
			this.m_OKButton.BackgroundImage = null;
			this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Normal;
			this.m_OKButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_OKButton.Name = "m_OKButton";
			this.m_OKButton.UseVisualStyleBackColor = true;
			this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
			// 
			// m_CancelButton
			// 
			this.m_CancelButton.AccessibleDescription = null;
			this.m_CancelButton.AccessibleName = null;
			resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
			this.m_CancelButton.BackgroundImage = null;
			this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Normal;
			this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.m_CancelButton.Name = "m_CancelButton";
			this.m_CancelButton.UseVisualStyleBackColor = true;
			this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// m_MoveDownButton
			// 
			this.m_MoveDownButton.AccessibleDescription = null;
			this.m_MoveDownButton.AccessibleName = null;
			resources.ApplyResources(this.m_MoveDownButton, "m_MoveDownButton");
			this.m_MoveDownButton.BackgroundImage = null;
			this.m_MoveDownButton.DisabledBitmap = global::Inkjet.Destination.Properties.Resources.MoveDownGray;
			this.m_MoveDownButton.DownBitmap = global::Inkjet.Destination.Properties.Resources.MoveDownGray;
			this.m_MoveDownButton.Font = null;
			this.m_MoveDownButton.HighlightBitmap = null;
			this.m_MoveDownButton.Name = "m_MoveDownButton";
			this.m_MoveDownButton.ShowTooltip = true;
			this.m_MoveDownButton.TabStop = false;
			this.m_MoveDownButton.UpBitmap = global::Inkjet.Destination.Properties.Resources.MoveDown;
			this.m_MoveDownButton.UseVisualStyleBackColor = true;
			this.m_MoveDownButton.Click += new System.EventHandler(this.m_MoveDownButton_Click);
			// 
			// m_MoveUpButton
			// 
			this.m_MoveUpButton.AccessibleDescription = null;
			this.m_MoveUpButton.AccessibleName = null;
			resources.ApplyResources(this.m_MoveUpButton, "m_MoveUpButton");
			this.m_MoveUpButton.BackgroundImage = null;
			this.m_MoveUpButton.DisabledBitmap = global::Inkjet.Destination.Properties.Resources.MoveUpGray;
			this.m_MoveUpButton.DownBitmap = global::Inkjet.Destination.Properties.Resources.MoveUpGray;
			this.m_MoveUpButton.Font = null;
			this.m_MoveUpButton.HighlightBitmap = null;
			this.m_MoveUpButton.Name = "m_MoveUpButton";
			this.m_MoveUpButton.ShowTooltip = true;
			this.m_MoveUpButton.TabStop = false;
			this.m_MoveUpButton.UpBitmap = global::Inkjet.Destination.Properties.Resources.MoveUp;
			this.m_MoveUpButton.UseVisualStyleBackColor = true;
			this.m_MoveUpButton.Click += new System.EventHandler(this.m_MoveUpButton_Click);
			// 
			// customGroupBox1
			// 
			this.customGroupBox1.AccessibleDescription = null;
			this.customGroupBox1.AccessibleName = null;
			resources.ApplyResources(this.customGroupBox1, "customGroupBox1");
			this.customGroupBox1.BackgroundImage = null;
			this.customGroupBox1.Controls.Add(this.m_SelectedProgramsListView);
			this.customGroupBox1.Name = "customGroupBox1";
			// 
			// m_SelectedProgramsListView
			// 
			this.m_SelectedProgramsListView.AccessibleDescription = null;
			this.m_SelectedProgramsListView.AccessibleName = null;
			resources.ApplyResources(this.m_SelectedProgramsListView, "m_SelectedProgramsListView");
			this.m_SelectedProgramsListView.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.m_SelectedProgramsListView.BackgroundImage = null;
			this.m_SelectedProgramsListView.Font = null;
			this.m_SelectedProgramsListView.ForeColor = System.Drawing.Color.FromArgb(186, 189, 189);
			this.m_SelectedProgramsListView.MultiSelect = true;
			this.m_SelectedProgramsListView.Name = "m_SelectedProgramsListView";
			this.m_SelectedProgramsListView.TextStartPoint = new System.Drawing.Point(10, 2);
			this.m_SelectedProgramsListView.TopItem = null;
			this.m_SelectedProgramsListView.DoubleClick += new System.EventHandler(this.m_SelectedProgramsListView_DoubleClick);
			// 
			// customGroupBox2
			// 
			this.customGroupBox2.AccessibleDescription = null;
			this.customGroupBox2.AccessibleName = null;
			resources.ApplyResources(this.customGroupBox2, "customGroupBox2");
			this.customGroupBox2.BackgroundImage = null;
			this.customGroupBox2.Controls.Add(this.m_ProgramsTreeView);
			this.customGroupBox2.Name = "customGroupBox2";
			// 
			// GetApplicationsForm
			// 
			this.AcceptButton = this.m_OKButton;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.BackgroundImage = null;
			this.CancelButton = this.m_CancelButton;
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
			this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GetApplicationsForm";
			this.ShowInTaskbar = false;
			this.customGroupBox1.ResumeLayout(false);
			this.customGroupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Enums

		public enum PurposeType
		{
			ForSettings = 0,
			ForDestination,
		}

		#endregion
	}
}
