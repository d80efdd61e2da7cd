/*
 * Base Windows Forms form for a scanner driver's user interface: it talks to the driver over
 * sockets and keeps every form in a tree in step with the driver's reports. The main form opens
 * the sockets in ConnectToDriver; the dispatchers live in static fields that every form shares.
 * Each task builder takes the next shared id, wraps one command in a task and sends it. The
 * sending form is then blocked through a TransparentPanel until TaskComplete brings back that id.
 * Reports from the driver are applied to the form's DriverControlManager and passed down to each
 * child form. Static fields also track the current and parent form, the brand icon and colour, the
 * single status message window, and a count of shown forms that sets the TaskIn timeout.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using c = Velneto.LorsaTix.OS.XmlTaskInterface.Constants;

namespace Velneto.LorsaTix.UI.DriverForms{
/// <summary>
/// Subclasses override the virtual Report*, Dialog*, Message* and TaskComplete members and call the
/// protected task builders. Most Report* overrides should call the base so that child forms still
/// receive the report.
/// </summary>
public class DriverFormBase : Form
{
  #region private data
  /// <summary>
  /// Read and written only through CenteringMode, and defaults to MainWindow. The centering methods
  /// in this class position forms without consulting it.
  /// </summary>
  private DriverWindowCenteringMode m_driverwindowcenteringmode = DriverWindowCenteringMode.MainWindow;

  /// <summary>
  /// The parent form that ShowForm blocked with a transparent panel. Hide unblocks it, brings it to
  /// the front, activates it and clears this field. A modal ShowMainForm clears it without
  /// unblocking anything.
  /// </summary>
  private Form m_formDisabledWindow = null;
  /// <summary>
  /// The window that ExternalForm.SetParent returned when ShowFormToApp reparented this form. Hide
  /// gives it back to SetParent and then clears it, so the form returns to its previous parent.
  /// </summary>
  private IWin32Window m_iwin32windowParentPrevious = null;
  /// <summary>
  /// The value ms_driverformbaseParent held when ShowForm ran for this form. Hide uses it to move
  /// the shared current and parent slots back by one level, but only when it is non-null.
  /// </summary>
  private DriverFormBase m_driverformbasePrevParent = null;
  /// <summary>
  /// Exposed as the protected static DisableCentering property.
  /// </summary>
  protected static bool ms_blDisableCentering = false;
  /// <summary>
  /// Together with ms_driverformbaseParent, forms a two-deep stack of shown forms. ShowForm pushes
  /// onto it and Hide pops it. MessageBoxParent reads the current slot.
  /// </summary>
  private static DriverFormBase ms_driverformbaseCurrent = null;
  private static DriverFormBase ms_driverformbaseParent = null;

  /// <summary>
  /// These four connection objects are shared by all forms. Only ConnectToDriver on the main form
  /// creates them, and DisconnectFromDriver stops and clears them. A null dispatcher means that
  /// direction is not connected.
  /// </summary>
  private static TaskOutDispatcher ms_taskoutdispatcher = null;
  private static TaskInDispatcher ms_taskindispatcher = null;
  private static DataInDispatcher ms_dataindispatcher = null;
  private static SocketNegotiation ms_socketnegotiation = null;
  /// <summary>
  /// Boxed ids of the tasks this form has sent. Each one blocked the form once, and TaskComplete
  /// removes it and unblocks the form once.
  /// </summary>
  private ArrayList m_arraylistTaskEnableUser = null;


  /// <summary>
  /// Count of forms that are currently marked as shown, changed only through FormWasShown. It
  /// switches the TaskIn dispatcher timeout between zero (while any form is shown) and UI_TIMEOUT
  /// seconds (when none is).
  /// </summary>
  private static int ms_iFormsShown = 0;
  /// <summary>
  /// The one non-modal status window that all forms share. MessageShow replaces it. MessageClear
  /// and the window's own ClearEvent close it and set this field back to null.
  /// </summary>
  private static MessageShowForm ms_messageshowform = null;
  /// <summary>
  /// Forms nested under this one. Discovery, registration, task completion and every report are
  /// passed down through this list, one level per call.
  /// </summary>
  private ArrayList m_arraylistChildForms = null;
  private DriverControlManager m_drivercontrolmanager = null;
  /// <summary>
  /// Set to true only at the end of a successful ConnectToDriver, and cleared by
  /// DisconnectFromDriver.
  /// </summary>
  private static bool ms_blConnected = false;
  /// <summary>
  /// The form that ConnectToDriver accepts as the connector. It also becomes the TaskIn
  /// dispatcher's task executor. It must be assigned through MainDriverForm before connecting.
  /// </summary>
  private static DriverFormMain ms_driverformmain = null;
  /// <summary>
  /// Shared task id counter. Each builder takes the current value with a post-increment, so ids
  /// rise by one for every task built, across all forms, whether or not the send succeeds.
  /// </summary>
  private static long ms_lNextTaskId = Task.INVALID_TASK_ID;
  /// <summary>
  /// While true, SettingChanged returns before SetValue. Control changes made while a driver report
  /// is being applied are therefore not sent back to the driver as setvalue tasks.
  /// </summary>
  private static bool ms_blUpdatingFromDriver = false;
  /// <summary>
  /// The label and setting ids that the whole tree has mapped, collected by AddMappedToRegistered.
  /// GetRegisteredValues sends the settings list.
  /// </summary>
  private static ArrayList ms_arraylistRegisteredLabels = null;
  private static ArrayList ms_arraylistRegisteredSettings = null;
  /// <summary>
  /// A single ToolTip that the constructor hands to every form's control manager.
  /// </summary>
  private static ToolTip ms_tooltip = null;
  /// <summary>
  /// Sent as the language of each getecdo request. It may be null if never set.
  /// </summary>
  private static string ms_strLanguage = null;

  private Icon m_iconBrand = null;
  /// <summary>
  /// A hidden holder instance, made with the private constructor, that carries only the brand icon
  /// and colour. The constructor and the Icon and BackColor setters read from it.
  /// </summary>
  private static DriverFormBase ms_driverformbaseBrand = null;

  /// <summary>
  /// Color.Empty means no brand colour has been set.
  /// </summary>
  private Color m_colorBackColorBrand = Color.Empty;

  /// <summary>
  /// Loaded once by the static constructor. The two flags below record whether a built-in default
  /// image replaced a resource that could not be loaded.
  /// </summary>
  private static Bitmap ms_bitmapScannerSmall = null;
  private static Bitmap ms_bitmapScannerLarge = null;
  private static Icon ms_appIcon = null;
  private static bool ms_boolDefaultScannerSmall = false;
  private static bool ms_boolDefaultScannerLarge = false;

  /// <summary>
  /// A see-through panel docked over a form to block input while tasks run. Up to eight panels
  /// exist, one per form. Each keeps a count of active blocks and a list of up to eight forms shown
  /// on top of its form.
  /// </summary>
  private class TransparentPanel : Panel
  {
    /// <summary>
    /// The forms shown on top of the parent form, packed from index 0. FormOnTopAdd appends at the
    /// first free slot, FormOnTopRemove shifts later entries down, and OnMouseClick and FindTopForm
    /// use the last filled slot.
    /// </summary>
    private Form[] m_aform = new Form[8];
    /// <summary>
    /// Block count. Any value above zero means the parent form is blocked. Each disable raises it
    /// by one and each enable lowers it by one, stopping at zero.
    /// </summary>
    private int m_iEnabled = 0;
    /// <summary>
    /// Used only in Visible style. It latches to true once the parent is null or has been visible,
    /// because showing the panel earlier is skipped.
    /// </summary>
    private bool m_blParentVisibleYet = false;

    /// <summary>
    /// Win32 EnableWindow, used by Native style to disable or re-enable the parent's whole window.
    /// </summary>
    [DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

    /// <summary>
    /// Pool of panels shared by all forms, found or filled by GetTransparentPanel. Nothing in this
    /// class clears a slot once it has been assigned.
    /// </summary>
    private static TransparentPanel[] ms_atransparentpanel = new TransparentPanel[8];
    /// <summary>
    /// Visible shows and hides the panel itself. Enabled toggles the panel control's own Enabled
    /// state. Native disables the parent window through EnableWindow.
    /// </summary>
    private enum Style { Visible = 0, Enabled = 1, Native = 2 }
    private static Style ms_style = Style.Visible;
    /// <summary>
    /// Chooses Native style when the OS version string contains "Microsoft Windows", and Visible
    /// style otherwise. The static constructor does not select Enabled style.
    /// </summary>
    static TransparentPanel()
    {
      if (System.Environment.OSVersion.ToString().Contains("Microsoft Windows")) {
        ms_style = Style.Native;
      } else {
        ms_style = Style.Visible;
      }
    }

    /// <summary>
    /// a_blEnable true means block a_form. When a child form (a_formCurrent) blocks another form,
    /// the child is added to that form's on-top list, and it is removed again when the block is
    /// lifted. The result is true while any form is still listed on top. It is false when the pool
    /// is full. Example: child B blocks A, so B is listed, the count is 1 and the result is true. B
    /// unblocks A, so B is removed, the count is 0 and the result is false.
    /// </summary>
    public static bool TransparentPanelUpdate(Form a_form, Form a_formCurrent, bool a_blEnable)
    {
      TransparentPanel transparentpanel = null;
      transparentpanel = GetTransparentPanel(a_form);
      if (transparentpanel != null)
      {
        // A form blocking itself, as SendTaskToDriver does, changes only the count and not the
        // on-top list.
        if (a_form != a_formCurrent)
        {
          if (a_blEnable) {
            transparentpanel.FormOnTopAdd(a_formCurrent);
          } else {
            transparentpanel.FormOnTopRemove(a_formCurrent);
          }
        }
        transparentpanel.Enabled = a_blEnable;
        return (transparentpanel.m_aform[0] != null);
      }
      return false;
    }

    /// <summary>
    /// True when the panel over a_form has a block count above zero. A form with no panel is
    /// reported as not blocked.
    /// </summary>
    public static bool IsPanelEnabled(Form a_form)
    {
      for (int x = 0; x < ms_atransparentpanel.Length; x++)  {
        if (ms_atransparentpanel[x] != null)  {
          if (ms_atransparentpanel[x].Parent == a_form)  {
            return ms_atransparentpanel[x].Enabled;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Hides Control.Enabled with a counter, so nested blocks stack. Example: two tasks sent gives
    /// a count of 2; the first completion leaves 1 and the form stays blocked; the second gives 0
    /// and the block is released. Only the change from 0 to 1 and from 1 to 0 touches the window.
    /// </summary>
    public bool Enabled
    {
      get   { return( m_iEnabled != 0 ); }
      set
      {
        if (value) {
          if (m_iEnabled == 0) {
            EnabledBase(true);
          }
          m_iEnabled++;
          Log.WriteDebugMessage("TransparentPanel Enable, count: " + m_iEnabled);
        }
        else {
          // An extra unblock is logged and the count is held at zero, so one stray enable cannot
          // make the count negative.
          m_iEnabled--;
          if (m_iEnabled < 0) {
            m_iEnabled = 0;
            Log.WriteDebugMessage("Too many disables");
          }
          Log.WriteDebugMessage("TransparentPanel Disable, count: " + m_iEnabled);
          if (m_iEnabled == 0) {
            EnabledBase(false);
            // When the last block is released, any forms still listed on top are logged and
            // dropped. A new blocking round then starts with an empty list.
            for (int x = 0; x < m_aform.Length; x++) {
              if (m_aform[x] != null) {
                Log.WriteMessage("PANEL'S FORMS NOT CLEARED OUT: " + x + " " + m_aform[x].Text);
                m_aform[x] = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// A click on the blocking panel goes to the last form listed on top. It then follows
    /// FindTopForm through each form's own panel to the deepest blocking form, activates that form
    /// and beeps. Example: Main is blocked by A, and A is blocked by B. A click on Main's panel
    /// reaches A, then B, and B is activated. With no forms listed, the click is handled normally.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs a_mouseeventsargs)
    {
      for (int x = (m_aform.Length - 1); x >= 0; x--) {
        if (m_aform[x] != null) {
          Form formTop = m_aform[x];
          Form formTopNext;
          while((formTopNext = FindTopForm(formTop)) != null) {
            formTop = formTopNext;
          }
          formTop.Activate();
          System.Media.SystemSounds.Beep.Play();
          return;
        }
      }
      base.OnMouseClick(a_mouseeventsargs);
    }

    /// <summary>
    /// Adds the Win32 WS_EX_TRANSPARENT extended style. The panel is then painted after the windows
    /// beneath it, so the form's controls stay visible through it.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        createParams.ExStyle |= 0x00000020;
        return createParams;
      }
    }

    /// <summary>
    /// The background is left unpainted so the panel does not cover the form's contents.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs a_painteventargs)
    {
    }

    /// <summary>
    /// Returns the pooled panel whose Parent is a_form. Otherwise it creates one in the first empty
    /// slot, docked to fill the form and brought to the front. It starts hidden for Visible and
    /// Native styles and shown for Enabled style. It returns null when all eight slots hold panels
    /// for other forms, and that form then cannot be blocked.
    /// </summary>
    private static TransparentPanel GetTransparentPanel(Form a_form)
    {
      int iFirstEmpty = -1;
      for (int x = 0; x < ms_atransparentpanel.Length; x++) {
        if (ms_atransparentpanel[x] == null) {
          // Only the first empty slot is remembered, and the loop keeps scanning in case a later
          // slot already belongs to a_form.
          if (iFirstEmpty == -1) {
            iFirstEmpty = x;
          }
        }
        else if (ms_atransparentpanel[x].Parent == a_form) {
          return(ms_atransparentpanel[x]);
        }
      }
      if (iFirstEmpty == -1) {
        Log.WriteMessage("AT MAXIMUM FOR PANELS USED TO DISABLE");
        return(null);
      }
      ms_atransparentpanel[iFirstEmpty] = new TransparentPanel();
      ms_atransparentpanel[iFirstEmpty].Parent = a_form;
      ms_atransparentpanel[iFirstEmpty].Dock = DockStyle.Fill;
      ms_atransparentpanel[iFirstEmpty].BringToFront();
      switch (ms_style) {
      case Style.Visible:   ms_atransparentpanel[iFirstEmpty].Visible = false; break;
      case Style.Enabled:   ms_atransparentpanel[iFirstEmpty].Visible = true; break;
      case Style.Native:    ms_atransparentpanel[iFirstEmpty].Visible = false; break;
      }
      return(ms_atransparentpanel[iFirstEmpty]);
    }

    /// <summary>
    /// Because FormOnTopRemove keeps the entries packed, the first null slot is the end of the
    /// list. When all eight slots are used, the form is logged and not recorded.
    /// </summary>
    private void FormOnTopAdd(Form a_form)
    {
      for (int x = 0; x < m_aform.Length; x++) {
        if (m_aform[x] == null) {
          m_aform[x] = a_form;
          return;
        }
      }
      Log.WriteMessage("OUT OF SLOTS FOR FORM");
    }

    /// <summary>
    /// a_blEnable true means apply the block. Native style passes the inverse to EnableWindow, so
    /// blocking disables the parent window. Visible style shows the panel over the form to catch
    /// clicks, but only after the parent has been visible. Before that the request is just logged.
    /// </summary>
    private void EnabledBase(bool a_blEnable)
    {
      if (ms_style == Style.Enabled) {
        base.Enabled = a_blEnable;
      }
      else if (ms_style == Style.Native) {
        if (Parent != null) {
          EnableWindow(Parent.Handle, !a_blEnable);
        }
      }
      else {
        if (!m_blParentVisibleYet) {
          m_blParentVisibleYet = ((Parent == null) || Parent.Visible );
        }
        if (m_blParentVisibleYet) {
          Visible = a_blEnable;
        }
        else {
          Log.WriteDebugMessage("NO PARENT YET");
        }
      }
    }

    /// <summary>
    /// Removes the first slot holding a_form and moves each later non-null entry down one place.
    /// Example: [A, B, C] becomes [B, C, null] after removing A. A form that is not listed is only
    /// logged.
    /// </summary>
    private void FormOnTopRemove(Form a_form)
    {
      for (int x = 0; x < m_aform.Length; x++) {
        if (m_aform[x] == a_form) {
          m_aform[x] = null;
          for (x++; x < m_aform.Length; x++) {
            if (m_aform[x] != null) {
              m_aform[x-1] = m_aform[x];
              m_aform[x] = null;
            }
          }
          return;
        }
      }
      Log.WriteDebugMessage("form not found");
    }

    /// <summary>
    /// Looks up the panel over a_form and returns its last listed on-top form. It returns null if
    /// a_form has no panel or nothing is listed on top of it.
    /// </summary>
    private Form FindTopForm(Form a_form)
    {
      for (int x = 0; x < ms_atransparentpanel.Length; x++)  {
        if (ms_atransparentpanel[x] != null) {
          if (ms_atransparentpanel[x].Parent == a_form) {
            for (int y = (ms_atransparentpanel[x].m_aform.Length - 1); y >= 0; y--) {
              if (ms_atransparentpanel[x].m_aform[y] != null) {
                return(ms_atransparentpanel[x].m_aform[y]);
              }
            }
            return(null);
          }
        }
      }
      return(null);
    }
  }
  #endregion

  #region public (and internal) methods
  /// <summary>
  /// Runs once before any form is created. It builds the shared tooltip and registration lists,
  /// then loads the scanner bitmaps and app icon from the resource file named by the
  /// KDS_UIRESOURCEFILE environment variable. Any load that throws leaves its field null.
  /// </summary>
  static DriverFormBase()
  {
    ms_tooltip = new ToolTip();
    ms_arraylistRegisteredLabels = new ArrayList();
    ms_arraylistRegisteredSettings = new ArrayList();
    string strResourceFile = System.Environment.GetEnvironmentVariable("KDS_UIRESOURCEFILE");
    if (string.IsNullOrEmpty(strResourceFile)) {
      Log.WriteMessage("Unable to locate KDS_UIRESOURCEFILE");
    }
    else {
      try {
        ms_bitmapScannerSmall = new Bitmap(Resource.GetBitmap(strResourceFile, "SCANNERSMALL"));
      } catch {
        ms_bitmapScannerSmall = null;
      }
      try {
        ms_bitmapScannerLarge = new Bitmap(Resource.GetBitmap(strResourceFile, "SCANNERLARGE"));
      } catch {
        ms_bitmapScannerLarge = null;
      }
      try {
        // The icon is read from raw resource data through a MemoryStream rather than as a bitmap
        // resource.
        ms_appIcon = new Icon(new MemoryStream(Resource.GetData(strResourceFile, "APPICON")));
      } catch {
        ms_appIcon = null;
      }
    }
    // The built-in small scanner image is used only when the app icon also failed to load. With an
    // icon but no small bitmap, BitmapScannerSmall stays null and IsDefaultScannerSmall stays
    // false.
    if ((ms_bitmapScannerSmall == null) && (ms_appIcon == null)) {
      Log.WriteDebugMessage("Can't load scanner small bitmap, using default");
      ms_boolDefaultScannerSmall = true;
      ms_bitmapScannerSmall = Velneto.LorsaTix.UI.Properties.Resources.ScannerSmall;
    }
    // The large image falls back to the built-in resource whenever it could not be loaded,
    // regardless of the icon.
    if (ms_bitmapScannerLarge == null) {
      Log.WriteDebugMessage("Can't load scanner large bitmap, using default");
      ms_boolDefaultScannerLarge = true;
      ms_bitmapScannerLarge = Velneto.LorsaTix.UI.Properties.Resources.ScannerLarge;
    }
  }

  /// <summary>
  /// StartPosition is Manual because the centering methods set Location themselves. A brand icon or
  /// colour registered earlier is copied in here. Both setters also enforce the brand whenever they
  /// are assigned later.
  /// </summary>
  public DriverFormBase()
  {
    StartPosition = FormStartPosition.Manual;
    m_arraylistChildForms = new ArrayList();
    m_drivercontrolmanager = new DriverControlManager();
    m_drivercontrolmanager.ToolTip = ms_tooltip;
    m_arraylistTaskEnableUser = new ArrayList();
    if (ms_driverformbaseBrand != null) {
      if (ms_driverformbaseBrand.m_iconBrand != null) {
        Icon = ms_driverformbaseBrand.m_iconBrand;
      }
      if (ms_driverformbaseBrand.m_colorBackColorBrand != Color.Empty) {
        BackColor = ms_driverformbaseBrand.m_colorBackColorBrand;
      }
    }
  }

  /// <summary>
  /// Used only to create the brand holder. It skips the public constructor's setup, so the holder
  /// has no child list, control manager or task list and serves only for its brand fields.
  /// </summary>
  private DriverFormBase(bool a_boolIgnore)
  {
  }

  /// <summary>
  /// Modal mode takes ExternalForm.IWin32Window as the owner and removes the minimize box.
  /// Non-modal mode shows the box and passes no owner. Both count the form as shown before
  /// ShowFormToApp positions it and shows it.
  /// </summary>
  public void ShowMainForm(bool a_blModal)
  {
    IWin32Window iwin32windowApp = null;
    if (a_blModal) {
      iwin32windowApp = ExternalForm.IWin32Window;
      MinimizeBox = false;
      m_formDisabledWindow = null;
    }
    else {
      MinimizeBox = true;
    }
    FormWasShown = true;
    ShowFormToApp(a_blModal, iwin32windowApp);
  }

  /// <summary>
  /// Hides Form.Icon. Once a brand icon exists it replaces any assigned value, including the value
  /// the constructor assigns.
  /// </summary>
  public virtual System.Drawing.Icon Icon
  {
    get { return( base.Icon ); }
    set
    {
      if (ms_driverformbaseBrand != null) {
        if (ms_driverformbaseBrand.m_iconBrand != null) {
          base.Icon = ms_driverformbaseBrand.m_iconBrand;
          return;
        }
      }
      base.Icon = value;
    }
  }

  /// <summary>
  /// Overrides BackColor, so even assignments made through a Control reference give way to the
  /// brand colour once one is set.
  /// </summary>
  public override Color BackColor
  {
    get { return( base.BackColor ); }
    set
    {
      if (ms_driverformbaseBrand != null) {
        if (ms_driverformbaseBrand.m_colorBackColorBrand != Color.Empty) {
          base.BackColor = ms_driverformbaseBrand.m_colorBackColorBrand;
          return;
        }
      }
      base.BackColor = value;
    }
  }

  /// <summary>
  /// Creates the brand holder on first use. Only the first non-null icon is kept and later icons
  /// are ignored. Forms already built keep their icon until Icon is set on them again.
  /// </summary>
  public static void BrandIcon(System.Drawing.Icon a_icon)
  {
    if (ms_driverformbaseBrand == null) {
      ms_driverformbaseBrand = new DriverFormBase(false);
    }
    if (a_icon != null){
      if (ms_driverformbaseBrand.m_iconBrand == null) {
        ms_driverformbaseBrand.m_iconBrand = a_icon;
      }
    }
  }

  /// <summary>
  /// Works like BrandIcon: the first colour other than Color.Empty is kept for good.
  /// </summary>
  public static void BrandBackColor(System.Drawing.Color a_color)
  {
    if (ms_driverformbaseBrand == null) {
      ms_driverformbaseBrand = new DriverFormBase(false);
    }
    if (a_color != Color.Empty) {
      if (ms_driverformbaseBrand.m_colorBackColorBrand == Color.Empty) {
        ms_driverformbaseBrand.m_colorBackColorBrand = a_color;
      }
    }
  }

  /// <summary>
  /// True only when a_formParent is non-null and currently visible. ShowForm uses this to choose
  /// between child mode and showing over the external application.
  /// </summary>
  public bool FormShownAsChild(Form a_formParent)
  {
    if (a_formParent != null) {
      if (a_formParent.Visible) {
        return(true);
      }
    }
    return(false);
  }

  /// <summary>
  /// Saves the old parent slot in this form, moves the current form into the parent slot and makes
  /// this form current. Hide reverses these three steps. The form is also counted as shown for the
  /// TaskIn timeout.
  /// </summary>
  public virtual void ShowForm(Form a_formParent)
  {
    m_driverformbasePrevParent = ms_driverformbaseParent;
    ms_driverformbaseParent = ms_driverformbaseCurrent;
    ms_driverformbaseCurrent = this;
    FormWasShown = true;

    // In child mode the form is centred over its parent and blocks it with the parent's
    // transparent panel. It is then shown owned by the parent and activated, and Hide undoes the
    // block. Otherwise the form is shown over the external application window without an owner.
    if (FormShownAsChild(a_formParent)) {
      CenterToForm(a_formParent);
      m_formDisabledWindow = a_formParent;
      EnableForm(m_formDisabledWindow, false);
      Show(a_formParent);
      Activate();
    }
    else {
      ShowFormToApp(false, null);
    }
  }

  /// <summary>
  /// Returns the current form only while it is visible, and null otherwise.
  /// </summary>
  public static IWin32Window MessageBoxParent()
  {
    if (ms_driverformbaseCurrent != null) {
      if (ms_driverformbaseCurrent.Visible) {
        return(ms_driverformbaseCurrent);
      }
    }
    return(null);
  }

  /// <summary>
  /// Hides Form.ShowDialog(). It returns Abort without showing anything, so callers must use
  /// ShowDialog(Form).
  /// </summary>
  public new DialogResult ShowDialog()
  {
    return( DialogResult.Abort );
  }

  /// <summary>
  /// With a parent, Windows Forms centres the dialog on it. Without one, the form is placed in the
  /// middle of the primary working area, kept on screen by CenterForm, and shown modally.
  /// </summary>
  public DialogResult ShowDialog(Form a_formParent)
  {
    if (a_formParent != null) {
      StartPosition = FormStartPosition.CenterParent;
      return( base.ShowDialog(a_formParent) );
    }
    else {
      CenterFormToWindow(false);
      return( base.ShowDialog() );
    }
  }

  /// <summary>
  /// Calls Hide first, so the parent is unblocked, the form stack is popped, the shown count drops
  /// and the external parent is restored before the form closes. Because this hides rather than
  /// overrides Close, a call through a Form reference skips these steps.
  /// </summary>
  public new void Close()
  {
    Hide();
    base.Close();
  }

  /// <summary>
  /// Undoes ShowForm and ShowFormToApp. The blocked parent is released first, then the current and
  /// parent slots are restored, and only if the form is still visible is the shown count
  /// decremented and the earlier external parent given back.
  /// </summary>
  public new void Hide()
  {
    if (m_formDisabledWindow != null) {
      EnableForm(m_formDisabledWindow, true);
      m_formDisabledWindow.BringToFront();
      m_formDisabledWindow.Activate();
      m_formDisabledWindow = null;
    }
    // The stack is popped only when a non-null parent was saved. A form shown while the parent
    // slot was null leaves the current and parent slots as ShowForm set them.
    if (m_driverformbasePrevParent != null) {
      ms_driverformbaseCurrent = ms_driverformbaseParent;
      ms_driverformbaseParent  = m_driverformbasePrevParent;
      m_driverformbasePrevParent = null;
    }
    if (Visible) {
      FormWasShown = false;
      if (m_iwin32windowParentPrevious != null) {
        ExternalForm.SetParent((Form)this, m_iwin32windowParentPrevious);
        m_iwin32windowParentPrevious = null;
      }
      base.Hide();
      Log.WriteDebugMessage("Form has been hidden");
    }
  }

  /// <summary>
  /// Called by the shared status window. It closes that window, clears the shared field and tells
  /// the driver that the message type was cleared with the ok button.
  /// </summary>
  private void m_messageshowform_ClearEvent()
  {
    string strMessageType = ms_messageshowform.MessageType;
    ms_messageshowform.Close();
    ms_messageshowform = null;
    MessageCleared(strMessageType, c.messageshow.buttons.ok);
  }

  public DriverWindowCenteringMode CenteringMode
  {
    get { return(m_driverwindowcenteringmode); }
    set { m_driverwindowcenteringmode = value; }
  }

  /// <summary>
  /// Centres this form on a_form's bounds, using CenterForm's screen clamping.
  /// </summary>
  private void CenterToForm(Form a_form)
  {
    Location = CenterForm(a_form.Location, a_form.Size, Size.Width, Size.Height);
  }

  /// <summary>
  /// Uses the primary screen's working area, or the external application window's bounds when
  /// a_blExternalForm is true.
  /// </summary>
  private void CenterFormToWindow(bool a_blExternalForm)
  {
    Point pointLocation;
    Size sizeWindow;
    if (!a_blExternalForm) {
      pointLocation = SystemInformation.WorkingArea.Location;
      sizeWindow = SystemInformation.WorkingArea.Size;
    }
    else {
      pointLocation = ExternalForm.Location;
      sizeWindow = ExternalForm.Size;
    }
    Location = CenterForm(pointLocation, sizeWindow, Size.Width, Size.Height);
  }

  /// <summary>
  /// Centres a form of a_iWidth by a_iHeight on the given area. Example: an area at (100,50) of
  /// size 800x600 and a 400x300 form gives X = 100 + 200 = 300 and Y = 50 + 150 = 200. A form wider
  /// than the area is shifted left by half the excess: a 300-wide area at X 100 with a 400-wide
  /// form gives 50. The result is then clamped twice, first to the union of all screens and then to
  /// the working area of the screen that holds it.
  /// </summary>
  private static Point CenterForm(Point a_pointLocation, Size a_size, int a_iWidth, int a_iHeight)
  {
    int iX;
    if (a_size.Width >= a_iWidth) {
      iX = a_pointLocation.X + ((a_size.Width - a_iWidth) / 2);
    }
    else {
      iX = a_pointLocation.X - ((a_iWidth - a_size.Width) / 2);
    }
    int iY;
    if (a_size.Height >= a_iHeight) {
      iY = a_pointLocation.Y + ((a_size.Height - a_iHeight) / 2);
    }
    else {
      iY = a_pointLocation.Y - ((a_iHeight - a_size.Height) / 2);
    }

    // Union of every screen's bounds, started from an empty rectangle at the origin.
    Rectangle rectangle = new Rectangle(0, 0, 0, 0);
    for (int x = 0; x < Screen.AllScreens.Length; x++) {
      rectangle = Rectangle.Union(rectangle, Screen.AllScreens[x].Bounds);
    }
    // The right edge is clamped before the left edge. If a form is wider than the area, the left
    // clamp runs last and the form's left side stays visible. The same order applies to the bottom
    // and top edges.
    if ((iX + a_iWidth) > rectangle.Width) {
      iX = rectangle.Width - a_iWidth;
    }
    if (iX < rectangle.Left) {
      iX = rectangle.Left;
    }
    if ((iY + a_iHeight) > rectangle.Height) {
      iY = rectangle.Height - a_iHeight;
    }
    if (iY < rectangle.Top) {
      iY = rectangle.Top;
    }

    rectangle.X = iX;
    rectangle.Y = iY;
    rectangle.Width = a_iWidth;
    rectangle.Height = a_iHeight;
    // GetWorkingArea picks the screen that contains most of the rectangle at the proposed
    // position. The clamps below keep the form inside that screen and off areas such as the
    // taskbar.
    Rectangle rectangleWorkingArea = Screen.GetWorkingArea(rectangle);
    if ((iX + a_iWidth) > rectangleWorkingArea.Right) {
      iX = rectangleWorkingArea.Right - a_iWidth;
    }
    if (iX < rectangleWorkingArea.Left) {
      iX = rectangleWorkingArea.Left;
    }
    if ((iY + a_iHeight) > rectangleWorkingArea.Bottom) {
      iY = rectangleWorkingArea.Bottom - a_iHeight;
    }
    if (iY < rectangleWorkingArea.Top) {
      iY = rectangleWorkingArea.Top;
    }
    return( new Point(iX, iY) );
  }

  /// <summary>
  /// Centres the form on the external application window and reparents it through
  /// ExternalForm.SetParent, keeping the previous parent for Hide. TopMost is set only around Show
  /// so the form comes to the front without staying on top. Show gets no owner, because the
  /// argument is cleared once SetParent has used it.
  /// </summary>
  private void ShowFormToApp(bool a_blModal, IWin32Window a_iwin32window)
  {
    bool blDisableAfterShow = false;
    CenterFormToWindow(true);
    m_iwin32windowParentPrevious = ExternalForm.SetParent(this, a_iwin32window);
    a_iwin32window = null;
    TopMost = true;
    // A form whose Control.Enabled is false is enabled for the Show call and disabled again right
    // after, so it appears in the same state it had before.
    if (!Enabled) {
      blDisableAfterShow = true;
      Enabled = true;
    }
    Show(a_iwin32window);
    if (blDisableAfterShow) {
      Enabled = false;
    }
    TopMost = false;
    Activate();
  }

  /// <summary>
  /// This is the base version of the 'dialog cleared' function.
  /// It will normally be overridden in sub-forms.
  /// </summary>
  /// <param name="a_dialogclearargs">Parameters to be received from the dialog</param>
  /// <returns>None</returns>
  public virtual void DialogClear(DialogClearArgs a_dialogclearargs)
  {
    // The base version checks its argument, logs a call made from a non-UI thread, and does
    // nothing else.
    if (a_dialogclearargs == null) {
      Log.WriteMessage("Null argument: a_dialogclearargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
    }
    return;
  }

  /// <summary>
  /// This is the base version of the 'dialog show' function.
  /// It will normally be overridden in sub-forms.
  /// </summary>
  /// <param name="a_dialogshowargs">Parameters to be received and shown in the dialog</param>
  /// <returns>None</returns>
  public virtual void DialogShow(DialogShowArgs a_dialogshowargs)
  {
    if (a_dialogshowargs == null) {
      Log.WriteMessage("Null argument: a_dialogshowargs");
      throw new ArgumentNullException();
    }
    // Unlike DialogClear, this returns when called from a non-UI thread, because it goes on to
    // show a message box.
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    // Only "message" dialogs are handled. Any other dialog type is logged and nothing is shown or
    // reported.
    if (a_dialogshowargs.DialogType != "message") {
      Log.WriteMessage("Unexpected dialogtype: " + a_dialogshowargs.DialogType);
      return;
    }

    // Maps the protocol's button set to MessageBoxButtons. An unknown value is logged and falls
    // back to OK.
    MessageBoxButtons messageboxbuttons;
    switch (a_dialogshowargs.Buttons) {
    case c.dialogshow.buttons.ok:           { messageboxbuttons = MessageBoxButtons.OK;           } break;
    case c.dialogshow.buttons.okcancel:     { messageboxbuttons = MessageBoxButtons.OKCancel;     } break;
    case c.dialogshow.buttons.yesno:        { messageboxbuttons = MessageBoxButtons.YesNo;        } break;
    case c.dialogshow.buttons.yesnocancel:  { messageboxbuttons = MessageBoxButtons.YesNoCancel;  } break;
    default: {
      Log.WriteMessage("Unexpected buttons: " + a_dialogshowargs.Buttons);
      messageboxbuttons = MessageBoxButtons.OK;
    } break;
    }

    // Maps the protocol message type to an icon. An unknown type is logged and gets no icon.
    MessageBoxIcon messageboxicon;
    switch(a_dialogshowargs.MessageType) {
    case c.dialogshow.messagetype.error:           { messageboxicon = MessageBoxIcon.Error;       } break;
    case c.dialogshow.messagetype.info:            { messageboxicon = MessageBoxIcon.Information; } break;
    case c.dialogshow.messagetype.exclamation:     { messageboxicon = MessageBoxIcon.Warning;     } break;
    default: {
      Log.WriteMessage("Unexpected messagetype: " + a_dialogshowargs.MessageType);
      messageboxicon = MessageBoxIcon.None;
    } break;
    }

    // Blocks until the user answers. The text, the error code, the error language and the error
    // link all come from the driver. The second button is the default, for example Cancel for
    // OKCancel or No for YesNo.
    DialogResult dialogresult = MessageBox.Show( a_dialogshowargs.Text,
                                                 this.Text,
                                                 a_dialogshowargs.ErrorCode,
                                                 a_dialogshowargs.ErrorLanguage,
                                                 a_dialogshowargs.ErrorLinkURL,
                                                 messageboxbuttons,
                                                 messageboxicon,
                                                 MessageBoxDefaultButton.Button2 );
    // Turns the answer back into a protocol button name. Any other result is logged and nothing is
    // reported, so the driver gets no messagecleared for that dialog.
    string strButton;
    switch (dialogresult)
    {
    case DialogResult.Cancel: { strButton = c.dialogshow.buttons.cancel;  } break;
    case DialogResult.No:     { strButton = c.dialogshow.buttons.no;      } break;
    case DialogResult.OK:     { strButton = c.dialogshow.buttons.ok;      } break;
    case DialogResult.Yes:    { strButton = c.dialogshow.buttons.yes;     } break;
    default: {
      Log.WriteMessage("Unexpected DialogResult: " + dialogresult);
      return;
    }
    }
    // The answer is reported through messagecleared using the dialog's message type, not through
    // DialogCleared.
    MessageCleared(a_dialogshowargs.MessageType, strButton);
  }

  /// <summary>
  /// This is the base version of the 'dialog update' function.
  /// It will normally be overridden in sub-forms.
  /// </summary>
  /// <param name="a_dialogupdateargs">Parameters to be received from the dialog</param>
  /// <returns>None</returns>
  public virtual void DialogUpdate(DialogUpdateArgs a_dialogupdateargs)
  {
    if (a_dialogupdateargs == null) {
      Log.WriteMessage("Null argument: a_dialogupdateargs");
      throw new ArgumentNullException();
    }
    // Like DialogClear, this only logs a non-UI-thread call and returns with no other effect.
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
    }
    return;
  }

  /// <summary>
  /// This is the base version of the 'message clear' function.
  /// It will normally be overridden in sub-forms.
  /// </summary>
  /// <param name="a_messageclearargs">Parameters to be received and shown in the message</param>
  /// <returns>None</returns>
  public virtual void MessageClear(MessageClearArgs a_messageclearargs)
  {
    if (a_messageclearargs == null) {
      Log.WriteMessage("Null argument: a_messageclearargs");
      throw new ArgumentNullException();
    }
    // All later steps touch the shared status window, so a non-UI-thread call stops here.
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    // Only a status window of the same message type is closed. It is reported to the driver as
    // cleared with the ok button. A request for a type not currently shown, or with no window
    // open, has no effect.
    if ((ms_messageshowform != null) && (ms_messageshowform.MessageType == a_messageclearargs.MessageType)) {
      string strMessageType = ms_messageshowform.MessageType;
      ms_messageshowform.Close();
      ms_messageshowform = null;
      MessageCleared(strMessageType, c.messageshow.buttons.ok);
    }
  }

  /// <summary>
  /// This is the base version of the 'message show' function.
  /// It will normally be overridden in sub-forms.
  /// </summary>
  /// <param name="a_messageshowargs">Parameters to be received and shown in the message</param>
  /// <returns>None</returns>
  public virtual void MessageShow(MessageShowArgs a_messageshowargs)
  {
    if (a_messageshowargs == null) {
      Log.WriteMessage("Null argument: a_messageshowargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    // "info" messages are modal message boxes answered at once. The listed status types open a
    // shared non-modal message window instead. A new status message closes any window already
    // open and replaces it.
    switch (a_messageshowargs.MessageType) {
    // An info message is a modal box whose buttons are chosen by the protocol button set. The
    // answer is reported with messagecleared and one block on this form is then released. The
    // block count stops at zero if none was active.
    case "info":
    {
      string strButton;
      // Each case shows its own button set and maps the result the same way. A result outside the
      // four known buttons is logged and nothing is reported or unblocked.
      switch (a_messageshowargs.Buttons) {
      case c.dialogshow.buttons.ok:
      {
        DialogResult dialogresult = MessageBox.Show(a_messageshowargs.Text, Text,
                                                    MessageBoxButtons.OK);
        switch (dialogresult)
        {
        case DialogResult.Cancel: { strButton = c.dialogshow.buttons.cancel;  } break;
        case DialogResult.No:     { strButton = c.dialogshow.buttons.no;      } break;
        case DialogResult.OK:     { strButton = c.dialogshow.buttons.ok;      } break;
        case DialogResult.Yes:    { strButton = c.dialogshow.buttons.yes;     } break;
        default: {
          Log.WriteMessage("Unexpected DialogResult: " + dialogresult);
          return;
        }
        }
      } break;
      case c.dialogshow.buttons.okcancel:
      {
        DialogResult dialogresult = MessageBox.Show(a_messageshowargs.Text, Text,
                                                    MessageBoxButtons.OKCancel);
        switch (dialogresult)
        {
        case DialogResult.Cancel: { strButton = c.dialogshow.buttons.cancel;  } break;
        case DialogResult.No:     { strButton = c.dialogshow.buttons.no;      } break;
        case DialogResult.OK:     { strButton = c.dialogshow.buttons.ok;      } break;
        case DialogResult.Yes:    { strButton = c.dialogshow.buttons.yes;     } break;
        default: {
          Log.WriteMessage("Unexpected DialogResult: " + dialogresult);
          return;
        }
        }
      } break;
      case c.dialogshow.buttons.yesno:
      {
        DialogResult dialogresult = MessageBox.Show(a_messageshowargs.Text, Text,
                                                    MessageBoxButtons.YesNo);
        switch (dialogresult)
        {
        case DialogResult.Cancel: { strButton = c.dialogshow.buttons.cancel; } break;
        case DialogResult.No:     { strButton = c.dialogshow.buttons.no;     } break;
        case DialogResult.OK:     { strButton = c.dialogshow.buttons.ok;     } break;
        case DialogResult.Yes:    { strButton = c.dialogshow.buttons.yes;    } break;
        default: {
          Log.WriteMessage("Unexpected DialogResult: " + dialogresult);
          return;
        }
        }
      } break;
      case c.dialogshow.buttons.yesnocancel:
      {
        DialogResult dialogresult = MessageBox.Show(a_messageshowargs.Text, Text,
                                                    MessageBoxButtons.YesNoCancel);
        switch (dialogresult)
        {
        case DialogResult.Cancel: { strButton = c.dialogshow.buttons.cancel; } break;
        case DialogResult.No:     { strButton = c.dialogshow.buttons.no;     } break;
        case DialogResult.OK:     { strButton = c.dialogshow.buttons.ok;     } break;
        case DialogResult.Yes:    { strButton = c.dialogshow.buttons.yes;    } break;
        default: {
          Log.WriteMessage("Unexpected DialogResult: " + dialogresult);
          return;
        }
        }
      } break;
      // An unknown button set is logged and nothing is shown, reported or unblocked.
      default:
        Log.WriteMessage("Unexpected a_messageshowargs.Buttons: " + a_messageshowargs.Buttons);
        return;
      }
      MessageCleared(a_messageshowargs.MessageType, strButton);
      EnableForm(true);
    } break;
    case "busy":
    case "progress":
    case "scanning":
    case "warmup":
    case "multifeed":
    case "paperjam":
    case "warmupcalibration":
    {
      // Detaching ClearEvent first stops the replaced window from calling
      // m_messageshowform_ClearEvent. That handler would otherwise clear the new window's shared
      // slot and report a messagecleared for the old message.
      if (ms_messageshowform != null) {
        ms_messageshowform.ClearEvent = null;
        ms_messageshowform.Close();
        ms_messageshowform = null;
      }
      // The new window gets the message type, text, timeout and clear button text from the driver
      // and takes this form's caption. It is shown through its ShowForm with this form as the
      // parent. Refresh paints it at once instead of waiting for the message loop.
      ms_messageshowform = new MessageShowForm(a_messageshowargs.MessageType, a_messageshowargs.Text, a_messageshowargs.MessageTimeout, a_messageshowargs.ClearButtonText);
      ms_messageshowform.Text = Text;
      ms_messageshowform.ClearEvent = new MessageShowForm.ClearEventDelegate(m_messageshowform_ClearEvent);
      ms_messageshowform.ShowForm(this);
      ms_messageshowform.Refresh();
    } break;
    // Message types outside info and the listed status types are logged and ignored.
    default:
      Log.WriteMessage("Unrecognized MessageType: " + a_messageshowargs.MessageType);
      return;
    }
  }
  #endregion

  #region protected methods
  /// <summary>
  /// Blocks or unblocks this form itself through its transparent panel.
  /// </summary>
  protected void EnableForm(bool a_blEnable)
  {
    EnableForm( this, a_blEnable );
  }

  /// <summary>
  /// Converts the enable flag into the panel's block flag. When unblocking, focus goes back to the
  /// form's active control, but only if no other form is still listed on top of it. Otherwise focus
  /// would be taken away from a form that is still blocking it.
  /// </summary>
  protected void EnableForm(Form a_form, bool a_blEnable)
  {
    if (a_form != null) {
      bool blPanelOnForm = TransparentPanel.TransparentPanelUpdate(a_form, this, !a_blEnable );
      if (a_blEnable) {
        if (blPanelOnForm == false) {
          if (a_form.ActiveControl != null) {
            a_form.ActiveControl.Focus();
          }
        }
      }
    }
  }

  /// <summary>
  /// True while this form's transparent panel has a block count above zero.
  /// </summary>
  protected bool IsFormDisabled()
  {
    return( TransparentPanel.IsPanelEnabled(this) );
  }

  /// <summary>
  /// Handler for a control's setting change. Both arguments must be non-null. A null setting name
  /// or value is logged with the control's name. Unless UpdatingFromDriver is set, such a change
  /// then makes SetValue throw ArgumentNullException. A valid change is sent to the driver as a
  /// setvalue task.
  /// </summary>
  protected void SettingChanged(object a_objectSender, SettingChangedEventArgs a_settingchangedeventargs)
  {
    if (a_objectSender == null) {
      Log.WriteMessage("Null argument: a_objectSender");
      throw new ArgumentNullException();
    }
    if (a_settingchangedeventargs == null) {
      Log.WriteMessage("Null argument: a_settingchangedeventargs");
      throw new ArgumentNullException();
    }
    if ((a_settingchangedeventargs.SettingName == null) || (a_settingchangedeventargs.NewValue == null)) {
      Control control = a_objectSender as Control;
      string strName;
      if (control != null) {
        strName = control.Name;
      }
      else {
        strName = a_objectSender.ToString();
      }
      Log.WriteMessage("DriverControl not properly hooked up: " + strName);
    }
    if (ms_blUpdatingFromDriver) {
      return;
    }

    SetValue(a_settingchangedeventargs.SettingName, a_settingchangedeventargs.NewValue);
  }

  /// <summary>
  /// Child forms are scanned before this form, depth first, so every form's control manager maps
  /// its own controls.
  /// </summary>
  protected void DiscoverDriverControls()
  {
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.DiscoverDriverControls();
    }
    m_drivercontrolmanager.DiscoverControls(this);
  }

  /// <summary>
  /// Adds every mapped setting and label in the tree, children first, to the shared registered
  /// lists. AddRange appends without checking for duplicates, so calling this twice registers each
  /// id twice.
  /// </summary>
  protected void AddMappedToRegistered()
  {
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.AddMappedToRegistered();
    }
    RegisteredSettings.AddRange(MappedSettings);
    RegisteredLabels.AddRange(MappedLabels);
  }

  /// <summary>
  /// Asks the DataIn dispatcher for a_iBytes bytes and decodes them as UTF-8. It returns null when
  /// there is no DataIn connection or when the receive returns null.
  /// </summary>
  protected string GetTextFromDriver( int a_iBytes )
  {
    if (ms_dataindispatcher == null) {
      Log.WriteDebugMessage("Cannot aquire data");
      return null;
    }

    byte[] abytes = ms_dataindispatcher.ReceiveData(a_iBytes);
    if (abytes == null) {
      Log.WriteMessage("Failed to aquire data");
      return null;
    }

    string strText = Encoding.UTF8.GetString(abytes, 0, abytes.Length);
    if (strText == null) {
      Log.WriteMessage("Failed to convert data from UTF8");
      return null;
    }
    return strText;
  }

  /// <summary>
  /// Only the form set as MainDriverForm may connect. Any other form gets the current connection
  /// state. An existing connection returns true and None returns false. The negotiation socket
  /// supplies an address for each requested channel. If any step fails, everything started so far
  /// is torn down and the result is false.
  /// </summary>
  protected bool ConnectToDriver(DriverConnection a_driverconnection)
  {
    Log.WriteDebugMessage("ConnectToDriver()");
    if (ms_driverformmain != this) {
      Log.WriteDebugMessage("ConnectToDriver: only the main driver form can connect...");
      return( ms_blConnected );
    }
    if (ms_blConnected) {
      Log.WriteDebugMessage("ConnectToDriver: we are already connected...");
      return( true );
    }
    if(a_driverconnection == DriverConnection.None) {
      Log.WriteDebugMessage("ConnectToDriver: no connections requested");
      return( false );
    }

    Log.WriteDebugMessage("ConnectToDriver: create and start Negotiation socket...");
    ms_socketnegotiation = new SocketNegotiation();
    if (ms_socketnegotiation == null) {
      Log.WriteMessage("ConnectToDriver: failed to new SocketNegotiation");
      return( false );
    }
    if (ms_socketnegotiation.Start() == false) {
      Log.WriteMessage("ConnectToDriver: could not negotiate sockets with driver");
      ms_socketnegotiation = null;
      return( false );
    }

    string strIP = null;
    string strPort = null;

    // Each channel is opened only when its flag is set. Example: TaskOut | TaskIn (0x3) opens both
    // task channels and skips DataIn.
    if (DriverConnection.TaskOut == (a_driverconnection & DriverConnection.TaskOut)) {
      Log.WriteDebugMessage("ConnectToDriver: create TaskOut socket (ui to driver)...");
      if (ms_socketnegotiation.GetSocketAddress(SocketNegotiation.SocketType.TaskUIToDriver, ref strIP, ref strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to get address for TaskUIToDriver");
        DisconnectFromDriver();
        return( false );
      }
      ms_taskoutdispatcher = new TaskOutDispatcher();
      if (ms_taskoutdispatcher == null) {
        Log.WriteMessage("ConnectToDriver: failed to new TaskOutDispatcher");
        DisconnectFromDriver();
        return( false );
      }
      // A dispatcher that fails to start is cleared before DisconnectFromDriver, so only the
      // channels that did start are stopped.
      if (ms_taskoutdispatcher.Start(strIP, strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to start TaskOutDispatcher");
        ms_taskoutdispatcher = null;
        DisconnectFromDriver();
        return( false );
      }
    }

    if (DriverConnection.TaskIn == (a_driverconnection & DriverConnection.TaskIn)) {
      Log.WriteDebugMessage("ConnectToDriver: create TaskIn socket (driver to ui)...");
      if (ms_socketnegotiation.GetSocketAddress(SocketNegotiation.SocketType.TaskDriverToUI, ref strIP, ref strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to get address for TaskDriverToUI");
        DisconnectFromDriver();
        return( false );
      }
      ms_taskindispatcher = new TaskInDispatcher();
      if (ms_taskindispatcher == null) {
        Log.WriteMessage("ConnectToDriver: failed to new TaskInDispatcher");
        DisconnectFromDriver();
        return( false );
      }
      if (ms_taskindispatcher.Start(strIP, strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to start TaskInDispatcher");
        ms_taskindispatcher = null;
        DisconnectFromDriver();
        return( false );
      }
      // The cast through Object lets the compiler accept the conversion. It throws
      // InvalidCastException at run time if the main form does not implement ITaskExecutor.
      ms_taskindispatcher.TaskExecutor = (ITaskExecutor)(Object)MainDriverForm;
      // Lowers the shown count. With no forms shown, the count reaches zero or below, so the newly
      // started TaskIn dispatcher gets the UI_TIMEOUT timeout right away. The count is then held
      // at zero.
      FormWasShown = false;
    }

    if (DriverConnection.DataIn == (a_driverconnection & DriverConnection.DataIn)) {
      Log.WriteDebugMessage("ConnectToDriver: create DataIn socket (driver-data to ui)...");
      if (ms_socketnegotiation.GetSocketAddress(SocketNegotiation.SocketType.DataDriverToUI, ref strIP, ref strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to get address for DataDriverToUI");
        DisconnectFromDriver();
        return( false );
      }
      ms_dataindispatcher = new DataInDispatcher();
      if (ms_dataindispatcher == null) {
        Log.WriteMessage("ConnectToDriver: failed to new DataInDispatcher");
        DisconnectFromDriver();
        return( false );
      }
      if (ms_dataindispatcher.Start(strIP, strPort) == false) {
        Log.WriteMessage("ConnectToDriver: failed to start DataInDispatcher");
        ms_dataindispatcher = null;
        DisconnectFromDriver();
        return( false );
      }
    }

    // The negotiation socket is needed only to exchange addresses, so it is stopped once every
    // requested dispatcher has started.
    ms_socketnegotiation.Stop();
    ms_socketnegotiation = null;

    ms_blConnected = true;
    Log.WriteMessage("ConnectToDriver: completed successfully...");
    return( true );
  }

  /// <summary>
  /// Stops and clears each connection object that exists, so it also works after a partial connect.
  /// It then marks the UI as disconnected.
  /// </summary>
  protected void DisconnectFromDriver()
  {
    if (ms_socketnegotiation != null) {
      ms_socketnegotiation.Stop();
      ms_socketnegotiation = null;
    }
    if (ms_taskoutdispatcher != null) {
      ms_taskoutdispatcher.Stop();
      ms_taskoutdispatcher = null;
    }
    if (ms_taskindispatcher != null) {
      ms_taskindispatcher.Stop();
      ms_taskindispatcher = null;
    }
    if (ms_dataindispatcher != null) {
      ms_dataindispatcher.Stop();
      ms_dataindispatcher = null;
    }
    ms_blConnected = false;
  }

  /// <summary>
  /// Suspends layout on every descendant before the control itself. Each call must be paired with
  /// ResumeAllLayouts on the same control so that no layout stays suspended.
  /// </summary>
  protected void SuspendAllLayouts(Control a_control)
  {
    if (a_control == null) {
      Log.WriteMessage("Null argument: a_control");
      throw new ArgumentNullException();
    }
    if (a_control.Controls != null) {
      foreach (Control controlChild in a_control.Controls) {
        SuspendAllLayouts(controlChild);
      }
    }
    a_control.SuspendLayout();
  }

  protected void ResumeAllLayouts(Control a_control)
  {
    if(a_control == null) {
      Log.WriteMessage("Null argument: a_control");
      throw new ArgumentNullException();
    }
    if (a_control.Controls != null) {
      foreach (Control controlChild in a_control.Controls) {
        ResumeAllLayouts(controlChild);
      }
    }
    a_control.ResumeLayout();
  }

  /// <summary>
  /// The base version rejects a null command and answers false for every other command.
  /// </summary>
  protected virtual bool CommandFilter(Command a_command)
  {
    if (a_command == null) {
      Log.WriteMessage("Null argument: a_command");
      throw new ArgumentNullException();
    }
    return(false);
  }

  /// <summary>
  /// Must run on the UI thread. Children handle the completion first. Then, if this form sent the
  /// task, the first matching id is removed and one block is released. Only the form that sent a
  /// task is unblocked by its completion. Example: ids 5 and 6 sent gives a count of 2, and
  /// completing 5 leaves the form blocked until 6 completes.
  /// </summary>
  protected virtual void TaskComplete(long a_lTaskId, string a_strStatus)
  {
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.TaskComplete(a_lTaskId, a_strStatus);
    }

    for (int x = 0; x < m_arraylistTaskEnableUser.Count; x++) {
      if (a_lTaskId == (long)m_arraylistTaskEnableUser[x]) {
        m_arraylistTaskEnableUser.RemoveAt(x);
        EnableForm(true);
        Log.WriteDebugMessage("TaskComplete EnableForm(true): " + a_lTaskId);
        break;
      }
    }
  }

  /// <summary>
  /// Each task builder follows the same steps. It takes the next shared id, wraps one command into
  /// a task and sends it, which also blocks this form until TaskComplete reports that id. It
  /// returns the id, or Task.INVALID_TASK_ID when there is no TaskOut connection, and the id
  /// counter has advanced in either case.
  /// </summary>
  protected long AutoColorLearn()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.autocolorlearn;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// Sends the clearflash command, with no arguments, through SendTaskToDriver.
  /// </summary>
  protected long ClearFlash()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.clearflash;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The log type must be non-null but may be empty. It is sent as the clearlog command's only
  /// argument.
  /// </summary>
  protected long ClearLog(string a_strLogtype)
  {
    if (a_strLogtype == null) {
      Log.WriteMessage("Null argument: a_strLogtype");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    ClearLogArgs argsClearLog = new ClearLogArgs();
    argsClearLog.LogType = a_strLogtype;

    command.Name = c.command.clearlog;
    command.Arguments = argsClearLog.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends calibratebegin with no arguments. CalibrateEnd below sends calibrateend in the same way.
  /// </summary>
  protected long CalibrateBegin()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.calibratebegin;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long CalibrateEnd()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.calibrateend;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// Sends diagnosticbegin with no arguments. DiagnosticEnd below sends diagnosticend in the same
  /// way.
  /// </summary>
  protected long DiagnosticBegin()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.diagnosticbegin;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long DiagnosticEnd()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.diagnosticend;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// Both strings are required. The value goes out unwrapped, unlike SetValue, which wraps it in
  /// CDATA. The ValueItem's third field is left null.
  /// </summary>
  protected long DiagnosticRun(string a_strSetting, string a_strValue)
  {
    if (a_strSetting == null) {
      Log.WriteMessage("Null argument: a_strSetting");
      throw new ArgumentNullException();
    }
    if (a_strValue == null) {
      Log.WriteMessage("Null argument: a_strValue");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    SetValueArgs argsSetValue = new SetValueArgs();
    argsSetValue.ValueItem = new ValueItem(a_strSetting, a_strValue, null);

    command.Name = c.command.diagnosticrun;
    command.Arguments = argsSetValue.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Both strings are required. The command carries the dialog type and the button that cleared it.
  /// </summary>
  protected long DialogCleared(string a_strDialogType, string a_strClearButton)
  {
    if (a_strDialogType == null) {
      Log.WriteMessage("Null argument: a_strDialogType");
      throw new ArgumentNullException();
    }
    if (a_strClearButton == null) {
      Log.WriteMessage("Null argument: a_strClearButton");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    DialogClearedArgs argsDialogCleared = new DialogClearedArgs();
    argsDialogCleared.Button = a_strClearButton;
    argsDialogCleared.DialogType = a_strDialogType;

    command.Name = c.command.dialogcleared;
    command.Arguments = argsDialogCleared.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// EcdoCustomBegin and EcdoCustomEnd use SendTaskToDriver, while the other EcdoCustom builders
  /// use SendTaskPassThroughHippo. Both send methods block this form until the task completes.
  /// </summary>
  protected long EcdoCustomBegin()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.ecdocustombegin;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long EcdoCustomEnd()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.ecdocustomend;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// The EcdoCustom builders that take an id or text treat both null and empty as missing, and
  /// throw ArgumentNullException in either case.
  /// </summary>
  protected long EcdoCustomDelete(string a_strEcdo)
  {
    if (string.IsNullOrEmpty(a_strEcdo)) {
      Log.WriteMessage("Null argument: a_strEcdo");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomArgs argsEcdoCustom = new EcdoCustomArgs();
    argsEcdoCustom.Ecdo = a_strEcdo;

    command.Name = c.command.ecdocustomdelete;
    command.Arguments = argsEcdoCustom.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The filename is wrapped in an XML CDATA section so characters such as &amp; and &lt; stay
  /// literal. Example: C:\a&amp;b.xml becomes &lt;![CDATA[C:\a&amp;b.xml]]&gt;.
  /// </summary>
  protected long EcdoCustomExport(string a_strFilename)
  {
    if (string.IsNullOrEmpty(a_strFilename)) {
      Log.WriteMessage("Null argument: a_strFilename");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomImportExportArgs argsEcdoCustomImportExport = new EcdoCustomImportExportArgs();
    argsEcdoCustomImportExport.Filename = "<![CDATA[" + a_strFilename + "]]>";

    command.Name = c.command.ecdocustomexport;
    command.Arguments = argsEcdoCustomImportExport.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Builds the import command the same way as EcdoCustomExport, also through the pass-through
  /// send.
  /// </summary>
  protected long EcdoCustomImport(string a_strFilename)
  {
    if (string.IsNullOrEmpty(a_strFilename)) {
      Log.WriteMessage("Null argument: a_strFilename");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomImportExportArgs argsEcdoCustomImportExport = new EcdoCustomImportExportArgs();
    argsEcdoCustomImportExport.Filename = "<![CDATA[" + a_strFilename + "]]>";

    command.Name = c.command.ecdocustomimport;
    command.Arguments = argsEcdoCustomImportExport.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Asks the driver to create a custom entry of the given type through the pass-through send.
  /// </summary>
  protected long EcdoCustomNew(string a_strEcdoType)
  {
    if (string.IsNullOrEmpty(a_strEcdoType)) {
      Log.WriteMessage("Null argument: a_strEcdoType");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomNewArgs argsEcdoCustomNew = new EcdoCustomNewArgs();
    argsEcdoCustomNew.EcdoCustomType = a_strEcdoType;

    command.Name = c.command.ecdocustomnew;
    command.Arguments = argsEcdoCustomNew.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The id is sent as is, while the new text is wrapped in CDATA.
  /// </summary>
  protected long EcdoCustomRename(string a_strEcdo, string a_strText)
  {
    if (string.IsNullOrEmpty(a_strEcdo)) {
      Log.WriteMessage("Null argument: a_strEcdo");
      throw new ArgumentNullException();
    }
    if (string.IsNullOrEmpty(a_strText)) {
      Log.WriteMessage("Null argument: a_strText");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomSaveRenameArgs argsEcdoCustomSaveRename = new EcdoCustomSaveRenameArgs();
    argsEcdoCustomSaveRename.Ecdo = a_strEcdo;
    argsEcdoCustomSaveRename.Text = "<![CDATA[" + a_strText + "]]>";

    command.Name = c.command.ecdocustomrename;
    command.Arguments = argsEcdoCustomSaveRename.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends ecdocustomreset for one id through the pass-through send.
  /// </summary>
  protected long EcdoCustomReset(string a_strEcdo)
  {
    if (string.IsNullOrEmpty(a_strEcdo)) {
      Log.WriteMessage("Null argument: a_strEcdo");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomArgs argsEcdoCustom = new EcdoCustomArgs();
    argsEcdoCustom.Ecdo = a_strEcdo;

    command.Name = c.command.ecdocustomreset;
    command.Arguments = argsEcdoCustom.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Built like EcdoCustomRename but with the ecdocustomsave command.
  /// </summary>
  protected long EcdoCustomSave(string a_strEcdo, string a_strText)
  {
    if (string.IsNullOrEmpty(a_strEcdo)) {
      Log.WriteMessage("Null argument: a_strEcdo");
      throw new ArgumentNullException();
    }
    if (string.IsNullOrEmpty(a_strText)) {
      Log.WriteMessage("Null argument: a_strText");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomSaveRenameArgs argsEcdoCustomSaveRename = new EcdoCustomSaveRenameArgs();
    argsEcdoCustomSaveRename.Ecdo = a_strEcdo;
    argsEcdoCustomSaveRename.Text = "<![CDATA[" + a_strText + "]]>";

    command.Name = c.command.ecdocustomsave;
    command.Arguments = argsEcdoCustomSaveRename.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends the whole multiple-settings object as the command's argument through the pass-through
  /// send. EcdoCustomSettingsSingle below does the same for a single object.
  /// </summary>
  protected long EcdoCustomSettingsMultiple(EcdoCustomMultiple a_ecdocustommultiple)
  {
    if (a_ecdocustommultiple == null) {
      Log.WriteMessage("Null argument: a_ecdocustommultiple");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomSettingsMultipleArgs argsEcdoCustomSettingsMultiple = new EcdoCustomSettingsMultipleArgs();
    argsEcdoCustomSettingsMultiple.EcdoCustomMultiple = a_ecdocustommultiple;

    command.Name = c.command.ecdocustomsettingsmultiple;
    command.Arguments = argsEcdoCustomSettingsMultiple.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long EcdoCustomSettingsSingle(EcdoCustomSingle a_ecdocustomsingle)
  {
    if (a_ecdocustomsingle == null) {
      Log.WriteMessage("Null argument: a_ecdocustomsingle");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomSettingsSingleArgs argsEcdoCustomSettingsSingle = new EcdoCustomSettingsSingleArgs();
    argsEcdoCustomSettingsSingle.EcdoCustomSingle = a_ecdocustomsingle;

    command.Name = c.command.ecdocustomsettingssingle;
    command.Arguments = argsEcdoCustomSettingsSingle.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends ecdocustomlearnvariability through SendTaskToDriver, not the pass-through send.
  /// </summary>
  protected long EcdoCustomLearnVariability()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.ecdocustomlearnvariability;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// The filename must be non-null, may be empty and is sent without CDATA wrapping.
  /// </summary>
  protected long DownloadBegin(string a_strFilename)
  {
    if (a_strFilename == null) {
      Log.WriteMessage("Null argument: a_strFilename");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    DownloadBeginArgs argsDownloadBegin = new DownloadBeginArgs();
    argsDownloadBegin.Filename = a_strFilename;

    command.Name = c.command.downloadbegin;
    command.Arguments = argsDownloadBegin.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// DownloadEnd and DownloadRun send their commands with no arguments.
  /// </summary>
  protected long DownloadEnd()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();

    command.Name = c.command.downloadend;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long DownloadRun()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();

    command.Name = c.command.downloadrun;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// An empty list returns Task.INVALID_TASK_ID before an id is taken, so nothing is sent and the
  /// counter does not advance. GetValues, Register and GetLabels behave the same way.
  /// </summary>
  protected long Get(ArrayList a_arraylistSettings)
  {
    if (a_arraylistSettings == null){
      Log.WriteMessage("Null argument: a_arraylistSettings");
      throw new ArgumentNullException();
    }
    if ( a_arraylistSettings.Count == 0 )  {
      return(Task.INVALID_TASK_ID);
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    GetArgs argsGet = new GetArgs();
    argsGet.IDs = a_arraylistSettings;

    command.Name = c.command.get;
    command.Arguments = argsGet.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends getvalues for the listed setting ids. The driver's reply arrives later through
  /// ReportValues.
  /// </summary>
  protected long GetValues(ArrayList a_arraylistSettings)
  {
    if (a_arraylistSettings == null){
      Log.WriteMessage("Null argument: a_arraylistSettings");
      throw new ArgumentNullException();
    }
    if ( a_arraylistSettings.Count == 0 ) {
      return(Task.INVALID_TASK_ID);
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    GetValuesArgs argsGetValues = new GetValuesArgs();
    argsGetValues.IDs = a_arraylistSettings;

    command.Name = c.command.getvalues;
    command.Arguments = argsGetValues.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends getlogdirectory with no arguments. The reply comes through ReportLogDirectory.
  /// </summary>
  protected long GetLogDirectory()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.getlogdirectory;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends the register command for the given ids. An empty list sends nothing.
  /// </summary>
  protected long Register(ArrayList a_arraylistSettings)
  {
    if (a_arraylistSettings == null){
      Log.WriteMessage("Null argument: a_arraylistSettings");
      throw new ArgumentNullException();
    }
    if ( a_arraylistSettings.Count == 0 )  {
      return(Task.INVALID_TASK_ID);
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    RegisterArgs argsRegister = new RegisterArgs();
    argsRegister.IDs = a_arraylistSettings;

    command.Name = c.command.register;
    command.Arguments = argsRegister.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends getprofiles with no arguments. The reply is handled by ReportProfiles.
  /// </summary>
  protected long GetProfiles()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.getprofiles;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends getregistered with no arguments.
  /// </summary>
  protected long GetRegistered()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.getregistered;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Requests values for every id in the shared registered settings list, which
  /// AddMappedToRegistered fills. An empty list gives Task.INVALID_TASK_ID.
  /// </summary>
  protected long GetRegisteredValues()
  {
    return (GetValues( RegisteredSettings ));
  }

  /// <summary>
  /// The id must be non-null. It is sent as getallcamerawindowvalues, and the reply comes through
  /// ReportAllCameraWindowValues.
  /// </summary>
  protected long GetAllCameraWindowValues(string a_strId)
  {
    if (a_strId == null) {
      Log.WriteMessage("Null argument: a_strId");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    GetAllCameraWindowValuesArgs argsGetAllCameraWindowValues = new GetAllCameraWindowValuesArgs();
    argsGetAllCameraWindowValues.Id = a_strId;

    command.Name = c.command.getallcamerawindowvalues;
    command.Arguments = argsGetAllCameraWindowValues.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// GetAllVersions and GetDeviceSelection send their commands with no arguments. Replies come
  /// through ReportAllVersions and ReportDeviceSelection.
  /// </summary>
  protected long GetAllVersions()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.getallversions;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long GetDeviceSelection()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.getdeviceselection;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The type must be non-empty. The shared Language value, which may be null, is sent with it
  /// through the pass-through send.
  /// </summary>
  protected long GetEcdo(string a_strEcdoType)
  {
    if (string.IsNullOrEmpty(a_strEcdoType)) {
      Log.WriteMessage("Null argument: a_strEcdoType");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoArgs argsEcdo = new EcdoArgs();
    argsEcdo.EcdoType = a_strEcdoType;
    argsEcdo.Language = Language;

    command.Name = c.command.getecdo;
    command.Arguments = argsEcdo.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Here a null or empty id is allowed. The Ecdo argument is then simply left unset.
  /// </summary>
  protected long GetEcdoCustom(string a_strEcdo)
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    EcdoCustomArgs argsEcdoCustom = new EcdoCustomArgs();
    if (string.IsNullOrEmpty(a_strEcdo) == false) {
      argsEcdoCustom.Ecdo = a_strEcdo;
    }

    command.Name = c.command.getecdocustom;
    command.Arguments = argsEcdoCustom.ToArgs();
    task.Commands.Add(command);

    if (SendTaskPassThroughHippo(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Sends getlabels for the given label ids. Replies come through ReportLabels.
  /// </summary>
  protected long GetLabels(ArrayList a_arraylistLabels)
  {
    if (a_arraylistLabels == null){
      Log.WriteMessage("Null argument: a_arraylistLabels");
      throw new ArgumentNullException();
    }
    if (a_arraylistLabels.Count == 0) {
      return(Task.INVALID_TASK_ID);
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    GetLabelsArgs argsGetLabels = new GetLabelsArgs();
    argsGetLabels.Labels = a_arraylistLabels;

    command.Name = c.command.getlabels;
    command.Arguments = argsGetLabels.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The log type must be non-null. The log comes back through ReportLog.
  /// </summary>
  protected long GetLog(string a_strLogtype)
  {
    if (a_strLogtype == null){
      Log.WriteMessage("Null argument: a_strLogtype");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    GetLogArgs argsGetLog = new GetLogArgs();
    argsGetLog.LogType = a_strLogtype;

    command.Name = c.command.getlog;
    command.Arguments = argsGetLog.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Tells the driver which button cleared a message of the given type. DialogShow, MessageShow,
  /// MessageClear and the status window's ClearEvent all report through this method.
  /// </summary>
  protected long MessageCleared(string a_strMessageType, string a_strClearButton)
  {
    if (a_strMessageType == null){
      Log.WriteMessage("Null argument: a_strMessageType");
      throw new ArgumentNullException();
    }
    if (a_strClearButton == null){
      Log.WriteMessage("Null argument: a_strClearButton");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    MessageClearedArgs argsMessageCleared = new MessageClearedArgs();
    argsMessageCleared.Button = a_strClearButton;
    argsMessageCleared.MessageType = a_strMessageType;

    command.Name = c.command.messagecleared;
    command.Arguments = argsMessageCleared.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Matches SendTaskToDriver, except that the dispatcher's SendTaskPassThroughHippo sends the
  /// task. This form is blocked and the id recorded for TaskComplete in the same way.
  /// </summary>
  protected bool SendTaskPassThroughHippo(Task a_task)
  {
    if (a_task == null) {
      Log.WriteMessage("Null argument: a_task");
      throw new ArgumentNullException();
    }
    if (ms_taskoutdispatcher == null) {
      Log.WriteMessage("Not connected to driver");
      return(false);
    }

    ms_taskoutdispatcher.SendTaskPassThroughHippo(a_task);
    EnableForm(false);
    m_arraylistTaskEnableUser.Add(a_task.TaskId);
    Log.WriteDebugMessage("SendTaskPassThroughHippo EnableForm(false): " + a_task.TaskId);
    return( true );
  }

  /// <summary>
  /// The profile text is required and wrapped in CDATA. The profile set is optional and omitted
  /// when null.
  /// </summary>
  protected long ProfileDelete(string a_strProfileText, string a_strProfileSet)
  {
    if (a_strProfileText == null){
      Log.WriteMessage("Null argument: a_strProfileText");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    ProfileDeleteArgs argsProfileDelete = new ProfileDeleteArgs();
    argsProfileDelete.Text = "<![CDATA[" + a_strProfileText + "]]>";
    if (a_strProfileSet != null) {
      argsProfileDelete.ProfileSet = "<![CDATA[" + a_strProfileSet + "]]>";
    }
    command.Name = c.command.profiledelete;
    command.Arguments = argsProfileDelete.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The command name is written as a literal here rather than taken from the constants. A null
  /// version string is passed on unchanged.
  /// </summary>
  protected long ReportVersionUser(string a_strVersion)
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    ReportVersionUserArgs argsReportVersionUser = new ReportVersionUserArgs();
    argsReportVersionUser.VersionUi = a_strVersion;
    command.Name = "reportversionuser";
    command.Arguments = argsReportVersionUser.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Only space characters are trimmed from both ends. Tabs and other whitespace stay. Example: "
  /// Office  " becomes &lt;![CDATA[Office]]&gt;.
  /// </summary>
  protected long ProfileRename(string a_strProfileText)
  {
    if (a_strProfileText == null){
      Log.WriteMessage("Null argument: a_strProfileText");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    ProfileRenameArgs argsProfileRename = new ProfileRenameArgs();
    string strTextTrimmed = a_strProfileText.Trim(' ');
    argsProfileRename.Text = "<![CDATA[" + strTextTrimmed + "]]>";

    command.Name = c.command.profilerename;
    command.Arguments = argsProfileRename.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Trims and wraps the text the same way as ProfileRename, but with the profilesave command.
  /// </summary>
  protected long ProfileSave(string a_strProfileText)
  {
    if (a_strProfileText == null){
      Log.WriteMessage("Null argument: a_strProfileText");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    ProfileSaveArgs argsProfileSave = new ProfileSaveArgs();
    string strTextTrimmed = a_strProfileText.Trim(' ');
    argsProfileSave.Text = "<![CDATA[" + strTextTrimmed + "]]>";

    command.Name = c.command.profilesave;
    command.Arguments = argsProfileSave.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// QuerySimulation and QuerySupport send their query commands with no arguments.
  /// </summary>
  protected long QuerySimulation()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();

    command.Name = c.command.querysimulation;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long QuerySupport()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.querysupport;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// RequestCancel and RequestOK send their commands with no arguments, like other task sends.
  /// </summary>
  protected long RequestCancel()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestcancel;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long RequestOK()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestok;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The ecdo value is passed as given and may be null. It goes out together with the image-acquire
  /// flag.
  /// </summary>
  protected long RequestPreview( bool a_blImageAcquire, string a_strEcdo )
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    RequestPreviewArgs argsRequestPreview = new RequestPreviewArgs();
    argsRequestPreview.ImageAcquire = a_blImageAcquire;
    argsRequestPreview.Ecdo = a_strEcdo;

    command.Name = c.command.requestpreview;
    command.Arguments = argsRequestPreview.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The preview navigation commands (back, cancel and next) take no arguments.
  /// </summary>
  protected long RequestPreviewBack()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestpreviewback;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long RequestPreviewCancel()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestpreviewcancel;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long RequestPreviewNext()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestpreviewnext;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// RequestScan, RequestScanCancel and ResetScanner send commands with no arguments.
  /// </summary>
  protected long RequestScan()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestscan;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long RequestScanCancel()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.requestscancancel;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  protected long ResetScanner()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    command.Name = c.command.resetscanner;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// Only the filter is checked for null. The level may be null and is passed on unchanged.
  /// </summary>
  protected long SetDebug(string a_strLevel, string a_strFilter)
  {
    if(a_strFilter == null) {
      Log.WriteMessage("Null argument: a_strFilter");
      throw new ArgumentNullException();
    }
    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    DebugArgs argsDebug = new DebugArgs();
    argsDebug.DebugLevel  = a_strLevel;
    argsDebug.DebugFilter = a_strFilter;

    command.Name      = c.command.setdebug;
    command.Arguments = argsDebug.ToArgs();;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The list must be non-null but, unlike Get, may be empty and is still sent.
  /// </summary>
  protected long SetSimulation(ArrayList a_arraylistSimulationItems)
  {
    if (a_arraylistSimulationItems == null) {
      Log.WriteMessage("Null argument: a_arraylistSimulationItems");
      throw new ArgumentNullException();
    }

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    SetSimulationArgs argsSetSimulation = new SetSimulationArgs();
    argsSetSimulation.SimulationItems = a_arraylistSimulationItems;

    command.Name = c.command.setsimulation;
    command.Arguments = argsSetSimulation.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// The value is wrapped in CDATA before sending. Example: setting "x" with value "a&lt;b" becomes
  /// a ValueItem carrying &lt;![CDATA[a&lt;b]]&gt;. SettingChanged calls this for each change a
  /// user makes.
  /// </summary>
  protected long SetValue(string a_strSetting, string a_strValue)
  {
    if (a_strSetting == null){
      Log.WriteMessage("Null argument: a_strSetting");
      throw new ArgumentNullException();
    }
    if (a_strValue == null){
      Log.WriteMessage("Null argument: a_strValue");
      throw new ArgumentNullException();
    }
    string strValueCdata = "<![CDATA[" + a_strValue + "]]>";

    Task task = new Task();
    task.TaskId = NextTaskId++;

    Command command = new Command();
    SetValueArgs argsSetValue = new SetValueArgs();
    argsSetValue.ValueItem = new ValueItem(a_strSetting, strValueCdata, null);

    command.Name = c.command.setvalue;
    command.Arguments = argsSetValue.ToArgs();
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }

    return(task.TaskId);
  }

  /// <summary>
  /// UIReady, UIVisible, UpdateResume, UpdateSuspend, WindowAdd and WindowDelete each send one
  /// command with no arguments.
  /// </summary>
  protected long UIReady()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.uiready;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long UIVisible()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.uivisible;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long UpdateResume()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.updateresume;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long UpdateSuspend()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.updatesuspend;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long WindowAdd()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.windowadd;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  protected long WindowDelete()
  {
    Task task = new Task();
    task.TaskId = NextTaskId++;
    Command command = new Command();
    command.Name = c.command.windowdelete;
    task.Commands.Add(command);

    if (SendTaskToDriver(task) == false) {
      Log.WriteMessage("Could not send task to driver");
      return(Task.INVALID_TASK_ID);
    }
    return(task.TaskId);
  }

  /// <summary>
  /// Without a TaskOut dispatcher the result is false, and the form is neither blocked nor given an
  /// id. After a send, one block is added and the id is recorded, so TaskComplete for that id
  /// releases exactly that block.
  /// </summary>
  protected bool SendTaskToDriver(Task a_task)
  {
    if (a_task == null) {
      Log.WriteMessage("Null argument: a_task");
      throw new ArgumentNullException();
    }
    if (ms_taskoutdispatcher == null) {
      Log.WriteMessage("Not connected to driver");
      return(false);
    }

    ms_taskoutdispatcher.SendTask(a_task);
    EnableForm(false);
    m_arraylistTaskEnableUser.Add(a_task.TaskId);
    Log.WriteDebugMessage("SendTaskToDriver EnableForm(false): " + a_task.TaskId);
    return( true );
  }

  /// <summary>
  /// The base version only passes the status down to child forms. There is no UI-thread check.
  /// </summary>
  protected virtual void NotifyDeviceStatus(NotifyDeviceStatusArgs a_notifydevicestatusargs)
  {
    if (a_notifydevicestatusargs == null) {
      Log.WriteMessage("Null argument: a_notifydevicestatusargs");
      throw new ArgumentNullException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.NotifyDeviceStatus(a_notifydevicestatusargs);
    }
  }

  /// <summary>
  /// Each access item is applied to this form's controls. An exception from one item is logged and
  /// the rest are still applied, and then children receive the same report.
  /// </summary>
  protected virtual void ReportAccesses(ReportAccessesArgs a_reportaccessesargs)
  {
    if (a_reportaccessesargs == null) {
      Log.WriteMessage("Null argument: a_reportaccessesargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    if (a_reportaccessesargs.AccessItems == null) {
      Log.WriteMessage("a_reportaccessesargs.AccessItems is null");
      throw new ArgumentException();
    }

    foreach (AccessItem accessitem in a_reportaccessesargs.AccessItems) {
      try {
        m_drivercontrolmanager.SetAccesses(accessitem);
      } catch (Exception exception) {
        Log.WriteMessage("Error processing AccessItem: " + accessitem);
        Log.WriteMessage(exception.Message);
      }
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportAccesses(a_reportaccessesargs);
    }
  }

  /// <summary>
  /// The base version only checks its argument and thread, then passes the values down to child
  /// forms.
  /// </summary>
  protected virtual void ReportAllCameraWindowValues(ReportAllCameraWindowValuesArgs a_reportallcamerawindowvaluesargs)
  {
    if (a_reportallcamerawindowvaluesargs == null) {
      Log.WriteMessage("Null argument: a_reportallcamerawindowvaluesargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportAllCameraWindowValues(a_reportallcamerawindowvaluesargs);
    }
  }

  /// <summary>
  /// ReportAllVersions and ReportDeviceSelection only forward to children, with no UI-thread check.
  /// </summary>
  protected virtual void ReportAllVersions(ReportAllVersionsArgs a_reportallversionsargs)
  {
    if (a_reportallversionsargs == null) {
      Log.WriteMessage("Null argument: a_reportallversionsargs");
      throw new ArgumentNullException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportAllVersions(a_reportallversionsargs);
    }
  }

  protected virtual void ReportDeviceSelection(ReportDeviceSelectionArgs a_reportdeviceselectionargs)
  {
    if (a_reportdeviceselectionargs == null) {
      Log.WriteMessage("Null argument: a_reportdeviceselectionargs");
      throw new ArgumentNullException();
    }
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportDeviceSelection(a_reportdeviceselectionargs);
    }
  }

  /// <summary>
  /// The base version passes the debug settings down to children and changes nothing on this form.
  /// </summary>
  protected virtual void ReportDebug(DebugArgs a_debugargs)
  {
    if (a_debugargs == null) {
      Log.WriteMessage("Null argument: a_debugargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportDebug(a_debugargs);
    }
  }

  /// <summary>
  /// The three ReportEcdo* methods below only check their argument and thread, then forward to
  /// children.
  /// </summary>
  protected virtual void ReportEcdo(ReportEcdoArgs a_reportecdoargs)
  {
    if (a_reportecdoargs == null) {
      Log.WriteMessage("Null argument: a_reportecdoargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportEcdo(a_reportecdoargs);
    }
  }

  protected virtual void ReportEcdoCustomMultiple(ReportEcdoCustomMultipleArgs a_reportecdocustommultipleargs)
  {
    if (a_reportecdocustommultipleargs == null) {
      Log.WriteMessage("Null argument: a_reportecdocustommultipleargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportEcdoCustomMultiple(a_reportecdocustommultipleargs);
    }
  }

  protected virtual void ReportEcdoCustomNew(ReportEcdoCustomNewArgs a_reportecdocustomnewargs)
  {
    if (a_reportecdocustomnewargs == null) {
      Log.WriteMessage("Null argument: a_reportecdocustomnewargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportEcdoCustomNew(a_reportecdocustomnewargs);
    }
  }

  protected virtual void ReportEcdoCustomSingle(ReportEcdoCustomSingleArgs a_reportecdocustomsingleargs)
  {
    if (a_reportecdocustomsingleargs == null) {
      Log.WriteMessage("Null argument: a_reportecdocustomsingleargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportEcdoCustomSingle(a_reportecdocustomsingleargs);
    }
  }

  /// <summary>
  /// A single enum item is applied to this form's controls. A failure is logged rather than thrown,
  /// so children still receive the report.
  /// </summary>
  protected virtual void ReportEnum(ReportEnumArgs a_reportenumargs)
  {
    if (a_reportenumargs == null) {
      Log.WriteMessage("Null argument: a_reportenumargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    if (a_reportenumargs.EnumItem == null) {
      Log.WriteMessage("a_reportenumargs.EnumItem is null");
      throw new ArgumentException();
    }

    try {
      m_drivercontrolmanager.SetEnums(a_reportenumargs.EnumItem);
    } catch (Exception exception) {
      Log.WriteMessage("Error processing EnumItem: " + a_reportenumargs.EnumItem);
      Log.WriteMessage(exception.Message);
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportEnum(a_reportenumargs);
    }
  }

  /// <summary>
  /// A zero ImageSize returns null to clear the shown image. Otherwise the image bytes are read
  /// from DataIn and copied into a new Bitmap whose pixel format comes from ImageFormat. Width and
  /// height are converted using the X resolution for both axes. Null is returned on any failure.
  /// </summary>
  protected Image GetImageFromDriver(ReportImageArgs a_reportimageargs)
  {
    if (a_reportimageargs == null) {
      Log.WriteMessage("Null argument: a_reportimageargs");
      throw new ArgumentNullException();
    }

    if (a_reportimageargs.ImageSize == 0) {
      Log.WriteDebugMessage("Driver reporting empty image, clearing what we have");
      return( null );
    }

    PixelFormat pixelformat;
    switch(a_reportimageargs.ImageFormat) {
    case "rgb_24":  { pixelformat = PixelFormat.Format24bppRgb;    } break;
    case "gray_8":  { pixelformat = PixelFormat.Format8bppIndexed; } break;
    case "bw"    :  { pixelformat = PixelFormat.Format1bppIndexed; } break;
    // An unknown format returns before ReceiveData, so that image's bytes are not read from
    // DataIn.
    default: {
      Log.WriteMessage("Unrecognized image format: " + a_reportimageargs.ImageFormat);
      return( null );
    }
    }

    // The communication structures use 1/1200th of an inch
    Int32 width  = (Int32)Units.Convert(Units.Unit.TwelveHundredthsOfAnInch, Units.Unit.Pixels, a_reportimageargs.ImageWidth,  a_reportimageargs.ImageResolutionX);
    Int32 height = (Int32)Units.Convert(Units.Unit.TwelveHundredthsOfAnInch, Units.Unit.Pixels, a_reportimageargs.ImageHeight, a_reportimageargs.ImageResolutionX);

    if (ms_dataindispatcher == null) {
      Log.WriteDebugMessage("Cannot aquire image data");
      return( null );
    }

    Byte[] abyteImage = ms_dataindispatcher.ReceiveData(a_reportimageargs.ImageSize);
    if (abyteImage == null) {
      Log.WriteMessage("Failed to aquire image data");
      return( null );
    }

    try {
      Bitmap bitmap = new Bitmap(width, height, pixelformat);

      // An 8-bit image gets a gray palette in which entry x is (x, x, x), so each source byte is a
      // gray level from 0 (black) to 255 (white).
      if (bitmap.PixelFormat == PixelFormat.Format8bppIndexed) {
        ColorPalette colorpalette = bitmap.Palette;
        for (int x = 0; x < 256; x++) {
          colorpalette.Entries[x] = Color.FromArgb(255, x, x, x);
        }
        bitmap.Palette = colorpalette;
      }

      // The source rows are tightly packed. Each destination row starts at Scan0 plus y times
      // Stride, because Stride may include padding past the pixel data.
      BitmapData bitmapdata = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
      switch (bitmapdata.PixelFormat) {
      // The source supplies R, G, B for each pixel, while Format24bppRgb stores B, G, R in memory.
      // The first byte therefore goes to offset 2. Example: source bytes 10, 20, 30 give red 10,
      // green 20, blue 30.
      case PixelFormat.Format24bppRgb: {
        unsafe
        {
          Byte *pbyteDataRow = (Byte*)bitmapdata.Scan0;
          UInt32 uiImageIndex = 0;
          for(Int32 y = 0; y < bitmapdata.Height; y++) {
            Byte *pbyteRGB = (Byte*)(pbyteDataRow + (y * bitmapdata.Stride));
            for(Int32 x = 0; x < bitmapdata.Width; x++) {
              *(pbyteRGB + 2 + (x*3)) = abyteImage[uiImageIndex++];
              *(pbyteRGB + 1 + (x*3)) = abyteImage[uiImageIndex++];
              *(pbyteRGB + 0 + (x*3)) = abyteImage[uiImageIndex++];
            }
          }
        }
      } break;
      // A source row holds width bytes at 8 bits per pixel, or width / 8 rounded up at 1 bit per
      // pixel. Example: 1001 pixels take 126 bytes. Each row is copied to its stride-aligned
      // destination.
      case PixelFormat.Format1bppIndexed:
      case PixelFormat.Format8bppIndexed: {
        unsafe
        {
          Byte* pbyteDataRow = (Byte*)bitmapdata.Scan0;
          Int32 iRowBytes = width;
          if (bitmap.PixelFormat == PixelFormat.Format1bppIndexed) {
            iRowBytes = ((width + 7) / 8);
          }
          for (Int32 y = 0; y < bitmapdata.Height; y++) {
            Byte* pbyte = (Byte*)(pbyteDataRow + (y * bitmapdata.Stride));
            Marshal.Copy(abyteImage, y*iRowBytes, (IntPtr)pbyte, iRowBytes);
          }
        }
      } break;
      // Any other format returns the bitmap with its pixels left unwritten.
      default: {
        Log.WriteMessage("Unexpected PixelFormat: " + bitmapdata.PixelFormat);
      } break;
      }
      bitmap.UnlockBits(bitmapdata);
      // Both axes take the X resolution, matching the pixel size calculation above.
      bitmap.SetResolution((float)a_reportimageargs.ImageResolutionX, (float)a_reportimageargs.ImageResolutionX);
      return( bitmap );
    } catch (Exception exception) {
      Log.WriteMessage(exception.Message);
      return( null );
    }
  }

  /// <summary>
  /// Passes the image, which may be null, down to child forms unchanged.
  /// </summary>
  protected virtual void ReportImage(Image a_image)
  {
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportImage(a_image);
    }
  }

  /// <summary>
  /// The driver's process id goes to ExternalForm before children see the inquiry.
  /// </summary>
  protected virtual void ReportInquiry(ReportInquiryArgs a_reportinquiryargs)
  {
    if (a_reportinquiryargs == null) {
      Log.WriteMessage("Null argument: a_reportinquiryargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    ExternalForm.ProcessId(a_reportinquiryargs.ProcessId);
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportInquiry(a_reportinquiryargs);
    }
  }

  /// <summary>
  /// Each label item is applied to this form's controls. A failure on one item is logged and
  /// skipped, and children then receive the full report.
  /// </summary>
  protected virtual void ReportLabels(ReportLabelsArgs a_reportlabelsargs)
  {
    if (a_reportlabelsargs == null) {
      Log.WriteMessage("Null argument: a_reportlabelsargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    if (a_reportlabelsargs.LabelItems == null) {
      Log.WriteMessage("a_reportlabelsargs.LabelItems is null");
      throw new ArgumentException();
    }

    foreach(LabelItem labelitem in a_reportlabelsargs.LabelItems) {
      try {
        m_drivercontrolmanager.SetLabels(labelitem);
      } catch(Exception exception) {
        Log.WriteMessage("Error processing LabelItem: " + labelitem);
        Log.WriteMessage(exception.Message);
      }
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportLabels(a_reportlabelsargs);
    }
  }

  /// <summary>
  /// Both strings are required. The base version only passes the log down to children.
  /// </summary>
  protected virtual void ReportLog(string a_strLogData, string a_strLogType)
  {
    if (a_strLogData == null) {
      Log.WriteMessage("Null argument: a_strLogData");
      throw new ArgumentNullException();
    }
    if (a_strLogType == null) {
      Log.WriteMessage("Null argument: a_strLogType");
      throw new ArgumentNullException();
    }
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportLog(a_strLogData, a_strLogType);
    }
  }

  /// <summary>
  /// The base version checks its argument and thread, then forwards the directory to children.
  /// </summary>
  protected virtual void ReportLogDirectory(ReportLogDirectoryArgs a_reportlogdirectoryargs)
  {
    if (a_reportlogdirectoryargs == null) {
      Log.WriteMessage("Null argument: a_reportlogdirectoryargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportLogDirectory(a_reportlogdirectoryargs);
    }
  }

  /// <summary>
  /// ReportProfiles and ReportProfilesDirectory forward to children with no null or thread check,
  /// so a null argument is passed down unchanged.
  /// </summary>
  protected virtual void ReportProfiles(ReportProfilesArgs a_reportprofilesargs)
  {
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportProfiles(a_reportprofilesargs);
    }
  }

  protected virtual void ReportProfilesDirectory(ReportProfilesDirectoryArgs a_reportprofilesdirectoryargs)
  {
    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportProfilesDirectory(a_reportprofilesdirectoryargs);
    }
  }

  /// <summary>
  /// A single range item is applied to this form's controls. A failure is logged, and children
  /// still receive the report.
  /// </summary>
  protected virtual void ReportRange(ReportRangeArgs a_reportrangeargs)
  {
    if (a_reportrangeargs == null) {
      Log.WriteMessage("Null argument: a_reportrangeargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportrangeargs.RangeItem == null) {
      Log.WriteMessage("a_reportrangeargs.RangeItemm is null");
      throw new ArgumentException();
    }

    try {
      m_drivercontrolmanager.SetRanges(a_reportrangeargs.RangeItem);
    } catch (Exception exception) {
      Log.WriteMessage("Error processing RangeItem: " + a_reportrangeargs.RangeItem);
      Log.WriteMessage(exception.Message);
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportRange(a_reportrangeargs);
    }
  }

  /// <summary>
  /// The base version checks that the simulation items are present but applies nothing. It only
  /// forwards to children.
  /// </summary>
  protected virtual void ReportSimulation(ReportSimulationArgs a_reportsimulationargs)
  {
    if (a_reportsimulationargs == null) {
      Log.WriteMessage("Null argument: a_reportsimulationargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportsimulationargs.SimulationItems == null) {
      Log.WriteMessage("a_reportsimulationargs.SimulationItems is null");
      throw new ArgumentException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportSimulation(a_reportsimulationargs);
    }
  }

  /// <summary>
  /// The simulation inquiry, models and flatbed reports follow the same steps: check the argument
  /// and thread, require the payload, and forward to children.
  /// </summary>
  protected virtual void ReportSimulationInquiry(ReportSimulationInquiryArgs a_reportsimulationinquiryargs)
  {
    if (a_reportsimulationinquiryargs == null) {
      Log.WriteMessage("Null argument: a_reportsimulationinquiryargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportsimulationinquiryargs.InquiryItems == null) {
      Log.WriteMessage("a_reportsimulationinquiryargs.InquiryItems is null");
      throw new ArgumentException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportSimulationInquiry(a_reportsimulationinquiryargs);
    }
  }

  protected virtual void ReportSimulationModels(ReportSimulationModelsArgs a_reportsimulationmodelsargs)
  {
    if (a_reportsimulationmodelsargs == null) {
      Log.WriteMessage("Null argument: a_reportsimulationmodelsargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportsimulationmodelsargs.Models == null) {
      Log.WriteMessage("a_reportsimulationmodelsargs.Models is null");
      throw new ArgumentException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportSimulationModels(a_reportsimulationmodelsargs);
    }
  }

  protected virtual void ReportSimulationFlatbed(ReportSimulationFlatbedArgs a_reportsimulationflatbedargs)
  {
    if (a_reportsimulationflatbedargs == null) {
      Log.WriteMessage("Null argument: a_reportsimulationflatbedargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportsimulationflatbedargs.Flatbed == null) {
      Log.WriteMessage("a_reportsimulationflatbedargs.Flatbed models is null");
      throw new ArgumentException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportSimulationFlatbed(a_reportsimulationflatbedargs);
    }
  }

  /// <summary>
  /// String reports are logged and dropped. Unlike the other reports, they are not forwarded to
  /// child forms.
  /// </summary>
  protected virtual void ReportString(ReportStringArgs a_reportstringargs)
  {
    if (a_reportstringargs == null) {
      Log.WriteMessage("Null argument: a_reportstringargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportstringargs.StringItem == null) {
      Log.WriteMessage("a_reportstringargs.StringItem is null");
      throw new ArgumentException();
    }
    Log.WriteDebugMessage("ReportString ignored: " + a_reportstringargs.StringItem);
  }

  /// <summary>
  /// Marks each listed id as undefined through SetAccesses, reusing one AccessItem and changing
  /// only its ID. Unlike ReportAccesses, an exception here is not caught and stops the loop.
  /// </summary>
  protected virtual void ReportUndefines(ReportUndefinesArgs a_reportundefinesargs)
  {
    if (a_reportundefinesargs == null) {
      Log.WriteMessage("Null argument: a_reportundefinesargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired)
    {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }

    if (a_reportundefinesargs.Undefines == null) {
      Log.WriteMessage("a_reportundefinesargs.Undefines is null");
      throw new ArgumentException();
    }
    AccessItem accessitem = new AccessItem();
    accessitem.Access = c.access.undefined;
    foreach (string strId in a_reportundefinesargs.Undefines) {
      accessitem.ID = strId;
      m_drivercontrolmanager.SetAccesses(accessitem);
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportUndefines(a_reportundefinesargs);
    }
  }

  /// <summary>
  /// Each value item is applied to this form's controls. A failure is logged and skipped. Callers
  /// set UpdatingFromDriver so these updates are not sent back as setvalue tasks.
  /// </summary>
  protected virtual void ReportValues(ReportValuesArgs a_reportvaluesargs)
  {
    if (a_reportvaluesargs == null) {
      Log.WriteMessage("Null argument: a_reportvaluesargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportvaluesargs.ValueItems == null) {
      Log.WriteMessage("a_reportvaluesargs.ValueItems is null");
      throw new ArgumentException();
    }

    foreach (ValueItem valueitem in a_reportvaluesargs.ValueItems) {
      try {
        m_drivercontrolmanager.SetValues(valueitem);
      } catch (Exception exception) {
        Log.WriteMessage("Error processing ValueItem: " + valueitem);
        Log.WriteMessage(exception.Message);
      }
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportValues(a_reportvaluesargs);
    }
  }

  /// <summary>
  /// Checks its payload but applies nothing to this form's own controls. It only forwards to
  /// children.
  /// </summary>
  protected virtual void ReportPreviousValues(ReportValuesArgs a_reportvaluesargs)
  {
    if (a_reportvaluesargs == null) {
      Log.WriteMessage("Null argument: a_reportvaluesargs");
      throw new ArgumentNullException();
    }
    if (InvokeRequired) {
      Log.WriteMessage("Updating UI (" + Name + ") from non-UI thread (" + System.Threading.Thread.CurrentThread.Name + ")");
      return;
    }
    if (a_reportvaluesargs.ValueItems == null) {
      Log.WriteMessage("a_reportvaluesargs.ValueItems is null");
      throw new ArgumentException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportPreviousValues(a_reportvaluesargs);
    }
  }

  /// <summary>
  /// Passes the windows list straight to the control manager without a null or thread check, then
  /// forwards it to children.
  /// </summary>
  protected virtual void ReportWindows(ReportWindowsArgs a_reportwindowsargs)
  {
    if (a_reportwindowsargs == null) {
      Log.WriteMessage("Null argument: a_reportwindowsargs");
      throw new ArgumentNullException();
    }
    m_drivercontrolmanager.SetWindows(a_reportwindowsargs.Windows);

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.ReportWindows(a_reportwindowsargs);
    }
  }

  /// <summary>
  /// The base version only passes the context down to child forms.
  /// </summary>
  protected virtual void SetContext(SetContextArgs a_setcontextargs)
  {
    if (a_setcontextargs == null) {
      Log.WriteMessage("Null argument: a_setcontextargs");
      throw new ArgumentNullException();
    }

    foreach (DriverFormBase driverformbase in ChildForms) {
      driverformbase.SetContext(a_setcontextargs);
    }
  }

  /// <summary>
  /// Must be set before ConnectToDriver, which compares this value with the calling form and also
  /// makes it the TaskIn task executor.
  /// </summary>
  protected static DriverFormMain MainDriverForm
  {
    get { return( ms_driverformmain ); }
    set { ms_driverformmain = value; }
  }

  /// <summary>
  /// Public access to the two-deep stack that ShowForm and Hide maintain.
  /// </summary>
  public static DriverFormBase DriverFormParent
  {
    get { return( ms_driverformbaseParent ); }
    set { ms_driverformbaseParent = value; }
  }

  public static DriverFormBase DriverFormCurrent
  {
    get { return( ms_driverformbaseCurrent ); }
    set { ms_driverformbaseCurrent = value; }
  }

  /// <summary>
  /// Every entry must be a DriverFormBase. The forwarding loops cast each element to that type, so
  /// any other type makes them throw InvalidCastException.
  /// </summary>
  public ArrayList ChildForms
  {
    get { return( m_arraylistChildForms ); }
  }

  /// <summary>
  /// True from a successful ConnectToDriver until DisconnectFromDriver.
  /// </summary>
  public static bool ConnectedToDriver
  {
    get { return( ms_blConnected ); }
  }

  protected ToolTip ToolTip
  {
    get { return( ms_tooltip ); }
    set { ms_tooltip = value; }
  }

  protected ArrayList RegisteredLabels
  {
    get { return( ms_arraylistRegisteredLabels ); }
    set { ms_arraylistRegisteredLabels = value; }
  }

  /// <summary>
  /// Settings and labels that this form's control manager found during DiscoverDriverControls.
  /// </summary>
  protected ArrayList MappedLabels
  {
    get { return( m_drivercontrolmanager.MappedLabels ); }
  }

  protected ArrayList RegisteredSettings
  {
    get { return( ms_arraylistRegisteredSettings ); }
    set { ms_arraylistRegisteredSettings = value; }
  }

  protected ArrayList MappedSettings
  {
    get { return( m_drivercontrolmanager.MappedSettings ); }
  }

  /// <summary>
  /// Shared by all forms. Each builder reads the value and writes it back one higher.
  /// </summary>
  protected long NextTaskId
  {
    get { return( ms_lNextTaskId ); }
    set { ms_lNextTaskId = value; }
  }

  /// <summary>
  /// Set around applying driver reports so that SettingChanged does not send the resulting control
  /// changes back to the driver.
  /// </summary>
  protected bool UpdatingFromDriver
  {
    get { return( ms_blUpdatingFromDriver ); }
    set { ms_blUpdatingFromDriver = value; }
  }

  /// <summary>
  /// Backs the static field read and written by this class's subclasses.
  /// </summary>
  protected static bool DisableCentering
  {
    get { return( ms_blDisableCentering ); }
    set { ms_blDisableCentering = value; }
  }

  protected static string Language
  {
    get { return( ms_strLanguage ); }
    set { ms_strLanguage = value; }
  }

  protected static Bitmap BitmapScannerSmall
  {
    get { return( ms_bitmapScannerSmall ); }
  }

  protected static Bitmap BitmapScannerLarge
  {
    get { return( ms_bitmapScannerLarge ); }
  }

  protected static Icon AppIcon
  {
    get { return( ms_appIcon ); }
  }

  /// <summary>
  /// True when the static constructor replaced the small scanner image with the built-in default.
  /// IsDefaultScannerLarge does the same for the large one.
  /// </summary>
  protected static bool IsDefaultScannerSmall
  {
    get { return( ms_boolDefaultScannerSmall ); }
  }

  protected static bool IsDefaultScannerLarge
  {
    get { return( ms_boolDefaultScannerLarge ); }
  }

  /// <summary>
  /// Write-only counter update. true raises the count, and when it rises from zero the TaskIn
  /// timeout is set to zero. false lowers it, and when it falls to zero or below the timeout
  /// becomes UI_TIMEOUT seconds, default 7. Example: UI_TIMEOUT=15 gives 15 seconds. int.Parse
  /// throws on a non-integer value. The count is then held at zero.
  /// </summary>
  private bool FormWasShown
  {
    set
    {
      if (value) {
        if (ms_iFormsShown == 0) {
          if (ms_taskindispatcher != null) {
            ms_taskindispatcher.Timeout = TimeSpan.Zero;
          }
        }
        ms_iFormsShown++;
      }
      else {
        ms_iFormsShown--;
        if (ms_iFormsShown <= 0) {
          if (ms_taskindispatcher != null) {
            int iSeconds = 7; // Default
            string strTimeout = System.Environment.GetEnvironmentVariable("UI_TIMEOUT");
            if (strTimeout != null) {
              iSeconds = int.Parse(strTimeout);
            }
            ms_taskindispatcher.Timeout = new TimeSpan(0, 0, iSeconds);
          }
        }
        if (ms_iFormsShown < 0) {
          ms_iFormsShown = 0;
        }
      }
    }
  }

  /// <summary>
  /// Flags combine to request several channels. Example: TaskOut | DataIn is 0x5, which opens those
  /// two and not TaskIn.
  /// </summary>
  [Flags] protected enum DriverConnection { None = 0x0, TaskOut = 0x1, TaskIn = 0x2, DataIn  = 0x4 }

  /// <summary>
  /// Values that CenteringMode holds.
  /// </summary>
  public enum DriverWindowCenteringMode { None, Application, MainWindow, ApplicationScreen }

  #endregion
}
}
