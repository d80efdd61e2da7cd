/*
 * Drives the destination screen: a stack of collapsible panels for printing, saving, emailing,
 * opening in another program and sending to albums, shown beside either a document preview or a
 * picture preview. InitializePanelConfigurations wires each panel once through per-panel init
 * delegates and keeps per-panel update delegates that run whenever that panel is expanded. Control
 * events write their values straight into the matching sub-model of destinationViewModel, and each
 * panel's Do method runs that sub-model's CommandDo. The host must set destinationViewModel before
 * calling Initial, then call AttachMediaElementTray when the view is entered and
 * DetachMediaElementTray when it is left. Tray selection events keep the action buttons and the
 * navigation service's last two commands (the panel action and Done) in step with the selection.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using CommonControls;
using CommonControls.Button;
using CommonControls.ComboBox;
using CommonControls.Forms;
using CommonControls.Menu;
using CommonControls.Panel;
using CommonControls.Picture;
using CommonControls.PrintLayout;
using CommonControls.Scroll;
using CommonControls.TextBox;
using CommonControls.Trackbar;
using Inkjet.Configuration;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Navigation;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;

using Inkjet.Destination.IO;
using Inkjet.Destination.UI;
using Inkjet.EasyShare;
using Inkjet.Localization;
using Inkjet.Destination.Properties;
using Resources = Inkjet.Destination.Properties.Resources;
using Inkjet.Printing;
using Inkjet.Scanning;
using Inkjet.Utilities;
using ZenviTro.EasyShare;

using Image = Inkjet.Core.Media.Image;
using Application = Inkjet.DeviceSettings.Application;


namespace Inkjet.Destination.Winform.UI
{
    /// <summary>
    /// destination view
    /// </summary>
    public partial class DestinationView : UserControl, ITrayAdapter
    {
        #region Private Fields

        /// <summary>
        /// Name of the region that holds the destination method panel
        /// </summary>
        public static readonly string DestinationMethodRegion = "DestinationMethodRegion";

        /// <summary>
        /// White paper is used when the print size fits on the paper. The two dark colours below
        /// are used by SetPreivewState when the print size is larger than the paper.
        /// </summary>
        private static readonly Color PreviewPaperColor = Color.White;
        private static readonly Color NoPreviewPaperColor = Color.FromArgb(22, 21, 21);
        private static readonly Color NoPreviewForeColor = Color.FromArgb(198, 196, 196);
        /// <summary>
        /// Pairs each collapsible panel with its action button; filled in
        /// InitializePanelConfigurations.
        /// </summary>
        private Dictionary<CollapsiblePanel, Button> m_PanelDefaultButtonDictionary = new Dictionary<CollapsiblePanel, Button>();
        /// <summary>
        /// Per-panel setup delegates, each run once by InitializePanelConfigurations; a null entry
        /// means the panel needs no setup.
        /// </summary>
        private Dictionary<CollapsiblePanel, MethodInvoker> m_PanelInitMethodDictionary = new Dictionary<CollapsiblePanel, MethodInvoker>();
        /// <summary>
        /// Per-panel refresh delegates, run by m_DestinationMethodPanel_ExpandedPanelChanged each
        /// time that panel becomes the expanded one.
        /// </summary>
        private Dictionary<CollapsiblePanel, MethodInvoker> m_PanelUpdateMethodDictionary = new Dictionary<CollapsiblePanel, MethodInvoker>();

        private bool m_LockPrinterChange = true;
        /// <summary>
        /// Set to false while InitializePanelConfigurations runs the init delegates and set back to
        /// true when they finish.
        /// </summary>
        private bool m_EventTrigeredByUserAction = true;
        /// <summary>
        /// Value 50 serves three purposes: the starting position of both compression sliders, the
        /// break point of the slider-to-compression mapping in the two ValueChanged handlers, and
        /// the pixel inset used to size the no-preview label.
        /// </summary>
        private const int DefaultCompressionValue = 50;
        /// <summary>
        /// Tooltip display time in milliseconds, so a warning stays visible for 3 seconds.
        /// </summary>
        private const int m_DurationTimeToolTip = 3000;
        #endregion

        #region Instance Variables

        /// <summary>
        /// The collection of views before the user control was cleared. 
        /// Used for restoring the old user interface on unload.
        /// </summary>
        private IViewCollection m_ViewCollectionBackup;

        /// <summary>
        /// Media element tray service
        /// </summary>
        private IMediaElementTray m_MediaElementTray;

        /// <summary>
        /// The view model backing this view
        /// </summary>
        public DestinationViewModel destinationViewModel;

        /// <summary>
        /// Singleton taken in the constructor. Its Initialized flag decides whether the EasyShare
        /// panel is shown and enabled.
        /// </summary>
        private readonly EasySharePlatform m_EasySharePlatformInstance;

        /// <summary>
        /// Scan result which has a value only when not null
        /// </summary>
        IScanData m_ScanData;

        /// <summary>
        /// Panel that was expanded before the latest change. ExpandedPanelChanged uses it to force
        /// a picture preview reload only when the user leaves the Print panel.
        /// </summary>
        private CollapsiblePanel m_PreExpandedPanel;

        /// <summary>
        /// Created in Initial to wrap the scrollable panel that holds the destination methods.
        /// </summary>
        private InternalScrollbars m_DestinationScrollbars;

        #endregion

        /// <summary>
        /// Save is enabled only when both of these flags are false and isElementSelected is true;
        /// the text-changed handlers keep the flags current so the selection handlers can recompute
        /// the button.
        /// </summary>
        private bool isFilenameTextEmpty;
        private bool isFilePathEmpty;
        /// <summary>
        /// Starts as true so the action buttons are not disabled before AttachMediaElementTray
        /// reads the real selection.
        /// </summary>
        private bool isElementSelected = true;

        /// <summary>
        /// Filled by InitializeRestrictChars with the nine characters that Windows rejects in file
        /// names.
        /// </summary>
        private List<char> m_RestrictedCharacters = new List<char>();
        #region Constructor

        /// <summary>
        /// INITIALIZE and creates a new instance of the DestinationView class 
        /// </summary>
        public DestinationView()
        {
            // double buffering
            DoubleBuffered = true;
            // InitializeComponent must run first because the region below is built on
            // m_DestinationMethodPanel, which InitializeComponent creates.
            InitializeComponent();
            m_EasySharePlatformInstance = EasySharePlatform.Instance;

            // Registers the method panel as a named region, then keeps its view collection so
            // Dispose can give those views back to the region manager.
            IRegionManager rm = ServiceLocator.Current.GetService<IRegionManager>();
            rm.CreateRegion(m_DestinationMethodPanel, DestinationMethodRegion);
            m_ViewCollectionBackup = rm.Regions[DestinationMethodRegion].Views;

            // Hooks Control_Click onto every label, and onto every panel that has children,
            // anywhere inside the method panel.
            GoThroughControls(m_DestinationMethodPanel.Controls, true);
        }

        #endregion Constructor

        #region IDisposable Implementation

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="DestinationView"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaching comes first, even when only finalizing, so tray and document events stop
            // reaching this view before its controls are torn down.
            DetachMediaElementTray();
            if (disposing && (components != null))
            {
                // The region is dropped, and then each backed-up view is taken off the method
                // panel and added back to the region manager under the same region name.
                IRegionManager rm = ServiceLocator.Current.GetService<IRegionManager>();
                rm.Regions.Remove(DestinationMethodRegion);
                // Restore ViewCollectionBackup
                // note that we remove from destinationMethodPanel and re-add to regionManager
                // to fake it out as we remove the contained views from 
                // pluggableView.Controls and re-add when done.
                if (m_ViewCollectionBackup != null)
                {
                    foreach (object view in m_ViewCollectionBackup)
                    {
                        m_DestinationMethodPanel.Controls.Remove(view as Control);
                        rm.Regions[DestinationMethodRegion].Add(view);
                    }
                    // Cleared so a second Dispose call does not try to restore the views again.
                    m_ViewCollectionBackup = null;
                }
                components.Dispose();
            }

            // Removes the click handlers that the constructor added, walking the same control
            // tree.
            GoThroughControls(m_DestinationMethodPanel.Controls, false);

            base.Dispose(disposing);
            // Cleared after base disposal; SetPreivewState, UpdatePrintDocument and the selection
            // handler check this field for null before they use it.
            m_DocumentPreviewer = null;
        }

        #endregion // IDisposable Implementation

        #region GUI Functions
/// <summary>
/// Docks the view to fill its parent, starts with the Print panel expanded and the document preview
/// showing, then runs panel setup. destinationViewModel must already be set because setup reads its
/// sub-models.
/// </summary>
public void Initial()
		{
			Location = Point.Empty;
			Dock = DockStyle.Fill;
			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			m_PrintPanel.Expanded = true;
			// Recording Print as the previous panel means the first switch to another panel sets
			// RefreshPreviewMediaElement to true.
			m_PreExpandedPanel = m_PrintPanel;
			m_DocumentPreviewer.Visible = true;
			m_PicturePreviewBox.Visible = false;

			m_DestinationScrollbars = new InternalScrollbars(m_DestinationMethodScrollPanel);

			// Panel setup has to come before SetPreivewState because the preview state is worked
			// out from the paper-size and print-size combo selections that setup fills.
			InitializePanelConfigurations();
			SetPreivewState();
			if (destinationViewModel.ModelPrintAndPreview.Document != null)
			{
				m_DocumentPreviewer.SetDocument(destinationViewModel.ModelPrintAndPreview.Document);
			}
		}

		/// <summary>
		/// Fills the printer combo only when the model already holds a printer list; later changes
		/// arrive through PrintPrintListChanged.
		/// </summary>
		public void InitialPrinterComboBox()
		{
			if (destinationViewModel.ModelPrintAndPreview.PrintPrinterList != null)
			{
				SetPrinterComboList();
			}
		}

		/// <summary>
		/// Must be paired with UnsubscribePropertyChangedEvents; subscribing twice would rebuild
		/// the printer list twice for each change.
		/// </summary>
		public void SubscribePropertyChangedEvents()
		{
			destinationViewModel.ModelPrintAndPreview.PropertyChanged += PrintPrintListChanged;
		}

		public void UnsubscribePropertyChangedEvents()
		{
			destinationViewModel.ModelPrintAndPreview.PropertyChanged -= PrintPrintListChanged;
		}

		/// <summary>
		/// Builds the three per-panel maps, then runs every non-null init delegate once. The
		/// gallery panel has no init delegate, so its controls get no handlers here.
		/// </summary>
		private void InitializePanelConfigurations()
		{
            m_PanelDefaultButtonDictionary[m_PrintPanel] = m_PrintButton;
			m_PanelDefaultButtonDictionary[m_SavePanel] = m_SaveButton;
			m_PanelDefaultButtonDictionary[m_EmailPanel] = m_EmailButton;
			m_PanelDefaultButtonDictionary[m_OpenFilePanel] = m_OpenButton;
			m_PanelDefaultButtonDictionary[m_EasySharePanel] = m_EasyShareDoButton;
			m_PanelDefaultButtonDictionary[m_SendToGalleryPanel] = m_SendToGalleryButton;

			m_PanelInitMethodDictionary[m_PrintPanel] = InitializePrintPanel;
			m_PanelInitMethodDictionary[m_SavePanel] = InitializeSavePanel;
			m_PanelInitMethodDictionary[m_EmailPanel] = InitializeEmailPanel;
			m_PanelInitMethodDictionary[m_OpenFilePanel] = InitializeOpenPanel;
			m_PanelInitMethodDictionary[m_EasySharePanel] = InitializeEasySharePanel;
			m_PanelInitMethodDictionary[m_SendToGalleryPanel] = null;

			m_PanelUpdateMethodDictionary[m_PrintPanel] = UpdatePrintPanel;
			m_PanelUpdateMethodDictionary[m_SavePanel] = UpdateSavePanel;
			m_PanelUpdateMethodDictionary[m_EmailPanel] = UpdateEmailPanel;
			m_PanelUpdateMethodDictionary[m_OpenFilePanel] = UpdateOpenPanel;
			m_PanelUpdateMethodDictionary[m_EasySharePanel] = UpdateEasySharePanel;
			m_PanelUpdateMethodDictionary[m_SendToGalleryPanel] = UpdateGalleryPanel;

			// Held false only while the init delegates run, so code that checks it can tell
			// setup-driven events from user-driven ones.
			m_EventTrigeredByUserAction = false;
			foreach (MethodInvoker methodInvoker in m_PanelInitMethodDictionary.Values)
			{
				if (methodInvoker != null)
				{
					methodInvoker();
				}
			}
			m_EventTrigeredByUserAction = true;
		}

		/// <summary>
		/// Only a change to PrintPrinterList rebuilds the printer combo; other model properties are
		/// ignored here.
		/// </summary>
		private void PrintPrintListChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PrintPrinterList")
			{
				SetPrinterComboList();
			}
		}

		/// <summary>
		/// Rebuilds the printer combo from the model. Invoke reruns the method on the UI thread
		/// when the property change was raised on another thread. Any exception is written to the
		/// console rather than thrown.
		/// </summary>
		private void SetPrinterComboList()
		{
			if (InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(SetPrinterComboList));
				return;
			}
				
			try
			{
				m_PrinterCombo.Enabled = true;
				m_PrinterCombo.Items.Clear();

				foreach (String printer in destinationViewModel.ModelPrintAndPreview.PrintPrinterList)
				{
					m_PrinterCombo.Items.Add(printer);
				}

				// An empty current-printer name leaves the combo with no selection instead of
				// selecting an empty string.
				m_PrinterCombo.SelectedItem = String.IsNullOrEmpty(destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter) ? null : destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter;
				// An empty list switches to the disconnected look and rebuilds the size lists.
				// Otherwise Print is enabled only when something is selected in the tray.
				if (m_PrinterCombo.Items.Count <= 0)
				{
					SetDisconnectCombo();
					ReInitializePrintPanel();
				}
				else if (isElementSelected)
				{
					m_PrintButton.Enabled = true;
				}
				// Keeps the navigation bar's action text and enabled state in line with the
				// printer state just set.
				SetNaviagtorBar(m_DestinationMethodPanel.ExpandedPanel);
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception.ToString());
			}
		}

		/// <summary>
		/// Shows the placeholder text and disables both the printer combo and Print, then refreshes
		/// the navigation bar so its action command turns off too. Marshals to the UI thread the
		/// same way as SetPrinterComboList.
		/// </summary>
		private void SetDisconnectCombo()
		{
			if (InvokeRequired)
			{
				this.Invoke(new System.Windows.Forms.MethodInvoker(SetDisconnectCombo));
				return;
			}
			try
			{
				m_PrinterCombo.Text = "<<PrinterNotInstalled>>";
				m_PrinterCombo.Enabled = false;
				m_PrintButton.Enabled = false;
				SetNaviagtorBar(m_DestinationMethodPanel.ExpandedPanel);
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception.ToString());
			}
		}

		/// <summary>
		/// Fills the print-size, paper-size and tray combos from the model and hooks their
		/// handlers. The printer handler is hooked first, and the size handlers only after their
		/// initial selection is set. PrintPrinterList must be non-null here.
		/// </summary>
		private void InitializePrintPanel()
		{
			m_PrinterCombo.SelectedIndexChanged += m_PrinterCombo_SelectedIndexChanged;

			if (destinationViewModel.ModelPrintAndPreview.PrintPrinterList.Count <= 0)
			{
				SetDisconnectCombo();
			}

			// itemToBeSelected carries over from the print-size loop into the paper-size loop, so
			// the paper-size selection changes only when a paper size actually matches the model's
			// current size.
			List<Item> items = new List<Item>();
			Item itemToBeSelected = new Item();
								
			m_PrintSizeCombo.Items.Clear();
			items.Clear();

			foreach (PaperPrintSize paperPrintSize in destinationViewModel.ModelPrintAndPreview.PrintPossiblePrintSizes)
			{
				Item item = new Item();
				item.FriendlyName = paperPrintSize.Name;
				item.Value = paperPrintSize.Size;
				items.Add(item);
				
				// Items are matched by size value, not by name, so two sizes with different names
				// but equal dimensions both match.
				if (paperPrintSize.Size.Equals(destinationViewModel.ModelPrintAndPreview.PrintPrintSize.Size))
				{
					itemToBeSelected = item;
				}
			}

			m_PrintSizeCombo.Items.AddRange(items);
			m_PrintSizeCombo.SelectedItem = itemToBeSelected;
			m_PrintSizeCombo.SelectedIndexChanged += m_PrintSizeCombo_SelectedIndexChanged;

			m_PaperSizeCombo.Items.Clear();
			items.Clear();
			foreach (PaperPrintSize paperPrintSize in destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes)
			{
				Item item = new Item();
				item.FriendlyName = paperPrintSize.Name;
				item.Value = paperPrintSize.Size;
				items.Add(item);

				if (paperPrintSize.Size.Equals(destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size))
				{
					itemToBeSelected = item;
				}
			}

			// When the model offers no paper sizes, the combo falls back to the full list from
			// PaperPrintSizes, which makes the combo longer than the model's list;
			// m_PaperSizeCombo_SelectedIndexChanged range-checks its index for this case.
			if (destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes.Count > 0)
			{
				m_PaperSizeCombo.Items.AddRange(items);
			}
			else
			{
				m_PaperSizeCombo.Items.AddRange(PaperPrintSizes.GetAllPossiblePaperSizes());
			}

			m_PaperSizeCombo.SelectedItem = itemToBeSelected;
			m_PaperSizeCombo.SelectedIndexChanged += m_PaperSizeCombo_SelectedIndexChanged;

			m_PaperTrayCombo.Items.Clear();
			m_PaperTrayCombo.Items.AddRange(destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperTrays);
			m_PaperTrayCombo.SelectedIndexChanged += m_PaperTrayCombo_SelectedIndexChanged;

			// The copies range comes from the model and replaces the designer default of 1 to 99.
			// The value starts at the model's minimum.
			m_CopiesNumber.MaxValue = destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopiesMax;
			m_CopiesNumber.MinValue = destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopiesMin;
			m_CopiesNumber.Value = destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopiesMin;
			m_CopiesNumber.ValueChanged += m_CopiesNumber_ValueChanged;

			m_OptimizeForCutCheck.CheckedChanged += m_OptimizeForCutCheck_CheckedChanged;
			// The border wiring is guarded because EnableAddBorderCheck asks the printing
			// utilities about the selected printer. A failure is logged at level 1 and setup
			// continues.
			try
			{
				m_AddBorderCheck.CheckedChanged += m_AddBorderCheck_CheckedChanged;
				EnableAddBorderCheck();
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex.ToString(), 1, LogCategory.Exception, this);
			}
			
			m_PrintButton.Click += m_PrintButton_Click;
		}
		
		/// <summary>
		/// Rebuilds the size lists after the printer changes. m_IsReInitialPrintPanel is held true
		/// while selections change so SetPreivewState does not show its size warning during the
		/// rebuild.
		/// </summary>
		private void ReInitializePrintPanel()
		{
			List<Item> items = new List<Item>();
			Item itemToBeSelected = new Item();

			foreach (PaperPrintSize paperPrintSize in destinationViewModel.ModelPrintAndPreview.PrintPossiblePrintSizes)
			{
				Item item = new Item();
				item.FriendlyName = paperPrintSize.Name;
				item.Value = paperPrintSize.Size;
				items.Add(item);
				
				if (paperPrintSize.Size.Equals(destinationViewModel.ModelPrintAndPreview.PrintPrintSize.Size))
				{
					itemToBeSelected = item;
				}
			}

			m_PrintSizeCombo.Items.Clear();
			m_PrintSizeCombo.Items.AddRange(items);
			m_PrintSizeCombo.SelectedItem = itemToBeSelected;
            m_IsReInitialPrintPanel = true;
            // Reset so the paper-size selection below is chosen by the printer test rather than
            // carried over from the print-size list.
            itemToBeSelected = null;
			m_PaperSizeCombo.Items.Clear();
			items.Clear();
			foreach (PaperPrintSize paperPrintSize in destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes)
			{
				Item item = new Item();
				item.FriendlyName = paperPrintSize.Name;
				item.Value = paperPrintSize.Size;
				items.Add(item);
			}
			m_PaperSizeCombo.Items.AddRange(items);
        {
			bool isOriginal = false;
			// With a printer chosen, the current paper size is kept only if the printer supports
			// it. Otherwise 4x6 is chosen in picture mode and Letter in document mode. With no
			// printer, an item is built from the model's paper size.
			if (destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter != null && destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter.Length > 0)
			{
				// Sizes are scaled by 100 before the printer query; for example a 4 x 6 size
				// becomes 400 x 600.
				isOriginal = PrintManager.SupportPaperOriginal(destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter, 
					new SizeF(destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size.Width * 100,
						destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size.Height * 100));
				if (isOriginal)
				{
					foreach (Item item in items)
					{
						if (((SizeF)item.Value).Equals(destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size))
						{
							itemToBeSelected = item;
						}
					}
				}
				else
				{
					// IsPictureMode takes the scan mode when there is scan data, otherwise the
					// first selected tray element's IsDocument flag.
					PaperSizeEnum papersize = this.IsPictureMode() ? PaperSizeEnum.PS_4_In_6_In : PaperSizeEnum.PS_Letter;
					itemToBeSelected = PaperPrintSizes.PaperActualSizeToItem(PaperPrintSizes.PaperSizeEnumToActualSize(papersize), m_PaperSizeCombo.Items);
				}
			}
			else
			{
				itemToBeSelected = new Item { FriendlyName = destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Name,
					Value = destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size };
			}
		 }
			m_PaperSizeCombo.SelectedItem = itemToBeSelected;

			// Called directly with a null argument so the model, the tray choice and the border
			// lock follow the new paper selection whether or not the combo raised its own event.
			m_PaperSizeCombo_SelectedIndexChanged(this, null);
			// The tray row is shown only when the model says the current printer lets the user
			// pick a tray.
			m_PrintPaperTrayPanel.Visible = destinationViewModel.ModelPrintAndPreview.PrintPaperTraySelectable;
            m_IsReInitialPrintPanel = false;
            EnableAddBorderCheck();
		}
		
		/// <summary>
		/// Setup order matters here. The folder handler is hooked before the folder text is set, so
		/// the saved folder is checked at once. The file-name handler is hooked after, so
		/// isFilenameTextEmpty starts false even when the saved name is empty.
		/// </summary>
		private void InitializeSavePanel()
		{
			m_FolderPathText.TextChanged += m_FolderPathText_TextChanged;
			m_FolderPathText.Text = destinationViewModel.ModelSave.SaveFolder;
			m_FilenameText.Text = destinationViewModel.ModelSave.SaveFileName;
			m_FilenameText.TextChanged += m_FilenameText_TextChanged;

			m_SaveSaveTypeCombo.Items.Clear();
			m_SaveSaveTypeCombo.Items.AddRange(destinationViewModel.PossibleImageFormats);
            
		    // The default format is chosen before the format handler is hooked.
		    InitialSaveSaveComboBox();
		
		    m_SaveSaveTypeCombo.SelectedIndexChanged += m_SaveSaveTypeCombo_SelectedIndexChanged;        

			// Both slider ends are set in code: 0 to 100, starting at 50.
			m_SaveCompression.Minimum = 0;
            m_SaveCompression.Maximum = 100;
            m_SaveCompression.Value = DefaultCompressionValue;
			m_SaveCompression.ValueChanged += m_SaveCompression_ValueChanged;

			m_BrowseButton.Click += m_BrowseButton_Click;

			// Combining pages stays off and disabled until a format change in
			// m_SaveSaveTypeCombo_SelectedIndexChanged turns it on.
			m_SaveCombineMultiplePagesCheckBox.Enabled = false; 
			m_SaveCombineMultiplePagesCheckBox.Checked = false;
			m_SaveCombineMultiplePagesCheckBox.CheckedChanged += m_SaveCombineMultiplePagesCheckBox_CheckedChanged;

			m_SaveButton.Click += m_SaveButton_Click;
			InitializeRestrictChars();
		}

		/// <summary>
		/// Selects the first format that fits the source. For a document scan that is the first
		/// format with no OCR output. For any other scan it is the first JPEG. With no scan data
		/// the else-branch's m_ScanData == null test is true for the very first item, so the first
		/// format in the list is chosen.
		/// </summary>
		private void InitialSaveSaveComboBox()
		{
			foreach (Item item in m_SaveSaveTypeCombo.Items)
			{
				if (m_ScanData != null && m_ScanData.ScanMode == ScanMode.SCAN_MODE_DOCUMENT && ((ImageFormatItem)item.Value).OCROutput == OCRType.None)
				{
					m_SaveSaveTypeCombo.SelectedItem = item;
					break;
				}
				else if (m_ScanData == null || (m_ScanData.ScanMode != ScanMode.SCAN_MODE_DOCUMENT && ((ImageFormatItem)item.Value).ImageFormat == ImageFormat.Jpeg))
				{
					m_SaveSaveTypeCombo.SelectedItem = item;
					break;
				}
			}
		}
		
		/// <summary>
		/// The nine characters added here are those Windows does not allow in file names. Because
		/// the list is appended to, the method is meant to run once; it is called only from
		/// InitializeSavePanel.
		/// </summary>
		private void InitializeRestrictChars()
		{
			m_RestrictedCharacters.Add('\\');
			m_RestrictedCharacters.Add('/');
			m_RestrictedCharacters.Add(':');
			m_RestrictedCharacters.Add('*');
			m_RestrictedCharacters.Add('?');
			m_RestrictedCharacters.Add('"');
			m_RestrictedCharacters.Add('<');
			m_RestrictedCharacters.Add('>');
			m_RestrictedCharacters.Add('|');

			m_FilenameText.RestrictedCharacters = m_RestrictedCharacters;
			m_FilenameText.RestrictedCharacters = m_RestrictedCharacters;
		}

		/// <summary>
		/// Lists the formats and defaults to JPEG with Optimize checked when JPEG is present. The
		/// type handler is hooked before the default is chosen, but the Optimize handler is hooked
		/// after it, so the defaults set here do not reach the email model through CheckedChanged.
		/// </summary>
		private void InitializeEmailPanel()
		{
			m_EmailSaveTypeCombo.Items.Clear();
			m_EmailSaveTypeCombo.Items.AddRange(destinationViewModel.PossibleImageFormats);
			m_EmailSaveTypeCombo.SelectedIndexChanged += m_EmailSaveTypeCombo_SelectedIndexChanged;

			// default values
			m_EmailOptimizeForEmailCheckBox.Checked = false;
			foreach (Item item in m_EmailSaveTypeCombo.Items)
			{
				if (((ImageFormatItem)item.Value).ImageFormat == ImageFormat.Jpeg)
				{
					m_EmailSaveTypeCombo.SelectedItem = item;
					m_EmailOptimizeForEmailCheckBox.Checked = true;
					break;
				}
			}
			m_EmailOptimizeForEmailCheckBox.CheckedChanged += m_EmailOptimizeForEmailCheckBox_CheckedChanged;

			// Combine stays off and disabled until a format change enables it.
			m_EmailCombineCheckBox.Enabled = false; 
			m_EmailCombineCheckBox.Checked = false;
			m_EmailCombineCheckBox.CheckedChanged += m_EmailCombineCheckBox_CheckedChanged;

			m_EmailButton.Click += m_EmailButton_Click;
		}

		/// <summary>
		/// Loads the candidate programs with none selected. Because nothing is selected, Open
		/// starts disabled.
		/// </summary>
		private void InitializeOpenPanel()
		{
			UpdateOpenProgramListView(string.Empty);

			m_OpenSaveTypeCombo.Items.Clear();
			m_OpenSaveTypeCombo.Items.AddRange(destinationViewModel.PossibleImageFormats);
			m_OpenSaveTypeCombo.SelectedIndexChanged += m_OpenSaveTypeCombo_SelectedIndexChanged; 

            m_OpenCompression.Minimum = 0;
            m_OpenCompression.Maximum = 100;
            m_OpenCompression.Value = DefaultCompressionValue;
			m_OpenCompression.ValueChanged += m_OpenCompression_ValueChanged;

			m_OpenCombineCheckBox.Enabled = false; 
			m_OpenCombineCheckBox.Checked = false;
			m_OpenCombineCheckBox.CheckedChanged += m_OpenCombineCheckBox_CheckedChanged;

			m_FindProgramButton.Click += m_FindProgramButton_Click;
			m_OpenButton.Click += m_OpenButton_Click;
			if (m_ProgramListView != null && m_ProgramListView.SelectedItems.Count <= 0)
			{	m_OpenButton.Enabled = false;
			}
		}

		/// <summary>
		/// Hooks the EasyShare controls. The panel is shown and enabled only when the platform
		/// reports Initialized.
		/// </summary>
		private void InitializeEasySharePanel()
		{
			m_EasyShareSelectExistRadioButton.CheckedChanged += m_EasyShareSelectExistRadioButton_CheckedChanged;
			m_EasyShareCreateNewRadioButton.CheckedChanged += m_EasyShareCreateNewRadioButton_CheckedChanged;
			m_EasyShareNewAlbumTextBox.TextChanged += m_EasyShareNewAlbumTextBox_TextChanged;
			m_EasyShareOpenSoftwareCheckBox.CheckedChanged += m_EasyShareOpenSoftwareCheckBox_CheckedChanged;
			m_EasyShareDoButton.Click += m_EasyShareDoButton_Click;

			m_EasySharePanel.Visible = m_EasySharePlatformInstance.Initialized;
			m_EasyShareSubPanel.Enabled = m_EasySharePlatformInstance.Initialized;
		}

		/// <summary>
		/// Runs the newly expanded panel's update delegate and then switches the preview. The Print
		/// panel shows the document previewer; every other panel shows the picture list.
		/// </summary>
		private void m_DestinationMethodPanel_ExpandedPanelChanged(object sender, EventArgs e)
		{
			CollapsiblePanel selectedPanel = m_DestinationMethodPanel.ExpandedPanel;
			MethodInvoker updateMethod;
			if (m_PanelUpdateMethodDictionary.TryGetValue(selectedPanel, out updateMethod))
			{
				if (updateMethod != null)
				{
					updateMethod();
				}
			}

			if (selectedPanel == m_PrintPanel)
			{
				m_DocumentPreviewer.Visible = true;
				m_PicturePreviewBox.Visible = false;
			}
			else
			{
				m_DocumentPreviewer.Visible = false;
				m_PicturePreviewBox.Visible = true;
				// The picture list reloads its media only when the user comes from the Print
				// panel.
				m_PicturePreviewBox.RefreshPreviewMediaElement = (m_PreExpandedPanel == m_PrintPanel);
				UpdatePicturePreview();
			}

			// Called after the visibility switch because SetPreivewState hides the no-preview
			// label whenever the document previewer is hidden.
			SetPreivewState();
			m_PreExpandedPanel = selectedPanel;
			SetNaviagtorBar(selectedPanel);
		}

        /// <summary>
        /// Change workflow action and text for the related panel
        /// </summary>
        /// <param name="panel">The related panel</param>
        private void SetNaviagtorBar(CollapsiblePanel panel)
        {
            // The navigation commands are rewritten only when the current workflow page is named
            // "Finish".
            INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();
            if (m_NavigationService.CurrentWorkflow != null && m_NavigationService.CurrentWorkflow.CurrentPage != null && m_NavigationService.CurrentWorkflow.CurrentPage.Name == "Finish")
            {
                ResetCommandsAction(panel);
                ResetCommandsText(panel);

            }
        }

        /// <summary>
        /// Change workflow action for the related panel
        /// </summary>
        /// <param name="panel">The related panel</param>
        private void ResetCommandsAction(CollapsiblePanel panel)
        {
            // Turns the second-to-last navigation command into the expanded panel's action and
            // recomputes Done (the last command). Panels without an action return early and leave
            // the commands unchanged. Example: with 5 commands, index 3 becomes the action and
            // index 4 is Done. At least two commands are required.
            INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();
            Inkjet.Core.Action action = null;
            if (panel == m_PrintPanel)
            {
                action = DoPrint;
            }
            else if (panel == m_SavePanel)
            {
                action = DoSave;
            }
            else if (panel == m_EmailPanel)
            {
                action = DoSendEmail;
            }
            else if (panel == m_OpenFilePanel)
            {
                action = DoOpen;
            }
            else
            {
                return;
            }

            int commandsCount = m_NavigationService.Commands.Count;
            m_NavigationService.Commands[commandsCount - 2] = new CustomCommand(action);
            m_NavigationService.Commands[commandsCount - 1].Enabled = false;

            // Done is enabled only if at least one Image in the tray has Sent set, which DoPrint
            // sets for each selected image.
            if (m_MediaElementTray != null && m_MediaElementTray.MediaElements != null)
            {
                foreach (MediaElement mediaElement in m_MediaElementTray.MediaElements)
                {
                    if (mediaElement is Image && (mediaElement as Image).Sent == true)
                    {
                        m_NavigationService.Commands[commandsCount - 1].Enabled = true;
                        break;
                    }
                }
            }

            // Tells the navigation service that its command list changed.
            m_NavigationService.ResetCommands = true; 
        }

        /// <summary>
        /// Change workflow text for the related panel
        /// </summary>
        /// <param name="panel">The related panel</param>
        private void ResetCommandsText(CollapsiblePanel panel)
        {
            // Copies the expanded panel's button text and enabled state onto the action command.
            // Here commandsCount is an index, Count minus 2, not a count. For panels not listed,
            // the text is left alone and the command is enabled because isButtonEnabled starts as
            // true.
            bool isButtonEnabled = true;
            INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();

            int commandsCount = m_NavigationService.Commands.Count - 2;
            if (panel == m_PrintPanel)
            {
                m_NavigationService.Commands[commandsCount].Text = m_PrintButton.Text;
                isButtonEnabled = m_PrintButton.Enabled;
            }
            else if (panel == m_SavePanel)
            {
                m_NavigationService.Commands[commandsCount].Text = m_SaveButton.Text;
                isButtonEnabled = m_SaveButton.Enabled;
            }
            else if (panel == m_EmailPanel)
            {
                m_NavigationService.Commands[commandsCount].Text = m_EmailButton.Text;
                isButtonEnabled = m_EmailButton.Enabled;
            }
            else if (panel == m_OpenFilePanel)
            {
                m_NavigationService.Commands[commandsCount].Text = m_OpenButton.Text;
                isButtonEnabled = m_OpenButton.Enabled;
            }

            var workbench = ServiceLocator.Current.GetService<IWorkBench>();
            if (workbench != null)
            {
                // The workflow's Next command becomes the same action command, so both point at
                // the panel's action.
                workbench.CurrentWorkflow.CurrentPage.NextCommand = m_NavigationService.Commands[commandsCount];
            }

            m_NavigationService.ResetCommands = true;
            m_NavigationService.Commands[commandsCount].Enabled = isButtonEnabled; 
        }

		/// <summary>
		/// The Print, Save, Email and Open update delegates are empty, so expanding those panels
		/// only switches the preview.
		/// </summary>
		private void UpdatePrintPanel()
		{
		}

		private void UpdateSavePanel()
		{
		}

		private void UpdateEmailPanel()
		{
		}

		private void UpdateOpenPanel()
		{
		}

		/// <summary>
		/// Rebuilds the album list each time the panel opens or a send finishes. It keeps the
		/// previous choice by caption and forces create-new mode when there are no albums.
		/// </summary>
		private void UpdateEasySharePanel()
		{
			m_EasySharePanel.Visible = m_EasySharePlatformInstance.Initialized;
			m_EasyShareSubPanel.Enabled = m_EasySharePlatformInstance.Initialized;

			if (m_EasySharePlatformInstance.Initialized == false)
			{
				return;
			}

			// When neither radio button is on, it defaults to using an existing album.
			if (m_EasyShareSelectExistRadioButton.Checked == false && m_EasyShareCreateNewRadioButton.Checked == false)
			{
				m_EasyShareSelectExistRadioButton.Checked = true;
			}

			m_EasyShareSubPanel.Enabled = true;

			// The current selection is read before the combo is cleared. Its caption is matched
			// against the new list: with albums A, B and C and B selected before, recordNum
			// reaches 1 at B, so index 1 is selected again.
			Item itemToBeSelected = (Item)m_AlbumsComboBox.SelectedItem;
			List<Item> items = new List<Item>();
			int selectedIndex = -1;
			int recordNum = -1;

			foreach (Album album in m_EasySharePlatformInstance.AlbumCollection)
			{
				Item item = new Item();
				item.FriendlyName = album.Caption;
				item.Value = album;
				items.Add(item);
				recordNum++;

				if (itemToBeSelected != null && itemToBeSelected.FriendlyName.Equals(item.FriendlyName))
				{
					selectedIndex = recordNum;
				}
			}

			// With no albums, selecting an existing album is impossible, so create-new is forced
			// and only the name box stays usable.
			if (m_EasySharePlatformInstance.AlbumCollection.Count == 0)
			{
				m_EasyShareSelectExistRadioButton.Checked = false;
				m_EasyShareCreateNewRadioButton.Checked = true;
				m_EasyShareSelectExistRadioButton.Enabled = false;
				m_AlbumsComboBox.Enabled = false;
				m_EasyShareNewAlbumTextBox.Enabled = true;
			}
			else
			{
				m_EasyShareSelectExistRadioButton.Enabled = true;
			}

			m_AlbumsComboBox.Items.Clear();
			m_AlbumsComboBox.Items.AddRange(items);
			// When the previous caption is no longer in the list, the combo is left with no
			// selection.
			if (selectedIndex != -1 && selectedIndex < m_AlbumsComboBox.Items.Count)
			{
				m_AlbumsComboBox.SelectedIndex = selectedIndex;
			}
		}

		private void UpdateGalleryPanel()
		{
		}

		/// <summary>
		/// Does nothing while the picture list is hidden. It dereferences m_MediaElementTray, so
		/// the tray must have been attached first.
		/// </summary>
		private void UpdatePicturePreview()
		{
			if (!m_PicturePreviewBox.Visible || m_MediaElementTray.SelectedMediaElements == null)
			{
				return;
			}
			IMediaElementCollection selectedMediaElements = m_MediaElementTray.SelectedMediaElements;
			m_PicturePreviewBox.SetMediaElementCollection(selectedMediaElements, 0);
		}

		/// <summary>
		/// Rebuilds the program list and keeps the current choice by matching on the application
		/// path.
		/// </summary>
		private void RefreshProgramListView()
		{
			string selectedProgram = string.Empty;

			if (m_ProgramListView.SelectedItems.Count > 0)
			{
				Application application = (Application)m_ProgramListView.SelectedItems[0].Tag;
				selectedProgram = application.Path;
			}

			UpdateOpenProgramListView(selectedProgram);
		}

		/// <summary>
		/// The list's Tag works as a re-entry guard: a non-null Tag means a rebuild is in progress,
		/// so a nested call returns at once. The finally block clears it even when loading fails.
		/// </summary>
		private void UpdateOpenProgramListView(string selectedProgram)
		{
			try
			{
				if (m_ProgramListView.Tag != null)
				{
					return;
				}

				m_ProgramListView.Tag = 1;
				m_ProgramListView.EnableToolTip = false;

				// clear the lists for new data
				m_ProgramListView.Items.Clear();
				m_ProgramListView.MultiSelect = false;
				// Each item's ImageIndex is the icon count before its own icon is added, so item i
				// pairs with icon i. An item is selected only when its path equals
				// selectedProgram; with an empty string none is selected unless an application has
				// an empty path.
				IList<Application> openCandidateApps = destinationViewModel.ModelOpen.OpenCandidateApps;
				System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
				imageList.ColorDepth = ColorDepth.Depth32Bit;
				foreach (Application application in openCandidateApps)
				{
					System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
					item.SubItems.Add(application.Nickname);
					item.Text = application.Nickname;
					item.Tag = application;
					item.ImageIndex = imageList.Images.Count;
					item.Selected = application.Path == selectedProgram;
					m_ProgramListView.Items.Add(item);
					imageList.Images.Add(application.Icon);
				}

				m_ProgramListView.ImageList = imageList;
			}
			finally
			{
				m_ProgramListView.Tag = null;
			}
		}

		/// <summary>
		/// Stores the chosen printer in the model and then rebuilds the size lists for it.
		/// </summary>
		private void m_PrinterCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintCurrentPrinter = (String)m_PrinterCombo.SelectedItem;
			ReInitializePrintPanel();
		}

		private void EnableOptimizeForCutCheck(bool isEnable)
		{
			m_OptimizeForCutCheck.Enabled = isEnable;
		}

        /// <summary>
        /// m_IsReInitialPrintPanel silences the size warning during a rebuild. m_IsNeedAddBoarder
        /// is set by the paper-size handler when the paper is one of the borderless strip sizes
        /// that force a border.
        /// </summary>
        bool m_IsReInitialPrintPanel = false;
        bool m_IsNeedAddBoarder = false;
        /// <summary>
        /// The border checkbox is usable only when the paper does not force a border and the
        /// selected printer is not reported as multi-page. When it is not usable it is forced to
        /// checked; otherwise its state is kept. With no printer selected nothing changes. Failures
        /// are logged.
        /// </summary>
        private void EnableAddBorderCheck()
        {
            try
            {
                if (m_PrinterCombo.SelectedItem != null && !String.IsNullOrEmpty(m_PrinterCombo.SelectedItem.ToString()))
                {
                    bool isEnableCheckBox = !m_IsNeedAddBoarder && !Inkjet.Printing.Utilities.IsMultiPage(m_PrinterCombo.SelectedItem.ToString());
                    m_AddBorderCheck.Checked = isEnableCheckBox ? m_AddBorderCheck.Checked : true;   
                    m_AddBorderCheck.Enabled = isEnableCheckBox;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), 1, LogCategory.Exception, this); 
            }
        }

		/// <summary>
		/// The combo index is used directly as an index into the model's print-size list; this
		/// holds because the combo was filled from that list in the same order. Optimize for
		/// cutting makes sense only when print and paper sizes differ.
		/// </summary>
		private void m_PrintSizeCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintPrintSize = destinationViewModel.ModelPrintAndPreview.PrintPossiblePrintSizes[m_PrintSizeCombo.SelectedIndex];
			EnableOptimizeForCutCheck(!destinationViewModel.ModelPrintAndPreview.PrintPrintSize.Size.Equals(destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size));

			SetPreivewState();
			EnableAddBorderCheck();
		}

		/// <summary>
		/// The range check covers the case where the combo holds the full fallback list and its
		/// index has no entry in the model's list.
		/// </summary>
		private void m_PaperSizeCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			if (m_PaperSizeCombo.SelectedIndex >= 0 && m_PaperSizeCombo.SelectedIndex < destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes.Count)
			destinationViewModel.ModelPrintAndPreview.PrintPaperSize = destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes[m_PaperSizeCombo.SelectedIndex];			
			SizeF currentSize = GetCurrentPaperSize();
			// These five borderless strip sizes always print with a border, so the checkbox is
			// locked on.
			if (PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Borderless_2_In_X_6_In_2RowsOf1)) == 0
				|| PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Borderless_2_In_X_6_In_3RowsOf1)) == 0
				|| PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Borderless_3_In_X_12_In_1Row)) == 0
				|| PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Borderless_4_In_X_5_In_2Rows)) == 0
				|| PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Borderless_XPF120_L_1Row)) == 0)
			{
				m_IsNeedAddBoarder = true;
				m_AddBorderCheck.Checked = true;
				m_AddBorderCheck.Enabled = false;
			}
			else
			{
				m_IsNeedAddBoarder = false;
				m_AddBorderCheck.Enabled = true;
			}
			// Tray 0 is the default. Paper larger than 5 x 7 (CompareSizes above 0) moves to tray
			// 1, so the tray combo needs at least two entries for large paper.
			m_PaperTrayCombo.SelectedIndex = 0;
			if (PaperPrintSizes.CompareSizes(currentSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_5_In_7_In)) > 0)
			{
				m_PaperTrayCombo.SelectedIndex = 1;
			}
			destinationViewModel.ModelPrintAndPreview.PrintPaperTrayItem = (Item)m_PaperTrayCombo.SelectedItem;
			EnableOptimizeForCutCheck(!destinationViewModel.ModelPrintAndPreview.PrintPrintSize.Size.Equals(destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size));
			
			SetPreivewState();
			EnableAddBorderCheck();
		}

		/// <summary>
		/// Sizes the label 50 pixels smaller than the page area. Example: previewer 400 wide with a
		/// 300-wide page gives a 250-wide label at X offset 50 + 25 = 75, leaving 25 pixels on each
		/// side of the page. Vertically it starts at the page top and stops 50 pixels short.
		/// </summary>
		private void UpdateNoPreviewLabelState()
		{
			if (!m_NoPreviewLabel.Visible)
			{
				return;
			}

			// maintain a standard size for the 'no preview' label
			m_NoPreviewLabel.Height = m_DocumentPreviewer.PageViewerSize.Height - DefaultCompressionValue;
			m_NoPreviewLabel.Width = m_DocumentPreviewer.PageViewerSize.Width - DefaultCompressionValue;

			m_NoPreviewLabel.Location = new System.Drawing.Point(
					m_DocumentPreviewer.Location.X + (m_DocumentPreviewer.Width - m_DocumentPreviewer.PageViewerSize.Width) / 2 + 25,
					m_DocumentPreviewer.Location.Y + (m_DocumentPreviewer.Height - m_DocumentPreviewer.PageViewerSize.Height) / 2);
		}

		/// <summary>
		/// Compares the print size with the paper size. When the print fits (CompareSizes at or
		/// below 0) the paper is white. Otherwise the paper goes dark, the label shows only on the
		/// Print panel, and a warning box appears unless the view is detaching or rebuilding the
		/// print panel.
		/// </summary>
		private void SetPreivewState()
		{
			if (m_DocumentPreviewer == null || !m_DocumentPreviewer.Visible)
			{
				m_NoPreviewLabel.Visible = false;
				return;
			}

			SizeF currentSize = GetCurrentPaperSize();
			SizeF currentPrintSize = GetCurrentPrintSize();
			bool isShowPaperSize = PaperPrintSizes.CompareSizes(currentPrintSize, currentSize) <= 0;
			if (isShowPaperSize)
			{
				m_NoPreviewLabel.Visible = false;
				m_DocumentPreviewer.PaperColor = PreviewPaperColor;
				
			}
			else
			{
				m_NoPreviewLabel.Visible = m_DestinationMethodPanel.ExpandedPanel == m_PrintPanel && !isShowPaperSize;
				m_DocumentPreviewer.PaperColor = NoPreviewPaperColor;
				m_NoPreviewLabel.ForeColor = NoPreviewForeColor;
				m_NoPreviewLabel.BackColor = m_DocumentPreviewer.PaperColor;
				UpdateNoPreviewLabelState();

                if (!m_IsDeteching && !m_IsReInitialPrintPanel)
                {
                    MessageForm.Show(this, Resources.ErrorMsgPrintSizeLargerThanPaperSize, "<<ProductName>>");
                }
			}
		}

		/// <summary>
		/// Returns SizeF.Empty when nothing is selected; otherwise the item's value, which must be
		/// a SizeF.
		/// </summary>
		private SizeF GetCurrentPaperSize()
		{
			if (m_PaperSizeCombo.SelectedItem == null)
			{
				return SizeF.Empty;
			}

			return (SizeF)((Item)m_PaperSizeCombo.SelectedItem).Value;
		}

		private SizeF GetCurrentPrintSize()
		{
			if (m_PrintSizeCombo.SelectedItem == null)
			{
				return SizeF.Empty;
			}

			return (SizeF)((Item)m_PrintSizeCombo.SelectedItem).Value;
		}

		private void m_PaperTrayCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintPaperTrayItem = (Item)m_PaperTrayCombo.SelectedItem;
			EnableAddBorderCheck();
		}

		/// <summary>
		/// The copies value is stored as an int; the numeric control's min and max keep it in
		/// range.
		/// </summary>
		private void m_CopiesNumber_ValueChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopies = (int)m_CopiesNumber.Value;
		}

		private void m_OptimizeForCutCheck_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintOptimizeForCutting = m_OptimizeForCutCheck.Checked;
		}

		private void m_AddBorderCheck_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelPrintAndPreview.PrintAddBorder = m_AddBorderCheck.Checked;
		}

		private void m_PrintButton_Click(object sender, EventArgs args)
		{
			DoPrint();
		}
		/// <summary>
		/// Refreshes the border state first. When the print fits the paper, the 3D printing service
		/// may pick another printer, and a null answer cancels the print. Failures in either step
		/// are logged and printing goes on. Marking images as Sent is what later lets
		/// ResetCommandsAction enable Done.
		/// </summary>
		private void DoPrint()
		{
			try
			{
				EnableAddBorderCheck();
				this.Refresh();
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, "Error occurs when check if need \"Add Border\" checked as default.", 3, this);
			}

			try
			{
				if (PaperPrintSizes.CompareSizes(destinationViewModel.ModelPrintAndPreview.PrintPrintSize.Size, destinationViewModel.ModelPrintAndPreview.PrintPaperSize.Size) <= 0)
				{
					I3DPrintingService _3DPrintingService = ServiceLocator.Current.GetService<I3DPrintingService>();
					String printername = _3DPrintingService.DoPrint(m_PrinterCombo.SelectedItem as String);
					if (printername != null)
						m_PrinterCombo.SelectedItem = printername;
					else
						return; // Cancel printing since printer is not available, during 3DPrinting SendToSDK that triggers while print
				}
			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, "Error occurs when select printer.", 3, this);
			}
			// foreach casts each selected element to Image, so every selected element must be an
			// Image.
			foreach (Image image in m_MediaElementTray.SelectedMediaElements)
			{
				image.Sent = true;
			}

			// Copies are pushed again just before the print command, in case the value changed
			// without a ValueChanged event.
			destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopies=(int)m_CopiesNumber.Value;
            destinationViewModel.ModelPrintAndPreview.CommandDo.Execute(null);
        
			// ungray DONE button
			SetDoneButton();

		}


		#region Save

		/// <summary>
		/// Stores the folder and records whether it is empty. Save is enabled only when the folder
		/// is non-empty and something is selected; the file-name state is not re-checked here.
		/// </summary>
		private void m_FolderPathText_TextChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSave.SaveFolder = m_FolderPathText.Text;
            if (m_FolderPathText.Text != null && m_FolderPathText.Text.Length > 0)
			{
				isFilePathEmpty = false;
				m_SaveButton.Enabled = isElementSelected;
			}
			else 
			{
				isFilePathEmpty = true;
				m_SaveButton.Enabled = false;
			
			}
		}

		/// <summary>
		/// Same rule as the folder box, and the result is also copied onto the navigation action
		/// command. Indexing Count-2 needs at least two commands; the null test only covers an
		/// empty slot.
		/// </summary>
		private void m_FilenameText_TextChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSave.SaveFileName = m_FilenameText.Text;

			if (m_FilenameText.Text != null && m_FilenameText.Text.Length > 0)
			{
				isFilenameTextEmpty = false;
				m_SaveButton.Enabled = isElementSelected;
			}
			else
			{
				isFilenameTextEmpty = true;
				m_SaveButton.Enabled = false;

			}
			INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();
			int commandsCount = m_NavigationService.Commands.Count;
            if (m_NavigationService.Commands[commandsCount - 2] != null)	//Finish button
				m_NavigationService.Commands[commandsCount - 2].Enabled = m_SaveButton.Enabled;
		}

		/// <summary>
		/// After the browse command, the chosen folder is written back into the box, and that
		/// assignment fires the folder handler, which checks it again.
		/// </summary>
		private void m_BrowseButton_Click(object sender, EventArgs args)
		{
			destinationViewModel.ModelSave.CommandBrowseFolder.Execute(null);
			m_FolderPathText.Text = destinationViewModel.ModelSave.SaveFolder;
		}

		private void m_SaveCombineMultiplePagesCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSave.SaveCombineMultiplePages = m_SaveCombineMultiplePagesCheckBox.Checked;
		}

		/// <summary>
		/// Compression applies only to JPEG. Combining pages is allowed, and turned on, for formats
		/// with no OCR output or plain-text OCR, and turned off for the other OCR outputs.
		/// </summary>
		private void m_SaveSaveTypeCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			Inkjet.Destination.IO.ImageFormatItem imageFormatItem = (ImageFormatItem)((Item)m_SaveSaveTypeCombo.SelectedItem).Value;
			bool isCompressionOn = imageFormatItem.ImageFormat == ImageFormat.Jpeg;
			m_SaveCompressionPanel.Enabled = isCompressionOn;
			destinationViewModel.ModelSave.SaveImageFormatIndex = m_SaveSaveTypeCombo.SelectedIndex;

			bool isCombine = imageFormatItem.OCROutput == OCRType.None || imageFormatItem.OCROutput == OCRType.PlainText;
			m_SaveCombineMultiplePagesCheckBox.Enabled = isCombine;
			m_SaveCombineMultiplePagesCheckBox.Checked = isCombine;
		}

		/// <summary>
		/// Low slider positions are pulled into a narrower band: 0 gives 10, 25 gives 30 and 50
		/// gives 50. Above 50 the value passes through unchanged, so 75 stays 75. Both branches
		/// give 50 at the break point.
		/// </summary>
		private void m_SaveCompression_ValueChanged(object sender, EventArgs e)
		{
			if (m_SaveCompression.Value <= DefaultCompressionValue)
			{
				destinationViewModel.ModelSave.SaveCompression = (int)(m_SaveCompression.Value * 0.8 + 10);
			}
			else
			{
				destinationViewModel.ModelSave.SaveCompression = m_SaveCompression.Value;
			}
		}

		private void m_SaveButton_Click(object sender, EventArgs args)
		{
			DoSave();
		}

		/// <summary>
		/// Called from AttachMediaElementTray and undone by UnSubscribEvents in
		/// DetachMediaElementTray. Removing a new EventHandler works because delegates with the
		/// same target and method compare equal.
		/// </summary>
		private void SubscribEvents()
		{

			m_FilenameText.RestrictInput += new EventHandler(m_FilenameText_RestrictInput);
		}
		private void UnSubscribEvents()
		{
			m_FilenameText.RestrictInput -= new EventHandler(m_FilenameText_RestrictInput);
		}

		/// <summary>
		/// Raised when the file-name box refuses a typed character; the warning appears just below
		/// the box.
		/// </summary>
		private void m_FilenameText_RestrictInput(object sender, EventArgs e)
		{
			NotifyUserWithToolTip(Properties.Resources.BaseNameInvalidWarning, GetControlTooltipPoint(m_FilenameText));
		}

		private void NotifyUserWithToolTip(string message, System.Drawing.Point point)
		{
			if (!String.IsNullOrEmpty(message))
			{
				m_ToolTipForWarning.Show(message, this, point, m_DurationTimeToolTip);
			}
		}

		/// <summary>
		/// Takes the control's bottom-left corner in its parent's coordinates, converts it to
		/// screen coordinates and then into this view's client coordinates. The control must have a
		/// parent.
		/// </summary>
		private System.Drawing.Point GetControlTooltipPoint(System.Windows.Forms.Control control)
		{
			Point location = control.Location;
			Point control_Point = new Point(location.X, control.Location.Y + control.Height);
			return this.PointToClient(control.Parent.PointToScreen(control_Point));
		}

		/// <summary>
		/// Only runs the model's save command; the folder and file name are already in the model
		/// from the TextChanged handlers.
		/// </summary>
		private void DoSave()
		{
			destinationViewModel.ModelSave.CommandDo.Execute(null);

			// ungray DONE button  
			SetDoneButton();
		}

		#endregion // Save

		#region Email

		/// <summary>
		/// Optimize is available only for JPEG and is checked whenever it is available. Combine
		/// follows the same OCR rule as the Save panel.
		/// </summary>
		private void m_EmailSaveTypeCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			destinationViewModel.ModelEmail.EmailImageFormatIndex = m_EmailSaveTypeCombo.SelectedIndex;
			Inkjet.Destination.IO.ImageFormatItem imageFormatItem = (ImageFormatItem)((Item)m_EmailSaveTypeCombo.SelectedItem).Value;

			m_EmailOptimizeForEmailCheckBox.Enabled = imageFormatItem.ImageFormat == ImageFormat.Jpeg;
			m_EmailOptimizeForEmailCheckBox.Checked = m_EmailOptimizeForEmailCheckBox.Enabled;
			m_EmailCombineCheckBox.Enabled = imageFormatItem.OCROutput == OCRType.None || imageFormatItem.OCROutput == OCRType.PlainText;
			m_EmailCombineCheckBox.Checked = m_EmailCombineCheckBox.Enabled;
		}

		private void m_EmailOptimizeForEmailCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelEmail.EmailOptimizeForEmail = m_EmailOptimizeForEmailCheckBox.Checked;
		}

		private void m_EmailCombineCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelEmail.EmailCombineMultiplePages = m_EmailCombineCheckBox.Checked;
		}

		private void m_EmailButton_Click(object sender, EventArgs args)
		{
			DoSendEmail();
		}

		private void DoSendEmail()
		{
			destinationViewModel.ModelEmail.CommandDo.Execute(null);

			// ungray DONE button
			SetDoneButton();
		}

		#endregion // Email

		#region Open

		/// <summary>
		/// Shows the program picker centred on this view with a wait cursor. After OK the list is
		/// reloaded with the previous choice kept, and Open is re-checked.
		/// </summary>
		private void m_FindProgramButton_Click(object sender, EventArgs args)
		{
			Cursor = Cursors.WaitCursor;
			GetApplicationsForm getAppForm = new GetApplicationsForm();
			getAppForm.Purpose = GetApplicationsForm.PurposeType.ForDestination;
			// Centring example: an 800 x 600 view and a 400 x 300 dialog give client point (200,
			// 150), which is converted to screen coordinates.
			getAppForm.Location = PointToScreen(new Point(Width / 2 - getAppForm.Size.Width / 2, Height / 2 - getAppForm.Size.Height / 2));

			if (Inkjet.Utilities.Window.ShowDialog(getAppForm) == DialogResult.OK)
			{
				// refresh the application list
				RefreshProgramListView();

				m_OpenButton.Enabled = destinationViewModel.GetSelectedImages().Count > 0 && m_ProgramListView.SelectedItems.Count > 0;
			}
			// Disposed here, on the window's thread: under Mono a control left to the finalizer
			// (its tree list hides its tooltip through Invoke) ends the program.
			getAppForm.Dispose();
			Cursor = Cursors.Default;
		}

		private void m_OpenSaveTypeCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
		{
			destinationViewModel.ModelOpen.OpenImageFormatIndex = m_OpenSaveTypeCombo.SelectedIndex;
			Inkjet.Destination.IO.ImageFormatItem imageFormatItem = (ImageFormatItem)((Item)m_OpenSaveTypeCombo.SelectedItem).Value;

			bool isCompressionOn = imageFormatItem.ImageFormat == ImageFormat.Jpeg;
			m_OpenCompressionPanel.Enabled = isCompressionOn;
			m_OpenCombineCheckBox.Enabled = imageFormatItem.OCROutput == OCRType.None || imageFormatItem.OCROutput == OCRType.PlainText;
			m_OpenCombineCheckBox.Checked = m_OpenCombineCheckBox.Enabled;
		}

		/// <summary>
		/// Uses the same mapping as the Save slider: 0 gives 10, 50 gives 50 and 100 gives 100.
		/// </summary>
		private void m_OpenCompression_ValueChanged(object sender, EventArgs args)
		{
			if (m_OpenCompression.Value <= DefaultCompressionValue)
			{
				destinationViewModel.ModelOpen.OpenCompression = (int)(m_OpenCompression.Value * 0.8 + 10);
			}
			else
			{
				destinationViewModel.ModelOpen.OpenCompression = m_OpenCompression.Value;
			}
		}

		private void m_OpenCombineCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelOpen.OpenCombineMultiplePages = m_OpenCombineCheckBox.Checked;
		}

		private void m_OpenButton_Click(object sender, EventArgs args)
		{
			DoOpen();
		}

		/// <summary>
		/// Open needs both a selected image and a selected program. The navigation action command
		/// mirrors that state.
		/// </summary>
		private void m_ProgramListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_OpenButton.Enabled = destinationViewModel.GetSelectedImages().Count > 0 && m_ProgramListView.SelectedItems.Count > 0;
			INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();
			int commandsCount = m_NavigationService.Commands.Count;
            if (m_NavigationService.Commands[commandsCount - 2] != null)	//Finish button
			{	m_NavigationService.Commands[commandsCount - 2].Enabled = m_OpenButton.Enabled;
			}
		}

		/// <summary>
		/// Passes the chosen program, or null when none is selected, to the model before running
		/// the open command.
		/// </summary>
		private void DoOpen()
		{
			destinationViewModel.ModelOpen.OpenSelectedApp = m_ProgramListView.SelectedItems.Count > 0
				? (Application)m_ProgramListView.SelectedItems[0].Tag
				: null;

			destinationViewModel.ModelOpen.CommandDo.Execute(null);

			// ungray DONE button
			SetDoneButton();
		}

		#endregion // Open

		/// <summary>
		/// Enables the last navigation command (Done) when there are at least two commands and that
		/// slot is not null.
		/// </summary>
		private void SetDoneButton()
		{
			INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();

			// Enable done button
			if (m_NavigationService != null && m_NavigationService.Commands != null)
			{
				int count = m_NavigationService.Commands.Count;
				if (count > 1
					&& m_NavigationService.Commands[count - 1] != null)
				{
					m_NavigationService.Commands[count - 1].Enabled = true;
				}
			}
		}

		#region EasyShare

		private void m_EasyShareSelectExistRadioButton_CheckedChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Creating a new album turns on the name box; choosing an existing album turns it off.
		/// </summary>
		private void m_EasyShareCreateNewRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendEss.SendEssCreateNewAlbum = m_EasyShareCreateNewRadioButton.Checked;
			m_EasyShareNewAlbumTextBox.Enabled = destinationViewModel.ModelSendEss.SendEssCreateNewAlbum;
		}

		private void m_EasyShareNewAlbumTextBox_TextChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendEss.SendEssNewAlbumName = m_EasyShareNewAlbumTextBox.Text;
		}

		private void m_EasyShareOpenSoftwareCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendEss.SendEssLaunchEss = m_EasyShareOpenSoftwareCheckBox.Checked;
		}

		private void m_EasyShareDoButton_Click(object sender, EventArgs args)
		{
			DoEasyShare();
		}

		/// <summary>
		/// The album name sent is the combo text for an existing album, or the new-album name
		/// trimmed of spaces. After sending, the panel is rebuilt so a new album shows up in the
		/// list.
		/// </summary>
		private void DoEasyShare()
		{
			// modelSendEss update command does not know which radio button is checked and new album name, so save state
			destinationViewModel.ModelSendEss.SendEssCreateNewAlbum = this.m_EasyShareCreateNewRadioButton.Checked;
			destinationViewModel.ModelSendEss.SendEssNewAlbumName = this.m_EasyShareNewAlbumTextBox.Text;
			destinationViewModel.ModelSendEss.SendEssLaunchEss = this.m_EasyShareOpenSoftwareCheckBox.Checked;
			destinationViewModel.ModelSendEss.SendEssSelectedAlbumName = m_EasyShareSelectExistRadioButton.Checked 
				? m_AlbumsComboBox.Text
				: m_EasyShareNewAlbumTextBox.Text.Trim();

			destinationViewModel.ModelSendEss.CommandDo.Execute(null);

			// update UI to reflect new album list and newly created album
			UpdateEasySharePanel();

			// ungray DONE button
			SetDoneButton();
		}
		#endregion // EasyShare

		#region FenriRel

		private void m_GalleryExistingAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Mirrors the gallery radio button into the model and turns the new-album name box on only
		/// in create-new mode.
		/// </summary>
		private void m_GalleryNewAlbumRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendKG.SendKGCreateNewAlbum = m_GalleryNewAlbumRadioButton.Checked;
			m_GalleryNewAlbumNameTextBox.Enabled = destinationViewModel.ModelSendKG.SendKGCreateNewAlbum;
		}

		private void m_GalleryNewAlbumNameTextBox_TextChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendKG.SendKGNewAlbumName = m_GalleryNewAlbumNameTextBox.Text;
		}

		private void m_OpenGalleryCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			destinationViewModel.ModelSendKG.SendKGLaunchKG = m_OpenGalleryCheckBox.Checked;
		}

		private void m_SendToGalleryButton_Click(object sender, EventArgs args)
		{
			DoSendToGallery();
		}

		/// <summary>
		/// Runs the gallery send command with whatever album settings the handlers above have
		/// stored, then enables Done.
		/// </summary>
		private void DoSendToGallery()
		{
			destinationViewModel.ModelSendKG.CommandDo.Execute(null);

			// ungray DONE button
			SetDoneButton();
		}

        #endregion // FenriRel

        /// <summary>
        /// With no error-handler service, nothing happens. An empty or missing failed-image list is
        /// reported as out of memory. Otherwise a load error is reported and every tray element
        /// whose path matches a failed image is removed. The loop runs backwards so removals do not
        /// shift entries it has not reached yet.
        /// </summary>
        private void m_DocumentPreviewer_LoadImageError(object sender, ImageLoadEventArgs e)
        {
            IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
            if (errorHandler != null)
            {
                if (e.FailedImages == null || e.FailedImages.Count <= 0)
                { // Out of memory
                    errorHandler.HandleError(this, ErrorCode.PaperPreview_OutOfMemory, Resources.OutofMemoryDestination);
                    return;
                }
                else
                { // Invalid picture
                    errorHandler.HandleError(this, ErrorCode.NoPicturesFoundInPlace, Resources.ErrorMsgLoadPictureGenericFailed);
                    for (int j = m_MediaElementTray.MediaElements.Count - 1; j >= 0; j--)
                    {
                        MediaElement me = m_MediaElementTray.MediaElements[j];
                        foreach (Image image in e.FailedImages)
                        {
                            if (((MediaElement)image).Path.Equals(me.Path))
                            {
                                m_MediaElementTray.Remove(me);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Clears the save info of images taken out of the selection and recomputes whether
        /// anything is selected. During a chain operation the preview reload is skipped and done
        /// once when the chain ends. The four action buttons are always recomputed.
        /// </summary>
        private void SelectedMediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (object item in e.OldItems)
                    {
                        (item as Image).SaveImageInfo.Reset();
                    }
                }
            }
            isElementSelected = (m_MediaElementTray.SelectedMediaElements != null && m_MediaElementTray.SelectedMediaElements.Count > 0);

            if (m_DocumentPreviewer == null)
            {
                return;
            }

            if (!m_ChainOperation)
            {
                m_DocumentPreviewer.SetDocument(destinationViewModel.ModelPrintAndPreview.Document);
                UpdatePicturePreview();
            }
            m_PrintButton.Enabled = isElementSelected && m_PrinterCombo.Items.Count>0;
            m_SaveButton.Enabled = isElementSelected && !isFilenameTextEmpty && !isFilePathEmpty;
            m_EmailButton.Enabled = isElementSelected;
            m_OpenButton.Enabled = isElementSelected && m_ProgramListView.SelectedItems.Count > 0;

            CollapsiblePanel selectedPanel = m_DestinationMethodPanel.ExpandedPanel;
            // On the four action panels, the navigation action command is enabled if any of the
            // four buttons is enabled. It is written only when that state changes, and only when
            // there are more than two commands.
            if ( (selectedPanel == m_PrintPanel ) 
                || (selectedPanel == m_OpenFilePanel) 
                || (selectedPanel == m_SavePanel) 
                || (selectedPanel == m_EmailPanel))
            {
                INavigationService m_NavigationService = ServiceLocator.Current.GetService<INavigationService>();
                int commandsCount = m_NavigationService.Commands.Count;
                bool isButtonEnabled = m_PrintButton.Enabled || m_SaveButton.Enabled || m_EmailButton.Enabled || m_OpenButton.Enabled;
                if (commandsCount > 2 && m_NavigationService.Commands[commandsCount - 2] != null
                    && m_NavigationService.Commands[commandsCount - 2].Enabled != isButtonEnabled)
                    m_NavigationService.Commands[commandsCount - 2].Enabled = isButtonEnabled;
            }
        }

        /// <summary>
        /// DocumentChanged handler. Layout is suspended while the previewer loads the new document.
        /// </summary>
        private void UpdatePrintDocument(Document document)
        {
			this.SuspendLayout();
            if (m_DocumentPreviewer != null)
                m_DocumentPreviewer.SetDocument(document);
		    this.ResumeLayout(false);
		}

		/// <summary>
		/// Walks the control tree recursively. Labels always get the handler; other controls get it
		/// only when they are panels with children, and the walk goes into any control that has
		/// children. Removal works with a new delegate because delegates compare by target and
		/// method.
		/// </summary>
		private void GoThroughControls(ControlCollection controls, bool isInitial)
		{
			foreach (Control control in controls)
			{
				if (control is Label)
				{
					if (isInitial)
						control.Click += new EventHandler(Control_Click);
					else
						control.Click -= new EventHandler(Control_Click);
				}
				else
				{
					if ((control.Controls.Count > 0))
					{
						if (control is Panel)
						{
							if (isInitial)
								control.Click += new EventHandler(Control_Click);
							else
								control.Click -= new EventHandler(Control_Click);
						}
						GoThroughControls(control.Controls, isInitial);
					}
				}
			}
		}
		/// <summary>
		/// Clicking a label or panel moves focus onto it and away from whatever input control had
		/// it.
		/// </summary>
		private void Control_Click(object sender, System.EventArgs e)
		{
			// To prevent control receiving focus after click on it
			((Control)sender).Focus();
		}

        /// <summary>
        /// With scan data, the scan mode decides. Otherwise the first selected tray element
        /// decides, and an empty selection counts as picture mode.
        /// </summary>
        private bool IsPictureMode()
        {
            if (m_ScanData != null)//coming from scanning tray
                return m_ScanData.ScanMode == ScanMode.SCAN_MODE_PICTURE;
            else
            {//coming from PictureBin
                bool result = true;
                if(m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements.Count > 0 && ((m_MediaElementTray.SelectedMediaElements[0] as Image).IsDocument))
                    result = false;
                return result;
            }
        }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}

		#region ITrayAdapter Implementation

		/// <summary>
		/// Attach with the media element tray.  Call this after the view has been repeopulated or initialize
		/// and associated settings have been initiated.
		/// </summary>
		public void AttachMediaElementTray()
		{
			//  Associate the view to the destination media element tray
			m_IsDeteching = false;
			// Looks up the tray service again on each attach, so the view follows whichever tray
			// is registered at that time.
			m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
			if (m_MediaElementTray != null)
			{
				// These subscriptions are removed in DetachMediaElementTray; attaching twice
				// without a detach in between would run each handler twice.
				m_MediaElementTray.SelectedMediaElements.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
				m_MediaElementTray.ChainOperationChanged += m_MediaElementTray_ChainOperationChanged;
				//always refresh the preview picture box                
				m_PicturePreviewBox.RefreshPreviewMediaElement = true;

				isElementSelected = (m_MediaElementTray.SelectedMediaElements != null && m_MediaElementTray.SelectedMediaElements.Count > 0);
				UpdatePicturePreview();
			}

			
            // DocumentChanged is hooked only if a document already exists at attach time.
            if (destinationViewModel.ModelPrintAndPreview.Document != null)
            {
                destinationViewModel.ModelPrintAndPreview.Document.DocumentChanged += UpdatePrintDocument;
            }

			m_PrintButton.Enabled = isElementSelected && m_PrinterCombo.Items.Count > 0;
			m_SaveButton.Enabled = isElementSelected && !isFilenameTextEmpty && !isFilePathEmpty;
			m_EmailButton.Enabled = isElementSelected;
			m_OpenButton.Enabled = isElementSelected && m_ProgramListView.SelectedItems.Count > 0;

			m_DestinationMethodPanel.Focus();

			// When there is scan data and the highest image resolution reaches the configured
			// threshold, only the Save panel stays enabled and it is expanded; every other panel
			// is disabled and collapsed. Otherwise all panels are enabled.
			m_ScanData = ServiceLocator.Current.GetService<IScanData>();
			if (m_ScanData != null && GetHighestResolution(m_MediaElementTray)>=Properties.Settings.Default.HighResolutionScanThreshold)
			{
				m_PicturePreviewBox.OperationButtonsEnabled = false;
				foreach (CollapsiblePanel panel in m_DestinationMethodPanel.CollapsiblePanels)
				{
					panel.Enabled = false;
					panel.Expanded = false;
					if (panel == m_SavePanel)
					{
						panel.Enabled = true;
						panel.Expanded = true;
					}
				}
			}
			else
			{
				m_PicturePreviewBox.OperationButtonsEnabled = true;
				foreach (CollapsiblePanel panel in m_DestinationMethodPanel.CollapsiblePanels)
				{
					panel.Enabled = true;
				}
			}

			try
			{
				// A document scan defaults to tray 1, Letter paper and fit-to-page. Anything else
				// defaults to tray 0, fit-image and 4x6. The model is then synced by combo index,
				// so a failed lookup is logged and the rest of the attach goes on.
				if (m_ScanData != null && m_ScanData.ScanMode == ScanMode.SCAN_MODE_DOCUMENT)
				{
					m_PaperTrayCombo.SelectedIndex = 1;
					m_PaperSizeCombo.SelectedItem = PaperPrintSizes.PaperActualSizeToItem(PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_Letter), m_PaperSizeCombo.Items);
					m_PrintSizeCombo.SelectedIndex = GetSelectedPrintSizeIndex(PrintSizeEnum.PS_PRINT_AUTO_FIT_TO_PAGE);
				}
				else
				{
					m_PaperTrayCombo.SelectedIndex = 0;
					m_PrintSizeCombo.SelectedIndex = GetSelectedPrintSizeIndex(PrintSizeEnum.PS_Fit_Image);
					m_PaperSizeCombo.SelectedItem = PaperPrintSizes.PaperActualSizeToItem(PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_4_In_6_In), m_PaperSizeCombo.Items);
				}
				destinationViewModel.ModelPrintAndPreview.PrintPaperTrayItem = (Item)m_PaperTrayCombo.SelectedItem;
				destinationViewModel.ModelPrintAndPreview.PrintPrintSize = destinationViewModel.ModelPrintAndPreview.PrintPossiblePrintSizes[m_PrintSizeCombo.SelectedIndex];
				destinationViewModel.ModelPrintAndPreview.PrintPaperSize = destinationViewModel.ModelPrintAndPreview.PrintPossiblePaperSizes[m_PaperSizeCombo.SelectedIndex];

			}
			catch (Exception ex)
			{
				LoggerManager.Write(ex, "Failed to select '8.5 x 11' or '4 x 6' item of PaperSizeCombo.", 3, this);
			}
		    // The default save format is chosen again now that m_ScanData is known for this visit.
		    InitialSaveSaveComboBox();
            m_PrintPaperTrayPanel.Visible = destinationViewModel.ModelPrintAndPreview.PrintPaperTraySelectable;
			m_DocumentPreviewer.LoadImageError += m_DocumentPreviewer_LoadImageError;
			SubscribEvents();

			// Initialize copies number
			m_CopiesNumber.Value = destinationViewModel.ModelPrintAndPreview.PrintNumberOfCopiesMin;

			// Initialize PanelButton
			SetNaviagtorBar(m_DestinationMethodPanel.ExpandedPanel);
		}

		/// <summary>
		/// Returns the largest resolution among the NorderixImage elements in the tray and ignores
		/// every other element type. Example: resolutions 300, 1200 and 600 give 1200.
		/// </summary>
		private int GetHighestResolution(IMediaElementTray m_MediaElementTray)
		{
			List<NorderixImage> images = new List<NorderixImage>();
			foreach (MediaElement me in m_MediaElementTray.MediaElements)
			{
				if (me != null && me is NorderixImage)
				{
					images.Add(me as NorderixImage);
				}
			}

			int highest_resolution = 0;
			foreach (NorderixImage image in images)
			{
				// Returns 0 when the tray holds no NorderixImage elements.
				if (image.Resolution >= highest_resolution)
					highest_resolution = image.Resolution;
			}

			return highest_resolution;
		}

        /// <summary>
        /// True while the tray runs a chain operation; the selection handler then skips preview
        /// reloads.
        /// </summary>
        bool m_ChainOperation = false;

        /// <summary>
        /// Shows a wait cursor while a chain operation runs. When it ends, the previews are
        /// reloaded once, a full garbage collection runs with finalizers drained in between, and
        /// the cursor is restored.
        /// </summary>
        private void m_MediaElementTray_ChainOperationChanged(object sender, EventArgs e)
        {
            m_ChainOperation = m_MediaElementTray.ChainOperation;
            if (this.Cursor != Cursors.WaitCursor)
                this.Cursor = Cursors.WaitCursor;
            if (!m_ChainOperation)
            {
                m_DocumentPreviewer.SetDocument(destinationViewModel.ModelPrintAndPreview.Document);
                UpdatePicturePreview();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Set at the start of a detach and cleared by AttachMediaElementTray, so the combo resets
        /// below do not show the size warning.
        /// </summary>
        bool m_IsDeteching = false;
		/// <summary>
		/// Undoes AttachMediaElementTray. It clears the save info of every tray element (each must
		/// be an Image), removes the event handlers, puts the print settings back to fit-image on
		/// 4x6, and expands the Print panel for the next visit. Dispose also calls it.
		/// </summary>
		public void DetachMediaElementTray()
		{
			m_IsDeteching = true;
			if (m_MediaElementTray != null)
			{
				foreach (MediaElement me in m_MediaElementTray.MediaElements)
				{
					(me as Image).SaveImageInfo.Reset();
				}
				m_MediaElementTray.SelectedMediaElements.CollectionChanged -= new NotifyCollectionChangedEventHandler(SelectedMediaElements_CollectionChanged);
                m_MediaElementTray.ChainOperationChanged -= m_MediaElementTray_ChainOperationChanged;
			}
			if (destinationViewModel.ModelPrintAndPreview.Document != null)
			{
                destinationViewModel.ModelPrintAndPreview.Document.DocumentChanged -= UpdatePrintDocument;
			}
			// Set the 4'x6' item of PaperSizeCombo to its default state.
			m_PrintSizeCombo.SelectedIndex = GetSelectedPrintSizeIndex(PrintSizeEnum.PS_Fit_Image);
			m_PaperSizeCombo.SelectedItem = PaperPrintSizes.PaperActualSizeToItem(PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.PS_4_In_6_In), m_PaperSizeCombo.Items);

			//show print on the right pane when entering destination
			m_DestinationMethodPanel.ExpandedPanel = m_PrintPanel;
			m_PrintPanel.Expanded = true;
			if (m_DocumentPreviewer != null)
			{
				m_DocumentPreviewer.LoadImageError -= m_DocumentPreviewer_LoadImageError;
			}
			UnSubscribEvents();
		}

		/// <summary>
		/// Finds the first print-size item whose size equals the one for the given enum exactly.
		/// When none matches it returns 0, so the first item is the fallback.
		/// </summary>
		private int GetSelectedPrintSizeIndex(PrintSizeEnum printSize)
		{
			SizeF actualSize = PaperPrintSizes.PrintSizeEnumToActualSize(printSize);

			int index = 0;
			foreach (Item item in m_PrintSizeCombo.Items)
			{
				if ((SizeF)item.Value == actualSize)
				{
					return index;
				}
				index++;
			}
			return 0;
		}

        #endregion // ITrayAdapter Implementation

        #endregion // GUI Functions
    }
}
