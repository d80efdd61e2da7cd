/*
 * Renders the bottom navigation bar as a pool of borderless buttons inside a flow panel, one
 * button per command in the navigation service's shared list. When the service reports a new
 * workflow or a reset, the view unbinds the old pairs, grows the pool if needed and hides surplus
 * buttons. It then binds each command to a button in reverse slot order and sets the form's accept
 * and cancel buttons. A change on a command updates the text and enabled state of its button on
 * the UI thread. A click runs the bound command against the current workflow, and a guard flag
 * drops clicks that arrive while a command is still running. The view also hosts a panel
 * registered as Order3DRegion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using Inkjet.Core.Tray;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Scan.Properties;
using System.Collections.Specialized;

namespace Inkjet.NavigatorBar.Winform
{
	public class NavigatorBarView : UserControl
	{
		#region constants

		/// <summary>
		/// Buttons created up front; the pool grows past this only when a page has more commands,
		/// and is never shrunk.
		/// </summary>
		private const int InitialButtonCount = 4;

		private const int MinimumButtonWidth = 65;

		/// <summary>
		/// Right margin given to pool slot 0, the button bound to the last command.
		/// </summary>
		private const int RightMostButtonRightPadding = 9;

		#endregion

		NavigatorBarPresentationModel m_NavigatorBarViewModel;

		private readonly List<Button> m_ButtonPool = new List<Button>(InitialButtonCount);

		/// <summary>
		/// The pairs bound in the latest refresh; used to find a command's button and to unhook
		/// handlers on the next refresh.
		/// </summary>
		private readonly List<ButtonCommandMap> m_ButtonCommandList = new List<ButtonCommandMap>();

		/// <summary>
		/// Set while a clicked command runs, so further clicks are ignored until it finishes.
		/// </summary>
		private bool m_SuspendNavigateAction;

		private bool m_SuspendNavigateCommand;

		/// <summary>
		/// The service's own collection instance, captured at construction; if it was null then,
		/// every refresh does nothing.
		/// </summary>
		private ObservableObjectCollection<NavigateCommand> m_Commands;

		private INavigationService m_NavigationService;

		private IRegionManager m_RegionManager;

		private readonly object m_ObjectLock = new object();

		/// <summary>
		/// Fallback margin for each side that a command's Padding leaves at zero.
		/// </summary>
		private static readonly Padding DefaultButtonPadding = new Padding(2, 1, 3, 0);

		private IContainer components;

		private FlowLayoutPanel m_SeparatFlowLayoutPanel;

		private PictureBox m_BrandLineShadow;

		private PictureBox m_BrandLine;

		private FlowLayoutPanel m_FlowLayoutPanel;

		private SinglePanel m_Order3DSinglePanel;

		private PictureBox m_VelnetoColorTecPicBox;

		public NavigatorBarView()
		{
			InitializeComponent();
			InitilizeNavigatorBarView();
			// Must follow InitializeComponent, because CreateNavigateButton adds each button to
			// m_FlowLayoutPanel.
			InitializeButtonPool();
			m_RegionManager = ServiceLocator.Current.GetService<IRegionManager>();
			// The property-change handler deactivates this region when no commands are bound.
			m_RegionManager.CreateRegion(this.m_Order3DSinglePanel, "Order3DRegion");
		}


		public NavigatorBarPresentationModel ViewModel
		{
			get { return m_NavigatorBarViewModel; }
			set
			{
				if (m_NavigatorBarViewModel == value)
					return;
				m_NavigatorBarViewModel = value;
			}
		}

		protected bool SuspendNavigateAction
		{
			get
			{
				lock (this.m_ObjectLock)
				{
					return this.m_SuspendNavigateAction;
				}
			}
			set
			{
				lock (this.m_ObjectLock)
				{
					this.m_SuspendNavigateAction = value;
				}
			}
		}

		protected bool SuspendNavigateCommand
		{
			get
			{
				lock (this.m_ObjectLock)
				{
					return this.m_SuspendNavigateCommand;
				}
			}
			set
			{
				lock (this.m_ObjectLock)
				{
					this.m_SuspendNavigateCommand = value;
				}
			}
		}

		private void InitilizeNavigatorBarView()
		{
			Location = System.Drawing.Point.Empty;
			Dock = DockStyle.Bottom;
			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
			AnchorStyles.Right;
			m_NavigationService =
			ServiceLocator.Current.GetService<INavigationService>();
			if (m_NavigationService.Commands != null)
			{
				m_Commands = m_NavigationService.Commands;
			}
			// No initial rebuild: buttons stay hidden until the service first raises
			// CurrentWorkflow or ResetCommands.
			m_NavigationService.PropertyChanged +=
			m_NavigationService_PropertyChanged;
		}

		private void InitializeButtonPool()
		{
			for (int i = 0; i < InitialButtonCount; i++)
			{
				Button navigateButton = CreateNavigateButton();
				// Slots 0 to 3 get tab indexes 4, 3, 2, 1; each refresh assigns them the same way.
				navigateButton.TabIndex = InitialButtonCount - i;
				m_ButtonPool.Add(navigateButton);
			}
		}

		/// <summary>
		/// Rebuilds the bar from m_Commands. When the view is hosted on a form and a current page
		/// exists, it focuses the button of the page's NextCommand and makes it the form's
		/// AcceptButton. The button of CancelCommand becomes the CancelButton.
		/// </summary>
		private void SetCommands()
		{
			if (m_Commands != null)
			{
				SuspendLayout();
				ArrangeNavigateButtons();
				if (ParentForm != null && m_NavigationService.CurrentWorkflow != null && m_NavigationService.CurrentWorkflow.CurrentPage != null)
				{
					Button next = GetNavigationButton(m_NavigationService.CurrentWorkflow.CurrentPage.NextCommand);
					if (next != null) next.Focus();
					// GetNavigationButton returns null for a command not on the bar, and a null
					// here clears the form's accept button.
					ParentForm.AcceptButton = next;
					ParentForm.CancelButton = GetNavigationButton(m_NavigationService.CurrentWorkflow.CurrentPage.CancelCommand);
				}
				ResumeLayout(true);
				Refresh();
			}
		}

		public bool EnableSelectPrinter { get; set; }

		/// <summary>
		/// Order matters: the pool must be sized before BindCommands indexes it, and the panel's
		/// child order is set after binding.
		/// </summary>
		private void ArrangeNavigateButtons()
		{
			m_FlowLayoutPanel.SuspendLayout();
			ArrangeButtonList(m_Commands.Count);
			BindCommands();
			UpdateButtonSequence();
			m_FlowLayoutPanel.ResumeLayout(true);
		}

		/// <summary>
		/// Unhooks the previous commands and clears their tags so stale buttons do nothing when
		/// clicked. It then grows the pool to the command count and hides every slot at or above
		/// it. Example: 6 commands on a pool of 4 create 2 new buttons; 2 commands hide slots 2 and
		/// 3.
		/// </summary>
		private void ArrangeButtonList(int commandCount)
		{
			foreach (ButtonCommandMap map in m_ButtonCommandList)
			{
				map.Command.PropertyChanged -= Command_PropertyChanged;
				map.Button.Tag = null;
			}

			m_ButtonCommandList.Clear();

			if (commandCount > m_ButtonPool.Count)
			{
				int count = commandCount - m_ButtonPool.Count;
				for (int i = 0; i < count; i++)
				{
					Button navigateButton = CreateNavigateButton();
					m_ButtonPool.Add(navigateButton);
				}
				UpdateButtonTabIndex();
			}

			for (int i = commandCount; i < m_ButtonPool.Count; i++)
			{
				m_ButtonPool[i].Visible = false;
			}
		}

		private void BindCommands()
		{
			for (int i = 0; i < m_Commands.Count; i++)
			{
				// Reverse mapping: with 3 commands, command 0 goes to slot 2, command 1 to slot 1
				// and command 2 to slot 0.
				var navigateButton = m_ButtonPool[m_Commands.Count - i - 1];
				var command = m_Commands[i];
				BindCommand(navigateButton, command);
			}

			// Runs even with zero commands; the pool is never empty because it starts with four
			// buttons.
			Padding padding = m_ButtonPool[0].Margin;
			padding.Right = RightMostButtonRightPadding;
			m_ButtonPool[0].Margin = padding;
		}

		private void BindCommand(Button navigateButton, NavigateCommand command)
		{
			// Removed again by ArrangeButtonList on the next refresh.
			command.PropertyChanged += Command_PropertyChanged;

			navigateButton.Width = MinimumButtonWidth;
			navigateButton.Text = command.Text;
			navigateButton.Enabled = command.Enabled;
			navigateButton.Visible = true;
			navigateButton.Tag = command;

			Padding newMargins = new Padding();
			Padding commandPadding = command.Padding;
			// Each side falls back on its own: a command Padding of left 0, top 5, right 0, bottom
			// 0 gives margins of left 2, top 5, right 3, bottom 0.
			newMargins.Top = commandPadding.Top == 0 ? DefaultButtonPadding.Top : commandPadding.Top;
			newMargins.Bottom = commandPadding.Bottom == 0 ? DefaultButtonPadding.Bottom : commandPadding.Bottom;
			newMargins.Left = commandPadding.Left == 0 ? DefaultButtonPadding.Left : commandPadding.Left;
			newMargins.Right = commandPadding.Right == 0 ? DefaultButtonPadding.Right : commandPadding.Right;
			navigateButton.Margin = newMargins;
			m_ButtonCommandList.Add(new ButtonCommandMap(navigateButton, command));

			// A LocateCommand button is disabled for high-resolution content. With images on the
			// tray, this happens when the highest resolution reaches HighResolutionScanThreshold.
			// With an empty tray, it happens when the scan data reports high resolution. A later
			// change notification from the command sets Enabled back to command.Enabled.
			IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
			IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
			if (tray.MediaElements.Count != 0)
			{
				if (scanData != null
					&& GetHighestResolution(tray) >= Settings.Default.HighResolutionScanThreshold
					&& command is LocateCommand)
				{
					navigateButton.Enabled = false;
				}
			}
			else
			{
				if (scanData != null
					&& scanData.IsHighResolution
					&& command is LocateCommand)
				{
					navigateButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Returns the largest Resolution among the tray elements that are NorderixImage, or 0 when
		/// there are none; other elements are skipped.
		/// </summary>
		private int GetHighestResolution(IMediaElementTray tray)
		{
			List<NorderixImage> imageList = new List<NorderixImage>();
			foreach (MediaElement element in tray.MediaElements)
			{
				if (element != null && element is NorderixImage)
				{
					imageList.Add(element as NorderixImage);
				}
			}

			int maxResolution = 0;
			foreach (NorderixImage image in imageList)
			{
				if (image.Resolution >= maxResolution)
				{
					maxResolution = image.Resolution;
				}
			}
			return maxResolution;
		}

		private Button CreateNavigateButton()
		{
			// Starts hidden and is added to the flow panel at once, so it has a child position
			// before it is ever bound.
			CustomButton navigateButton = new CustomButton();
			navigateButton.ButtonStyle = ButtonStyle.BorderlessButtonStyle;
			navigateButton.Click += NavigateButton_Click;
			navigateButton.ForeColor = Color.FromArgb(189, 188, 188);
			navigateButton.TabStop = true;
			navigateButton.AutoSize = true;
			navigateButton.Visible = false;

			m_FlowLayoutPanel.Controls.Add(navigateButton);
			return navigateButton;
		}

		private void UpdateButtonSequence()
		{
			// Slot i becomes child i of the panel and gets tab index Count - i; with 5 slots these
			// are 5, 4, 3, 2, 1.
			for (int i = 0; i < m_ButtonPool.Count; i++)
			{
				m_ButtonPool[i].TabIndex = m_ButtonPool.Count - i;
				m_FlowLayoutPanel.Controls.SetChildIndex(m_ButtonPool[i], i);
			}
		}

		private void DoNavigateButtonCommand(Button button)
		{
			// The check and the set happen under one lock, so only one caller can pass. The
			// properties lock the same object again, which Monitor allows on the same thread.
			lock (this.m_ObjectLock)
			{
				if (this.SuspendNavigateAction)
				{
					return;
				}
				this.SuspendNavigateAction = true;
			}

			try
			{
				// Buttons whose tag was cleared by ArrangeButtonList, or that were never bound, do
				// nothing.
				if (!(button.Tag is NavigateCommand command))
				{
					return;
				}

				command.Execute(m_NavigationService.CurrentWorkflow);
			}
			finally
			{
				// The flag is cleared once Execute has finished, whether or not it threw.
				this.SuspendNavigateAction = false;
			}

		}

		/// <summary>
		/// Called right after the pool grows, so new buttons get a tab index and child position;
		/// ArrangeNavigateButtons applies the same ordering again after binding.
		/// </summary>
		private void UpdateButtonTabIndex()
		{
			for (int i = 0; i < m_ButtonPool.Count; i++)
			{
				m_ButtonPool[i].TabIndex = m_ButtonPool.Count - i;
				m_FlowLayoutPanel.Controls.SetChildIndex(m_ButtonPool[i], i);
			}
		}

		/// <summary>
		/// Searches the bound pairs by reference and returns null for a null command or one not on
		/// the bar.
		/// </summary>
		private Button GetNavigationButton(NavigateCommand command)
		{
			for (int i = 0; i < m_ButtonCommandList.Count; i++)
			{
				ButtonCommandMap map = m_ButtonCommandList[i];
				if (map.Command == command)
				{
					return map.Button;
				}
			}
			return null;
		}

		#region events

		/// <summary>
		/// Rebuilds the buttons from m_Commands when that list exists.
		/// </summary>
		private void Commands_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (m_Commands != null
				&& (m_Commands.Count >= 0 || m_NavigationService.CurrentWorkflow == null || m_NavigationService.CurrentWorkflow.CurrentPage == null))
			{
				SetCommands();
			}
		}

		#endregion

		#region event handlers

		/// <summary>
		/// Both property names trigger a rebuild when the list exists. When the list is null or
		/// empty, the Order3DRegion is also deactivated, and any exception from that is only
		/// logged.
		/// </summary>
		private void m_NavigationService_PropertyChanged(object sender,
			PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "ResetCommands":
				case "CurrentWorkflow":
					if (m_Commands != null
						&& (m_Commands.Count >= 0 || m_NavigationService.CurrentWorkflow == null || m_NavigationService.CurrentWorkflow.CurrentPage == null))
					{
						SetCommands();
					}

					if (m_Commands == null || m_Commands.Count == 0)
					{
						try
						{
							IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
							if (regionManager != null)
							{
								regionManager.Regions["Order3DRegion"].Deactivate(null);
							}
						}
						catch (Exception ex)
						{
							LoggerManager.Default.WriteException(ex, 1, this);
						}
					}
					break;
			}
		}

		void Command_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Commands may change on another thread; the handler runs itself again on the UI
			// thread through a blocking Invoke before it touches a button.
			if (this.InvokeRequired)
			{
				MethodInvoker mi = delegate
				{
					Command_PropertyChanged(sender, e);
				};
				this.Invoke(mi);
				return;
			}

			if (!(sender is NavigateCommand command))
			{
				return;
			}

			// Updates only the first pair that holds this command; a command not currently bound
			// is ignored.
			for (int i = 0; i < m_ButtonCommandList.Count; i++)
			{
				ButtonCommandMap map = m_ButtonCommandList[i];
				if (map.Command == command)
				{
					map.Button.Enabled = command.Enabled;
					map.Button.Text = command.Text;
					return;
				}
			}
		}

		private void NavigateButton_Click(object sender, EventArgs e)
		{
			if (!(sender is Button))
				return;

			DoNavigateButtonCommand(sender as Button);

		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. It creates the separator panel, the brand line and its shadow, the
		/// button flow panel, and the Order3D panel with a picture box inside it. Sizes and
		/// positions come from the control's resources.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NavigatorBarView));
			this.m_SeparatFlowLayoutPanel = new FlowLayoutPanel();
			this.m_BrandLineShadow = new PictureBox();
			this.m_BrandLine = new PictureBox();
			this.m_FlowLayoutPanel = new FlowLayoutPanel();
			this.m_Order3DSinglePanel = new SinglePanel();
			this.m_VelnetoColorTecPicBox = new PictureBox();
			((ISupportInitialize)(this.m_BrandLineShadow)).BeginInit();
			((ISupportInitialize)(this.m_BrandLine)).BeginInit();
			this.m_Order3DSinglePanel.SuspendLayout();
			((ISupportInitialize)(this.m_VelnetoColorTecPicBox)).BeginInit();
			this.SuspendLayout();
			// 
			// m_SeparatFlowLayoutPanel
			// 
			resources.ApplyResources(this.m_SeparatFlowLayoutPanel, "m_SeparatFlowLayoutPanel");
			this.m_SeparatFlowLayoutPanel.Name = "m_SeparatFlowLayoutPanel";
			// 
			// m_BrandLineShadow
			// 
			resources.ApplyResources(this.m_BrandLineShadow, "m_BrandLineShadow");
			this.m_BrandLineShadow.Image = Properties.Resources.GrayLineShadow;
			this.m_BrandLineShadow.Name = "m_BrandLineShadow";
			this.m_BrandLineShadow.TabStop = false;
			// 
			// m_BrandLine
			// 
			resources.ApplyResources(this.m_BrandLine, "m_BrandLine");
			this.m_BrandLine.BackColor = Color.FromArgb(77, 77, 77);
			this.m_BrandLine.InitialImage = null;
			this.m_BrandLine.Name = "m_BrandLine";
			this.m_BrandLine.TabStop = false;
			// 
			// m_FlowLayoutPanel
			// 
			resources.ApplyResources(this.m_FlowLayoutPanel, "m_FlowLayoutPanel");
			this.m_FlowLayoutPanel.Name = "m_FlowLayoutPanel";
			// 
			// m_Order3DSinglePanel
			// 
			this.m_Order3DSinglePanel.Controls.Add(this.m_VelnetoColorTecPicBox);
			resources.ApplyResources(this.m_Order3DSinglePanel, "m_Order3DSinglePanel");
			this.m_Order3DSinglePanel.Name = "m_Order3DSinglePanel";
			// 
			// m_VelnetoColorTecPicBox
			// 
			this.m_VelnetoColorTecPicBox.Image = Properties.Resources.ColorTechnology_hrz;
			resources.ApplyResources(this.m_VelnetoColorTecPicBox, "m_VelnetoColorTecPicBox");
			this.m_VelnetoColorTecPicBox.Name = "m_VelnetoColorTecPicBox";
			this.m_VelnetoColorTecPicBox.TabStop = false;
			// 
			// NavigatorBarView
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.m_SeparatFlowLayoutPanel);
			this.Controls.Add(this.m_BrandLineShadow);
			this.Controls.Add(this.m_BrandLine);
			this.Controls.Add(this.m_FlowLayoutPanel);
			this.Controls.Add(this.m_Order3DSinglePanel);
			resources.ApplyResources(this, "$this");
			this.Name = "NavigatorBarView";
			((ISupportInitialize)(this.m_BrandLineShadow)).EndInit();
			((ISupportInitialize)(this.m_BrandLine)).EndInit();
			this.m_Order3DSinglePanel.ResumeLayout(false);
			this.m_Order3DSinglePanel.PerformLayout();
			((ISupportInitialize)(this.m_VelnetoColorTecPicBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Data structure for Button, NavigateCommand
		/// </summary>
		private struct ButtonCommandMap
		{
			private readonly NavigateCommand m_Command;

			private readonly Button m_Button;

			/// <summary>
			/// Pairs a pool button with the command bound to it in one refresh. Copies of this
			/// struct refer to the same button and command.
			/// </summary>
			internal ButtonCommandMap(Button button, NavigateCommand command)
			{
				this.m_Button = button;
				this.m_Command = command;
			}

			public Button Button
			{
				get { return m_Button; }
			}

			public NavigateCommand Command
			{
				get { return m_Command; }
			}
		}
	}
}
