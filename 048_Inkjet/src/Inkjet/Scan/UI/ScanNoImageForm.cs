/*
 * Binds a scan-settings panel to a ScanNoImagePresentationModel in both directions. Radio-button
 * clicks, checkbox changes and combo selections write into the model's ScanData, and
 * PropertyChanged notifications from ScanData and from the model rewrite the controls. A model
 * must be supplied through PresentationModel or SetModel before InitalizeView, which fills the
 * controls and only then subscribes to the model's PropertyChanged. ScanData notifications are
 * wired separately by SubscribEvents and removed by UnsubscribEvents. Changes to the resolution
 * selection are reported outward through NextStateChanged as a bool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Menu;
using Inkjet.Core;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Scan.PresentationModel;
using Inkjet.Scan.Properties;
using Inkjet.Scanning;

namespace Inkjet.Scan.UI
{
  /// <summary>
  /// The scan view that sets up a scan without showing a preview image.
  /// </summary>
  public partial class ScanNoImageForm : UserControl, IScanView
  {

    #region Private data members.

    /// <summary>
    /// Shared by every handler; most of them dereference it without a null check, so it has to be
    /// set before the view is used.
    /// </summary>
    private ScanNoImagePresentationModel m_PresentationModel;
    /// <summary>
    /// False while InitalizeView fills the controls. Every UI handler returns early while it is
    /// false, so programmatic Checked or SelectedItem changes are not written back into ScanData.
    /// </summary>
    private bool m_HasInitialized;
    /// <summary>
    /// While true, the resolution handler ignores selection changes.
    /// </summary>
    private bool m_IsChangedFromUI;    
   
    /// <summary>
    /// Backing delegate for NextStateChanged, invoked through OnNextStateChanged.
    /// </summary>
    private event EventHandler<BoolFlagEventArgs> m_NextStateChanged;

    private Point m_PictureBoxLocation;
    private Point m_ResolutionLocation;

    #endregion

    #region Constructors.

    /// <summary>
    /// Constructs a new <see cref="ScanNoImageForm"/>.
    /// </summary>
    public ScanNoImageForm()
    {
      InitializeComponent();

      // Read after InitializeComponent so it holds the position applied from the form's resources.
      m_ResolutionLocation = m_ResolutionLabel.Location;
    }

    #endregion

    #region Properties.

    /// <summary>
    /// Gets or sets the presentation model.
    /// </summary>
    public ScanNoImagePresentationModel PresentationModel
    {
      get { return m_PresentationModel; }
      set
      {
        // Assigning the same instance is a no-op. A new model is only stored here; its events are
        // hooked by InitalizeView and SubscribEvents.
        if (m_PresentationModel == value)
        {
          return;
        }

        m_PresentationModel = value;
      }
    }

    #endregion

    #region Event.

    /// <summary>
    /// Raises when NextStateChanged.
    /// </summary>
    public event EventHandler<BoolFlagEventArgs> NextStateChanged
    {
      // Explicit accessors forward to the private field so OnNextStateChanged can test it for
      // subscribers.
      add { m_NextStateChanged += value; }
      remove { m_NextStateChanged -= value; }
    }

    #endregion
    #region IScanView Members

    /// <summary>
    /// Initializes the view.
    /// </summary>
    public void InitalizeView()
    {
      // Anchoring all four sides makes the view stretch with its host.
      Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      // Cleared first so handlers fired while controls are filled do nothing. The handler is
      // subscribed only afterwards, and each call adds it again, so calling this twice handles
      // every model notification twice.
      m_HasInitialized = false;
      InitializeControlState();

      if (m_PresentationModel != null)
      {
        m_PresentationModel.PropertyChanged += m_PresentationModel_PropertyChanged;
      }
      m_HasInitialized = true;
    }

    /// <summary>
    /// Initializes the state of all controls.
    /// </summary>
    private void InitializeControlState()
    {
      // With no model the controls keep their designer state.
      if (m_PresentationModel == null)
      {
        return;
      }

      // Printers are filled first because the preview button's enabled state at the end depends on
      // the printer item count.
      SetPrinterComboState();

      m_PictureRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Picture;
      m_DocumentRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Document;

      // Picture mode moves the collage checkbox 40 pixels below the resolution label and hides the
      // duplex panel. Other modes defer to SetDuplexFeederADF, which shows the panel only for a
      // printer that supports duplex ADF.
      if (m_PictureRadioButton.Checked)
      {
        m_CollageCheckBox.Location = new Point(m_CollageCheckBox.Location.X, m_ResolutionLabel.Location.Y + 40);
        m_PanelDuplexADF.Hide();
      }
      else
      {
        SetDuplexFeederADF();
      }

      m_ColorRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Color;
      m_BlackWhiteRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.BlackAndWhite;

      // In Picture mode any non-color ScanType is shown as black-and-white.
      if(m_PresentationModel.ScanData.ScanMode == ScanMode.Picture && m_PresentationModel.ScanData.ScanType != ScanType.Color)
      {
        m_BlackWhiteRadioButton.Checked = true;
      }

      // Styling.      
      m_PerfectPageCheckBox.Checked = m_PresentationModel.ScanData.IsPerfectPageChecked;
      m_CollageCheckBox.Checked = m_PresentationModel.ScanData.IsCombineChecked;      
      m_PerfectPageCheckBox.Visible = m_PresentationModel.ScanData.IsPerfectPageVisible;
      m_CollageCheckBox.Visible = m_PresentationModel.ScanData.IsCombineVisible;  

      m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;
      // Items are cleared before the list is rebuilt from ScanData.Resolutions. CurrentResolution
      // is a string, so it is trimmed and converted to match the int items; " 300" selects 300,
      // and non-numeric text makes Convert.ToInt32 throw FormatException.
      m_ResolutionComboBox.Items.Clear();
      List<int> resols = m_PresentationModel.ScanData.Resolutions;
      m_ResolutionComboBox.Items.AddRange(resols);
      m_ResolutionComboBox.SelectedItem = Convert.ToInt32(m_PresentationModel.ScanData.CurrentResolution.Trim());

      // The fix button starts disabled, and preview is enabled only if at least one printer name
      // was listed.
      m_FixScanButton.Enabled = false ;
      m_PreviewScanButton.Enabled = m_PrintersComboBox.Items.Count >= 1;
    }

    /// <summary>
    /// handle the state of the printers combobox.
    /// </summary>
    private void SetPrinterComboState()
    {
      // Cleared first so repeated calls do not duplicate names.
      m_PrintersComboBox.Items.Clear();

      // Any missing piece (no model, no installed printer, or no current printer) leaves the combo
      // disabled, showing the not-installed text.
      if (m_PresentationModel == null || !m_PresentationModel.IsPrinterInstalled || m_PresentationModel.AiOPrinters.CurrentPrinter == null)
      {
        m_PrintersComboBox.Enabled = false;
        m_PrintersComboBox.Text = Properties.Resources.PrinterNotInstalled;
        return;
      }
      
      m_PrintersComboBox.Enabled = true;

      foreach (AiOPrinter item in m_PresentationModel.AiOPrinters.InstalledPrinters)
      {
        m_PrintersComboBox.Items.Add(item.PrinterName);        
      }

      // The selection follows ScanData.CurrentPrinter, while the guard above checks
      // AiOPrinters.CurrentPrinter.
      if (m_PresentationModel.ScanData.CurrentPrinter != null)
      {
        m_PrintersComboBox.SelectedItem = m_PresentationModel.ScanData.CurrentPrinter.PrinterName;
      }
    }

    /// <summary>
    /// Previews the scan.
    /// </summary>
    private void m_PreviewScanButton_Click(object sender, EventArgs e)
    {
      // Preview work is left entirely to the model.
      m_PresentationModel.ExecutePreviewScanCommand();
    }

    #region - radiobuttons' clicks -

    private void m_PictureRadioButton_Click(object sender, EventArgs e)
    {
      // The radio handlers only store the choice in ScanData. If SubscribEvents was called, any
      // notification ScanData raises returns through ScanData_PropertyChanged to update the icon
      // and panels.
      if (!m_HasInitialized)
      {
        return;
      }

      m_PresentationModel.ScanData.ScanMode = ScanMode.Picture;
    }

    private void m_DocumentRadioButton_Click(object sender, EventArgs e)
    {
      if (!m_HasInitialized)
      {
        return;
      }

      m_PresentationModel.ScanData.ScanMode = ScanMode.Document;
    }

    private void m_ColorRadioButton_Click(object sender, EventArgs e)
    {
      if (!m_HasInitialized)
      {
        return;
      }
      m_PresentationModel.ScanData.ScanType = ScanType.Color;
    }

    private void m_BlackWhiteRadioButton4_Click(object sender, EventArgs e)
    {
      if (!m_HasInitialized)
      {
        return;
      }
      m_PresentationModel.ScanData.ScanType = ScanType.BlackAndWhite;
    }

    private void m_GreyscaleRadioButton_Click(object sender, EventArgs e)
    {
      if (!m_HasInitialized)
      {
        return;
      }

      m_PresentationModel.ScanData.ScanType = ScanType.BlackAndWhite;
    }

    #endregion

    /// <summary>
    /// Raises NextStateChanged only when someone is subscribed.
    /// </summary>
    private  void OnNextStateChanged(bool state)
    {
      if (m_NextStateChanged != null)
      {
        m_NextStateChanged(this, new BoolFlagEventArgs(state));
      }
    }

    /// <summary>
    /// Handles the ResolutionComboBox SelectedIndexChanged event.
    /// </summary>
    private void m_ResolutionComboBox_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
    {
      // Guarded like the other UI handlers, and also skipped while m_IsChangedFromUI is set.
      if (!m_HasInitialized || m_IsChangedFromUI)
      {
        return;
      }
      // SelectedItem is an int stored back as its decimal string, so 600 becomes "600".
      m_PresentationModel.ScanData.CurrentResolution = m_ResolutionComboBox.SelectedItem.ToString();
    }    

    /// <summary>
    /// Handles the PrinterComboBox SelectedIndexChanged event.
    /// </summary>
    private void m_PrintersComboBox_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
    {
      if (!m_HasInitialized)
      {
        return;
      }

      // The first installed printer whose name matches and that IsConfigured accepts becomes
      // current, and its name becomes SelectedPrinterName. If none qualifies, the model is left
      // unchanged.
      string selectedPrinter = m_PrintersComboBox.SelectedItem.ToString();

      foreach (AiOPrinter item in m_PresentationModel.AiOPrinters.InstalledPrinters)
      {
        if (selectedPrinter.Equals(item.PrinterName) && IsConfigured(item))
        {
          m_PresentationModel.AiOPrinters.CurrentPrinter = item;
          m_PresentationModel.SelectedPrinterName = selectedPrinter;

          break;
        }
      }
    }

    #region - checkbotxes' changed -

      private void m_CollageCheckBox_CheckedChanged(object sender, EventArgs e)
      {
        if (!m_HasInitialized)
        {
          return;
        }

        // Mirrors the checkbox into ScanData once initialization is done.
        m_PresentationModel.ScanData.IsCombineChecked = m_CollageCheckBox.Checked;
      }

      private void m_PerfectPageCheckBox_CheckedChanged(object sender, EventArgs e)
      {
        if (!m_HasInitialized)
        {
          return;
        }

        m_PresentationModel.ScanData.IsPerfectPageChecked = m_PerfectPageCheckBox.Checked;
      }

      private void m_CheckBoxDuplexFeeder_CheckedChanged(object sender, EventArgs e)
      {
          if (!m_HasInitialized)
          {
              return;
          }

          m_PresentationModel.ScanData.IsDuplexADF = m_CheckBoxDuplexFeeder.Checked;
      }      

    #endregion - checkbotxes' changed -

    #region - events' handling -

      /// <summary>
      /// Subscribes to necessary events.
      /// </summary>
      public void SubscribEvents()
      {
        // Separate from InitalizeView and paired with UnsubscribEvents. Each call adds another
        // handler.
        m_PresentationModel.ScanData.PropertyChanged += ScanData_PropertyChanged;
      }

      /// <summary>
      /// Unsubscribes all subscribed events.
      /// </summary>
      public void UnsubscribEvents()
      {
        m_PresentationModel.ScanData.PropertyChanged -= ScanData_PropertyChanged;
      }

      /// <summary>
      /// Sets the ui according to the various properties of the presentMaodel.
      /// </summary>
      public void SetUI()
      {
        // Unlike InitalizeView, this runs with m_HasInitialized already true, so handlers that
        // fire on programmatic changes are not suppressed.
        InitializeControlState();
      }
      
      /// <summary>
      /// Handles the property changed events of ScanData.
      /// </summary>
      private void ScanData_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        // Notifications from another thread are re-posted to the UI thread with the same
        // arguments, and this call returns at once.
        if (InvokeRequired)
        {
          PropertyChangedEventHandler d = ScanData_PropertyChanged;
          BeginInvoke(d, sender, e);
          return;
        }

        switch (e.PropertyName)
        {
          // A ScanType other than Color or BlackAndWhite leaves both of these buttons unchecked.
          case "ScanType":
            m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;
            m_ColorRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Color;
            m_BlackWhiteRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.BlackAndWhite;
            break;
          // Repeats the Picture and Document branches of InitializeControlState; any other mode
          // only updates the icon.
          case "ScanMode":           
            m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;
            switch (m_PresentationModel.ScanData.ScanMode)
            {
              case ScanMode.Picture:
                {
                  m_CollageCheckBox.Location = new Point(m_CollageCheckBox.Location.X, m_ResolutionLabel.Location.Y + 40);
                  m_PanelDuplexADF.Hide();
                  break;
                }
              case ScanMode.Document:
                {
                  SetDuplexFeederADF();                  
                }
                break;
              default: break;
            }
            break;          
          case "IsCombineVisible":
            m_CollageCheckBox.Visible = m_PresentationModel.ScanData.IsCombineVisible;
            break;
          case "IsPerfectPageVisible":
            m_PerfectPageCheckBox.Visible = m_PresentationModel.ScanData.IsPerfectPageVisible;
            break;          
          case "IsCombineChecked":
            m_CollageCheckBox.Checked = m_PresentationModel.ScanData.IsCombineChecked;
            break;
          case "IsPerfectPageChecked":
            m_PerfectPageCheckBox.Checked = m_PresentationModel.ScanData.IsPerfectPageChecked;
            break;
          case "IsGrayscaleVisible":

            break;
          // Reads the combo's current selection rather than ScanData. A value below
          // Settings.Default.HighResolutionScanThreshold raises NextStateChanged(true), and one at
          // or above it raises false. A parse failure propagates to the caller.
          case "CurrentResolution":
            try
            {
              int current_selected_res = int.Parse(m_ResolutionComboBox.SelectedItem.ToString());
              bool isHigResAvailable = current_selected_res >= Settings.Default.HighResolutionScanThreshold;
              OnNextStateChanged(!isHigResAvailable);
            }
            catch (Exception ec)
            {
              throw ec;
            }
            break;
          case "Resolutions":
            // Rebuilds the list and reselects the current resolution, converted to int to match
            // the items.
            m_ResolutionComboBox.Items.Clear();
            m_ResolutionComboBox.Items.AddRange(m_PresentationModel.ScanData.Resolutions);
            m_ResolutionComboBox.SelectedItem = Convert.ToInt32(m_PresentationModel.ScanData.CurrentResolution);
            break;
          default: break;
        }
      }  

      /// <summary>
      /// Check if Duplex Feeder ADF is supported, otherwise hide controls about using Duplex feeser ADF on this AiO device
      /// 
      /// </summary>
      private void SetDuplexFeederADF()
      {
          // The panel is shown only when the model, its AiOPrinters and the current printer all
          // exist, Picture is not checked, and the printer supports duplex ADF. The checkbox then
          // takes ScanData.IsDuplexADF, or true when ScanData is null.
          if(m_PresentationModel != null && m_PresentationModel.AiOPrinters != null && 
              m_PresentationModel.AiOPrinters.CurrentPrinter != null &&
              !m_PictureRadioButton.Checked && 
              m_PresentationModel.AiOPrinters.CurrentPrinter.IsSupportDuplexADF )
          {
              m_PanelDuplexADF.Show();
              if(m_PresentationModel.ScanData != null)
                m_CheckBoxDuplexFeeder.Checked = m_PresentationModel.ScanData.IsDuplexADF;
              else
                  m_CheckBoxDuplexFeeder.Checked = true;
          }
          else
          {
              m_PanelDuplexADF.Hide();
          }
      }
      /// <summary>
      /// Handles the property changed events of presentation model.
      /// </summary>
      private void m_PresentationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        // Marshalled to the UI thread the same way as ScanData notifications.
        if (InvokeRequired)
        {
          PropertyChangedEventHandler d = m_PresentationModel_PropertyChanged;
          BeginInvoke(d, sender, e);
          return;
        }

        switch (e.PropertyName)
        {
          // With no printer in ScanData nothing is selected; otherwise the item equal to the
          // printer's ToString() text is selected.
          case "CurrentPrinter":
            if(m_PresentationModel.ScanData.CurrentPrinter == null)
            {
              return;
            }
            m_PrintersComboBox.SelectedItem = m_PresentationModel.ScanData.CurrentPrinter.ToString();
            
            break;

          case "AiOPrinters":
            {
              // Rebuilds the printer list, then rechecks duplex support and the preview button for
              // the new list.
              SetPrinterComboState();
              SetDuplexFeederADF();
              m_PreviewScanButton.Enabled = m_PrintersComboBox.Items.Count >= 1;
            }
            break;

          case "IsPrinterInstalled":
            {
              // On success the current printer's name is appended to the existing items without
              // clearing them, then selected, and the combo is enabled.
              if (m_PresentationModel != null && m_PresentationModel.IsPrinterInstalled && m_PresentationModel.AiOPrinters.CurrentPrinter != null && m_PresentationModel.ScanData.CurrentPrinter != null)
              {          
                m_PrintersComboBox.Items.Add(m_PresentationModel.ScanData.CurrentPrinter.PrinterName);
                m_PrintersComboBox.SelectedItem = m_PresentationModel.ScanData.CurrentPrinter.PrinterName;

                if (!m_PrintersComboBox.Enabled)
                {
                  m_PrintersComboBox.Enabled = true;
                } // if (!m_PrintersComboBox.Enabled)
              }
              else
              {
                m_PrintersComboBox.Text = Properties.Resources.PrinterNotInstalled;
                m_PrintersComboBox.Enabled = false;
              }
            }
            break;

          default: break;

        }

      }

      /// <summary>
      /// Verifies if the scanner is configed.
      /// </summary>
      private bool IsConfigured(AiOPrinter printer)
      {
        // A null printer counts as not configured.
        if (printer == null)
        {
          return false;
        }

        Inkjet.Configuration.AiO.ModelMapElement conf = null;

        // ModelName takes precedence; DriverName is consulted only when ModelName is empty, and if
        // both are empty the result is false.
        if (!String.IsNullOrEmpty(printer.ModelName))
        {
          conf = ModelConfigurationHelper.GetModelConfiguration(printer.ModelName);
        }
        else if (!String.IsNullOrEmpty(printer.DriverName))
        {
          conf = ModelConfigurationHelper.GetModelConfigurationByDriverName(printer.DriverName);
        }

        return conf != null;
      }

      #endregion
    #endregion

    /// <summary>
    /// The as-cast yields null for any other model type, which leaves the view without a model, so
    /// InitializeControlState then does nothing.
    /// </summary>
    public void SetModel(ScanPresentationModel model)
    {
      // must be cast to its own presentetion model to be useful
      m_PresentationModel = model as ScanNoImagePresentationModel;
    }

  }
}
