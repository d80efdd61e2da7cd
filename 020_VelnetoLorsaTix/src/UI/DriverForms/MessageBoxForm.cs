using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using Microsoft.Win32;
using System.Diagnostics;
using System.Media;

namespace Velneto.LorsaTix.UI.DriverForms
{
    public class MessageBoxForm : DriverFormBase
    {
        private MessageBoxButtons m_messageboxbuttons;    // the button config settings
        private MessageBoxDefaultButton m_messageboxdefaultbutton;    // the default button to focus on

        private bool m_blShowIsOk;    // whether is it is valid to show this window

        // error code text
        private static string ms_strOk = "ok";
        private static string ms_strCancel = "cancel";
        private static string ms_strRetry = "retry";
        private static string ms_strYes = "yes";
        private static string ms_strNo = "no";
        private static string ms_strAbort = "abort";
        private static string ms_strIgnore = "ignore";
        private static string ms_strErrorCodeText = "(Code: {0}-{1})";
        private static string ms_strErrorCodeLink = "Click here for more information.";

        private System.ComponentModel.IContainer components;

        private PictureBox pictureboxIcon;
        private TableLayoutPanel tablelayoutpanelBase;
        private Label labelText;
        private Label errorCodeText;
        private LinkLabel errorCodeLink;

        private TableLayoutPanel tablelayoutpanelButtons;
        private DriverButton driverbutton1;
        private DriverButton driverbutton2;
        private DriverButton driverbutton3;

        /// <summary>
        /// <para>Creates a message window with no params given. Such a window is not
        /// valid to show; it only registers the labels this form uses.</para>
        /// </summary>
        public MessageBoxForm() : this( "", "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1 )
        {
            // This must follow the chained constructor, because Initialize sets the flag to true.
            // An instance built here throws in Load, Shown and FormClosing.
            m_blShowIsOk = false;
            
            // register these labels here so that the
            // localized labels can override the
            // hard coded defaults

            this.RegisteredLabels.Add("button_cancel");
            // These IDs match the cases in ReportLabels.
            this.RegisteredLabels.Add("button_ok");
            this.RegisteredLabels.Add("button_yes");
            this.RegisteredLabels.Add("button_no");
            this.RegisteredLabels.Add("button_abort");
            this.RegisteredLabels.Add("button_retry");
            this.RegisteredLabels.Add("button_ignore");
            this.RegisteredLabels.Add("errorcode_text");
            this.RegisteredLabels.Add("errorcode_link");

            return;
        }

        /// <summary>
        /// Try to open a web browser and redirect to the specfied URL
        /// </summary>
        /// <param name="url">URL to redirect to</param>
        public static void OpenURL(string url)
        {
            // check the parameter
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException("url");

            // open the default browser
            bool openSuccess = OpenUrlUsingDefaultBrowser(url);
            // The fallback runs only when starting the default browser threw.
            if (!openSuccess)
            {
                StartUrlUsingIE(url);
            }
        }

        /// <summary>
        /// Use the IE Process.Start method to open the url
        /// </summary>
        /// <param name="url">URL to open</param>
        private static void StartUrlUsingIE(string url)
        {
            // Only Win32Exception is caught here. Any other exception reaches the caller of
            // OpenURL.
            try
            {
                // open using IE
                ProcessStartInfo startInfo = new ProcessStartInfo("iexplore.exe", url);
                startInfo.UseShellExecute = true;
                Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                // ignore the failure
                string errorMessage = exception.Message;
                return;
            }
        }

        /// <summary>
        /// To open the Url, use the default browser.
        /// </summary>
        /// <param name="url"></param>
        private static bool OpenUrlUsingDefaultBrowser(string url)
        {
            bool result = false;

            // check the url. It needs to start and end
            // with a quote. This is to avoid defects due
            // to possible spaces in the file path.
            if (!url.StartsWith("\""))
            {
                // starting with a quote
                url = "\"" + url;
            }

            if (!url.EndsWith("\""))
            {
                // ending with a quote
                url = url + "\"";
            }

            // now try to start the default browser
            try
            {   // create a process of the default browser
                // Any exception, including one from reading the registry in GetDefaultBrowser,
                // counts as failure and leads to the fallback.
                Process process = new Process();

                // get the default browser
                process.StartInfo.FileName = GetDefaultBrowser();

                // set the initial page as the Url
                process.StartInfo.Arguments = url;

                // let it start
                process.Start();

                result = true;
            }
            // catch errors
            catch (Exception exception)
            {
                // ignore the failure
                string errorMessage = exception.Message;

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Method to get the default browser
        /// </summary>
        /// <returns>Returns a string containing the
        /// default broswer path</returns>
        private static string GetDefaultBrowser()
        {
            // the default is empty
            string browserPath = string.Empty;

            // open the key
            RegistryKey registryKey = null;

            try
            {
                // The key is opened read-only. If the key or its value is missing, the next line
                // throws. The finally block still closes any key that was opened.
                registryKey = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                // assign the path retreivd from the key. Trim off the   
                // quotes at the begginning and end of the path, and set  
                // the path to all lower-case for easier comparison down  
                // the line.

                // get the browser path
                browserPath = registryKey.GetValue(null).ToString().ToLower().Replace("\"", "");

                if (!browserPath.EndsWith("exe"))
                {
                    // cut off the telling bits at the end of the string information  
                    // returned by the key. Sometimes there are some command line   
                    // arguments after the file path which need to be done away with.

                    // get the index of exe )which the path should always contain) in
                    // the browser path string
                    int exeIndex = browserPath.LastIndexOf(".exe");

                    // add 4 because that is the length of '.exe', and this completes the 
                    // path now if for some reason the path contains more info after and 
                    // index of exe
                    browserPath = browserPath.Substring(0, exeIndex + 4);
                }
            }
            finally
            {
                if (registryKey != null)
                {   // close the registry
                    registryKey.Close();
                }
            }

            return browserPath; // return the string
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="a_szText"></param>
        /// <param name="a_szCaption"></param>
        /// <param name="a_szErrorCode"></param>
        /// <param name="a_szErrorLanguage"></param>
        /// <param name="a_szErrorLinkURL"></param>
        /// <param name="a_messageboxbuttons"></param>
        /// <param name="a_messageboxicon"></param>
        /// <param name="a_messageboxdefaultbutton"></param>
        public MessageBoxForm( string a_szText, string a_szCaption, string a_szErrorCode, string a_szErrorLanguage, string a_szErrorLinkURL, 
                               MessageBoxButtons a_messageboxbuttons, MessageBoxIcon a_messageboxicon, MessageBoxDefaultButton a_messageboxdefaultbutton )
        { 
            // The error block is added only for a non-empty code other than "0".
            bool isErrorSpecified = (!string.IsNullOrEmpty(a_szErrorCode) && !a_szErrorCode.Equals("0"));
            string szErrorCodeText = null;
            string szErrorCodeLink = null;
            string szErrorURL = null;

            // modify text box string
            if (isErrorSpecified)
            {
                // for now, we only support CIL, but we should refactor if more, somehow
                string szSubComponent = "106";

                // use the default
                string szLanguage = "1033";
                // This value is used when no language is given.
                if(!string.IsNullOrEmpty(a_szErrorLanguage))
                {
                    szLanguage = a_szErrorLanguage;
                }
                

                // construct the string that will display the error code ( user the localized string )
                szErrorCodeText = string.IsNullOrEmpty(ms_strErrorCodeText) ? string.Format("(Code: {0}-{1})", szSubComponent, a_szErrorCode)
                                                        : string.Format(ms_strErrorCodeText, szSubComponent, a_szErrorCode);


                // append the error code string on the end of the original text
                a_szText = string.Format("{0}\n\n{1}", a_szText, szErrorCodeText);

                // the 'here' string to show for users to click (the localized label provides this)
                szErrorCodeLink = string.IsNullOrEmpty(ms_strErrorCodeLink) ? "Click here for more information."
                                                                            : ms_strErrorCodeLink;
                // construct the url that we'll pass along to the user for more information on the 
                // error they got.
                if (!string.IsNullOrEmpty(a_szErrorLinkURL))
                {
                    // The caller's URL is a format string with {0} language, {1} error code and
                    // {2} subcomponent. Literal braces must be doubled, or string.Format throws.
                    szErrorURL = string.Format(a_szErrorLinkURL, szLanguage, a_szErrorCode, szSubComponent);
                }
                else
                {
                    // use the default support address
                    szErrorURL = string.Format("http://www.support.example/go/inkjetcode?lang={0}&errorcode={1}&subcomponetid={2}", szLanguage, a_szErrorCode, szSubComponent);
                }

            }
            
            // the standard initialize call builds the window
            Initialize(a_szText, a_szCaption, a_messageboxbuttons,a_messageboxicon, a_messageboxdefaultbutton );
            
            // special addition to the inkjet code support modifications
            if (isErrorSpecified)
            {
                // the informative error code itself which ties us to the URL
                errorCodeText.Text = szErrorCodeText;
                // the localized string that tells the user to click "here"
                errorCodeLink.Text = szErrorCodeLink;

                // the URL itself lighted up so we know it's clicky
                errorCodeLink.Tag = szErrorURL;

                errorCodeLink.Visible = true;
            }
            else
            {
                // hide the link stuff
                errorCodeLink.Visible = false;
            }
            
        } // end of ctor

        /// <summary>
        /// Open a browser and redirect to the Uri passed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Args for the event</param>
        private void errorCodeLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // get the uri to open from the tag
            string uri = (string)errorCodeLink.Tag;
            // An empty Tag opens nothing. OpenURL would throw on it.
            if (!string.IsNullOrEmpty(uri))
            {
                // open the uri
                OpenURL(uri);
            }
        }

        /// <summary>
        /// <para>Initializes a message window with the given parameters. </para>
        /// </summary>
        /// <param name="a_szText">The text to be displayed in this window.</param>
        /// <param name="a_szCaption">The title of this widow.</param>
        /// <param name="a_messageboxbuttons">The button configuration.</param>
        /// <param name="a_messageboxicon">The icon of this window.</param>
        /// <param name="a_messageboxdefaultbutton">The button on which to focus by default.</param>
        public MessageBoxForm( string a_szText, string a_szCaption, MessageBoxButtons a_messageboxbuttons, MessageBoxIcon a_messageboxicon, MessageBoxDefaultButton a_messageboxdefaultbutton )
		{
            Initialize(a_szText, a_szCaption, a_messageboxbuttons,a_messageboxicon, a_messageboxdefaultbutton );
            return;
		}

        /// <summary>
        /// <para>The initialization of the MessageBox. It builds the window and
        /// provides the information for this dialog to display</para>
        /// </summary>
        /// <param name="a_szText">The text to be displayed in this window.</param>
        /// <param name="a_szCaption">The title of this widow.</param>
        /// <param name="a_messageboxbuttons">The button configuration.</param>
        /// <param name="a_messageboxicon">The icon of this window.</param>
        /// <param name="a_messageboxdefaultbutton">The button on which to focus by default.</param>
        private void Initialize( string a_szText, string a_szCaption, MessageBoxButtons a_messageboxbuttons, MessageBoxIcon a_messageboxicon, MessageBoxDefaultButton a_messageboxdefaultbutton )
        {
        
            m_blShowIsOk = true;
            
            // The controls are created here rather than in a constructor. Every constructor must
            // pass through Initialize before any control field is touched.
            InitializeComponent();

            this.Text = a_szCaption;

            // List View apparently doesn't display Text properly if there's none
            if ( this.Text.Length <= 0 ) 
            { 
                this.Text = " "; // need this
            }

            this.labelText.Text = a_szText;

            m_messageboxdefaultbutton = a_messageboxdefaultbutton;

            m_messageboxbuttons = a_messageboxbuttons;

            // There are three fixed button slots. Single-button sets use the middle slot.
            // Two-button sets use slots 1 and 3 and hide slot 2. Any other value leaves all three
            // with their InitializeComponent text.
            switch ( m_messageboxbuttons ) 
            {
                case MessageBoxButtons.OK :
                    this.driverbutton1.Visible = false;
                    this.driverbutton2.Text = ms_strOk;
                    this.driverbutton2.DialogResult = DialogResult.OK;
                    this.driverbutton3.Visible = false;
                    this.CancelButton = this.driverbutton2;
                    // OK alone: slot 2 takes slot 3's margin with slot 1's left margin, so
                    // (3,8,8,8) becomes (8,8,8,8) and the button is evenly spaced.
                    Padding m = driverbutton3.Margin;
                    m.Left = driverbutton1.Margin.Left;
                    driverbutton2.Margin = m;
                    break;
                case MessageBoxButtons.OKCancel :
                    this.driverbutton1.Text = ms_strOk;
                    this.driverbutton1.DialogResult = DialogResult.OK;
                    this.driverbutton2.Visible = false;
                    this.driverbutton3.Text = ms_strCancel;
                    this.driverbutton3.DialogResult = DialogResult.Cancel;
                    this.CancelButton = this.driverbutton3;
                    break;
                case MessageBoxButtons.AbortRetryIgnore :
                    this.driverbutton1.Text = ms_strAbort;
                    this.driverbutton1.DialogResult = DialogResult.Abort;
                    this.driverbutton2.Text = ms_strRetry;
                    this.driverbutton2.DialogResult = DialogResult.Retry;
                    this.driverbutton3.Text = ms_strIgnore;
                    this.driverbutton3.DialogResult = DialogResult.Ignore;
                    this.CancelButton = null; // Abort, Retry, Ignore doesn't support Cancel
                    break;
                case MessageBoxButtons.YesNoCancel :
                    this.driverbutton1.Text = ms_strYes;
                    this.driverbutton1.DialogResult = DialogResult.Yes;
                    this.driverbutton2.Text = ms_strNo;
                    this.driverbutton2.DialogResult = DialogResult.No;
                    this.driverbutton3.Text = ms_strCancel;
                    this.driverbutton3.DialogResult = DialogResult.Cancel;
                    this.CancelButton = this.driverbutton3;
                    break;
                case MessageBoxButtons.YesNo :
                    this.driverbutton1.Text = ms_strYes;
                    this.driverbutton1.DialogResult = DialogResult.Yes;
                    this.driverbutton2.Visible = false;
                    this.driverbutton3.Text = ms_strNo;
                    this.driverbutton3.DialogResult = DialogResult.No;
                    // No Cancel for Yes No. "None of the above" effect must be achieved
                    // by VC owner using DialogResult.Cancel check
                    this.CancelButton = null; 
                    break;
                case MessageBoxButtons.RetryCancel :
                    this.driverbutton1.Text = ms_strRetry;
                    this.driverbutton1.DialogResult = DialogResult.Retry;
                    this.driverbutton2.Visible = false;
                    this.driverbutton3.Text = ms_strCancel;
                    this.driverbutton3.DialogResult = DialogResult.Cancel;
                    this.CancelButton = this.driverbutton3;
                    break;
            }


            // With no Cancel button the close box is removed, so the user must pick one of the
            // buttons.
            if(this.CancelButton == null)
            {
                this.ControlBox = false;
            }

            // The icon's sound plays when the form is built, not when it is shown.
            switch ( a_messageboxicon )
            {
                case MessageBoxIcon.Hand:
                    pictureboxIcon.Image = SystemIcons.Error.ToBitmap();
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case MessageBoxIcon.Question:
                    pictureboxIcon.Image = SystemIcons.Question.ToBitmap();
                    System.Media.SystemSounds.Question.Play();
                    break;
                case MessageBoxIcon.Exclamation:
                    pictureboxIcon.Image = SystemIcons.Warning.ToBitmap();
                    System.Media.SystemSounds.Exclamation.Play();
                    break;
                case MessageBoxIcon.Asterisk:
                    pictureboxIcon.Image = SystemIcons.Information.ToBitmap();
                    System.Media.SystemSounds.Asterisk.Play();
                    break;
                case MessageBoxIcon.None:
                default:
                    pictureboxIcon.Visible = false;
                    // An instance built with empty text and caption, as the parameterless
                    // constructor does, stays silent.
                    if (a_szText != "" || a_szCaption != "")
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }
                    // Without an icon, the label's left margin is set to its right margin, e.g. 14
                    // becomes 8, so the text moves up to the edge.
                    Padding p = labelText.Margin;
                    p.Left = p.Right;
                    labelText.Margin = p;
                    break;
            }
    

            // The following section restricts the maximum size of the MessageBox to the
            // height of the working area and six tenths of its width. This is fixed to
            // prevent the message box from growing without bound if the system font gets
            // really big.

            // default max size
            Size MaxSize = new Size(0,0);

            // Only the primary screen is used, whichever screen the parent is on.
            Rectangle r = Screen.PrimaryScreen.WorkingArea;
            MaxSize.Height = r.Height;

            // 6/10s is the maximal width compared to width of window
            MaxSize.Width = ((Screen.PrimaryScreen.WorkingArea.Width/10)*6); 

            this.MaximumSize = MaxSize;

            // This section sets the minimum width so that the title bar text fits:
            // caption text + close button (if any) + frame borders + a small margin.

            Graphics g = this.labelText.CreateGraphics(); 
            SizeF tstring = new SizeF(); 
            tstring = g.MeasureString(a_szCaption,SystemFonts.CaptionFont); 

            // Example: a caption measuring 200.4 rounds to 200, then the close button width (if
            // any), two border widths and 8 are added. Height 0 leaves the minimum height free.
            MaxSize.Width = (int)(tstring.Width + 0.5f);

            if (CancelButton != null)
                MaxSize.Width = MaxSize.Width + SystemInformation.CaptionButtonSize.Width;

            MaxSize.Width = MaxSize.Width + 2 * SystemInformation.FixedFrameBorderSize.Width;
            MaxSize.Width += 8;
            MaxSize.Height = 0;

            MinimumSize = MaxSize;

            // ensure that the label and the window maximum size are in agreement!
            MaxSize = labelText.MaximumSize;
            // The label gets the form's maximum width minus its left edge and twice its right
            // margin, e.g. 816 - 28 - 8 - 8 = 772, so the wrapped text never exceeds the form.
            MaxSize.Width = this.MaximumSize.Width;
            MaxSize.Width -= labelText.Left;
            MaxSize.Width -= labelText.Margin.Right;
            MaxSize.Width -= labelText.Margin.Right;
            MaxSize.Height = this.MaximumSize.Height;

            labelText.MaximumSize = MaxSize;

            return;
        } // end of Initialize()

		#region Labels

        /// <summary>
        /// This method reads the localized label strings and stores them so that
        /// the buttons and the error code strings are displayed in the user's language.
        /// </summary>
        /// <param name="a_reportlabelsargs"></param>
		protected override void ReportLabels(ReportLabelsArgs a_reportlabelsargs)
		{
			// The new texts reach only forms initialized afterwards. "ok", "yes" and "no" are
			// accepted as well as the button_ IDs.
			base.ReportLabels (a_reportlabelsargs);
			
			foreach ( LabelItem item in a_reportlabelsargs.LabelItems )
			{
				switch ( item.ID )
				{
                    case "button_ok" :
					case "ok" : ms_strOk = item.Text; break;
                    case "button_cancel" : ms_strCancel = item.Text; break;
                    case "button_retry" : ms_strRetry = item.Text; break;
                    case "button_yes" :
					case "yes" : ms_strYes = item.Text; break;
                    case "button_no" :
                    case "no" : ms_strNo = item.Text; break;
                    case "button_abort" : ms_strAbort = item.Text; break;
                    case "button_ignore" : ms_strIgnore = item.Text; break;
                    case "errorcode_text": ms_strErrorCodeText = item.Text; break;
                    case "errorcode_link": ms_strErrorCodeLink = item.Text; break;
                    default : break;
				}
			}
			return;	
		}

		#endregion
		#region Event Handlers


        /// <summary>
        /// This check protects against someone using this form in error
        /// by calling it in a way it wasn't intended. As it is a public class and there
        /// are public constructors, it is best to protect against it properly and fully. 
        /// 
        /// The check is made when the form is loaded, shown and closed.
        /// </summary>
        private void ValidateOkToShow()
        {

           if (m_blShowIsOk == false)
            {

                // The user of this class will most likely provide us with a string of localized text,
                // however, this is an exception that will inherently NOT be localized. This should
                // point it out to the developer so that they can use this form CORRECTLY.
                string szText = "invalid use of MessageBoxForm";

                // Write to the log file, the fact that we are about to throw an exception
                Log.WriteMessage(szText);

                // this throws the exception we want
                throw new ApplicationException(szText);
            }
        }



        /// <summary>
        /// When loading, drop the tablelayoutbase down to be under the heading
        /// so that the buttons are located on the bottom of the window instead
        /// of in the middle.
        /// </summary>
        private void MessageBoxForm_Load(object a_object, System.EventArgs a_eventargs) 
        {

            // check to see if it is okay to show this window
            this.ValidateOkToShow();

            // The button panel is placed just below the base panel, right-aligned inside the frame
            // border. Long button texts can push it left of 0, so it is clamped.
            this.tablelayoutpanelButtons.Top = this.tablelayoutpanelBase.Top + this.tablelayoutpanelBase.Height;
            this.tablelayoutpanelButtons.Left = this.Width - this.tablelayoutpanelButtons.Width;
            this.tablelayoutpanelButtons.Left -= 2 * SystemInformation.FixedFrameBorderSize.Width;

            // handle the crazy case; means the label on the buttons are crazy, whatever.
            if(this.tablelayoutpanelButtons.Left < 0)
                this.tablelayoutpanelButtons.Left = 0;

            this.tablelayoutpanelButtons.Update();

            // The form is centered after the buttons are placed.
            this.CenterToParent();

            return;
        }
        
        /// <summary>
        /// When shown (obviously, when used with the show() method) focus on the given
        /// default button.
        /// </summary>
        private void MessageBoxForm_Shown( object a_object, System.EventArgs a_eventargs )
        {
            // check to see if it is okay to show this window
            this.ValidateOkToShow();

            // Sizes are frozen once shown, so later layout passes cannot resize the window or the
            // text. Min and max must be set before AutoSize is turned off.
            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;
            this.AutoSize = false;
            
            this.labelText.MinimumSize = this.labelText.Size;
            this.labelText.MaximumSize = this.labelText.Size;
            this.labelText.AutoSize = false;
            
            Size size = this.tablelayoutpanelBase.Size;
            // The base panel is as wide as the form minus both frame borders.
            size.Width = this.Size.Width - 2 * SystemInformation.FixedFrameBorderSize.Width;
            this.tablelayoutpanelBase.MinimumSize = size;
            this.tablelayoutpanelBase.MaximumSize = size;
            this.tablelayoutpanelBase.AutoSize = false;
            
            // Button2 means the second visible button: slot 2 when three buttons show, otherwise
            // slot 3.
            if ( m_messageboxdefaultbutton == MessageBoxDefaultButton.Button2 )
            {
                if ( this.driverbutton1.Visible )
                {
                    if ( this.driverbutton2.Visible )
                    {
                        this.driverbutton2.Focus();
                    }
                    else if ( this.driverbutton3.Visible )
                    {
                        this.driverbutton3.Focus();
                    }
                }
                else if ( this.driverbutton2.Visible && this.driverbutton3.Visible )
                {
                    this.driverbutton3.Focus();
                }
            }
            else if ( m_messageboxdefaultbutton == MessageBoxDefaultButton.Button3 )
            {
                // Button3 applies only when all three buttons show. Otherwise no button is focused
                // here.
                if ( this.driverbutton1.Visible && this.driverbutton2.Visible && this.driverbutton3.Visible )
                {
                    this.driverbutton3.Focus();
                }
            }

            return ;
        }

		private void MessageBoxForm_FormClosing( object a_object, FormClosingEventArgs a_formclosingeventargs ) 
		{
            // check to see if it is okay to show this window
            this.ValidateOkToShow();

			// Without a control box, a close carrying DialogResult.Cancel is refused, so only a
			// button with another result ends the dialog.
			if ( !ControlBox )
			{
				if ( DialogResult.Cancel.Equals( DialogResult ) )
				{ 
					a_formclosingeventargs.Cancel = true;
				}
			}
				
			// When OK is the only button, every close reports OK, whatever ended the dialog.
			if ( MessageBoxButtons.OK.Equals( m_messageboxbuttons) )
			{
				DialogResult = DialogResult.OK;
			}

			return ;
		}
		
		#endregion
		#region Dispose

		protected override void Dispose( bool disposing ) 
		{
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

			return ;
		}
		
		#endregion

        private void InitializeComponent()
        {
            this.pictureboxIcon = new System.Windows.Forms.PictureBox();
            this.tablelayoutpanelBase = new System.Windows.Forms.TableLayoutPanel();
            this.labelText = new System.Windows.Forms.Label();
            this.errorCodeLink = new System.Windows.Forms.LinkLabel();
            this.errorCodeText = new System.Windows.Forms.Label();
            this.tablelayoutpanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.driverbutton1 = new DriverButton();
            this.driverbutton2 = new DriverButton();
            this.driverbutton3 = new DriverButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxIcon)).BeginInit();
            this.tablelayoutpanelBase.SuspendLayout();
            this.tablelayoutpanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureboxIcon
            // 
            this.pictureboxIcon.Location = new System.Drawing.Point(12, 10);
            this.pictureboxIcon.Margin = new System.Windows.Forms.Padding(12, 10, 0, 8);
            this.pictureboxIcon.Name = "pictureboxIcon";
            this.pictureboxIcon.Size = new System.Drawing.Size(2, 2);
            this.pictureboxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureboxIcon.TabIndex = 0;
            this.pictureboxIcon.TabStop = false;
            // 
            // tablelayoutpanelBase
            // 
            this.tablelayoutpanelBase.AutoSize = true;
            this.tablelayoutpanelBase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablelayoutpanelBase.ColumnCount = 2;
            this.tablelayoutpanelBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablelayoutpanelBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablelayoutpanelBase.Controls.Add(this.labelText, 1, 0);
            this.tablelayoutpanelBase.Controls.Add(this.errorCodeLink, 0, 2);
            this.tablelayoutpanelBase.Controls.Add(this.errorCodeText, 1, 1);
            this.tablelayoutpanelBase.Controls.Add(this.pictureboxIcon, 0, 0);
            this.tablelayoutpanelBase.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tablelayoutpanelBase.Location = new System.Drawing.Point(0, 0);
            this.tablelayoutpanelBase.Margin = new System.Windows.Forms.Padding(0);
            this.tablelayoutpanelBase.Name = "tablelayoutpanelBase";
            this.tablelayoutpanelBase.RowCount = 3;
            this.tablelayoutpanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablelayoutpanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablelayoutpanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablelayoutpanelBase.Size = new System.Drawing.Size(158, 57);
            this.tablelayoutpanelBase.TabIndex = 1;
            // 
            // labelText
            // 
            this.labelText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelText.AutoSize = true;
            this.labelText.Location = new System.Drawing.Point(28, 10);
            this.labelText.Margin = new System.Windows.Forms.Padding(14, 10, 8, 8);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(0, 13);
            this.labelText.TabIndex = 1;
            this.labelText.UseMnemonic = false;
            // 
            // errorCodeLink
            // 
            this.errorCodeLink.AutoSize = true;
            this.tablelayoutpanelBase.SetColumnSpan(this.errorCodeLink, 2);
            this.errorCodeLink.Location = new System.Drawing.Point(3, 44);
            this.errorCodeLink.Name = "errorCodeLink";
            this.errorCodeLink.Size = new System.Drawing.Size(152, 13);
            this.errorCodeLink.TabIndex = 2;
            this.errorCodeLink.TabStop = true;
            this.errorCodeLink.Text = "Click here for more information.";
            this.errorCodeLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.errorCodeLink_LinkClicked);
            // 
            // errorCodeText
            // 
            this.errorCodeText.AutoSize = true;
            this.errorCodeText.Location = new System.Drawing.Point(17, 31);
            this.errorCodeText.Name = "errorCodeText";
            this.errorCodeText.Size = new System.Drawing.Size(86, 13);
            this.labelText.Margin = new System.Windows.Forms.Padding(14, 10, 8, 8);
            this.errorCodeText.TabIndex = 1;
            this.errorCodeText.Text = "(Code:106-6001)";
            this.errorCodeText.Visible = false;
            // 
            // tablelayoutpanelButtons
            // 
            this.tablelayoutpanelButtons.AutoSize = true;
            this.tablelayoutpanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablelayoutpanelButtons.ColumnCount = 3;
            this.tablelayoutpanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablelayoutpanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablelayoutpanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tablelayoutpanelButtons.Controls.Add(this.driverbutton1, 0, 0);
            this.tablelayoutpanelButtons.Controls.Add(this.driverbutton2, 1, 0);
            this.tablelayoutpanelButtons.Controls.Add(this.driverbutton3, 2, 0);
            this.tablelayoutpanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tablelayoutpanelButtons.Location = new System.Drawing.Point(0, 102);
            this.tablelayoutpanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tablelayoutpanelButtons.Name = "tablelayoutpanelButtons";
            this.tablelayoutpanelButtons.RowCount = 1;
            this.tablelayoutpanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablelayoutpanelButtons.Size = new System.Drawing.Size(268, 39);
            this.tablelayoutpanelButtons.TabIndex = 3;
            // 
            // driverbutton1
            // 
            this.driverbutton1.Access = null;
            this.driverbutton1.AutoSize = true;
            this.driverbutton1.LabelName = null;
            this.driverbutton1.Location = new System.Drawing.Point(8, 8);
            this.driverbutton1.Margin = new System.Windows.Forms.Padding(8, 8, 3, 8);
            this.driverbutton1.MaximumSize = new System.Drawing.Size(110, 23);
            this.driverbutton1.Name = "driverbutton1";
            this.driverbutton1.SettingName = null;
            this.driverbutton1.Size = new System.Drawing.Size(80, 23);
            this.driverbutton1.TabIndex = 4;
            this.driverbutton1.Text = "driverbutton1";
            this.driverbutton1.ToolTipName = null;
            this.driverbutton1.UseVisualStyleBackColor = true;
            // 
            // driverbutton2
            // 
            this.driverbutton2.Access = null;
            this.driverbutton2.AutoSize = true;
            this.driverbutton2.LabelName = null;
            this.driverbutton2.Location = new System.Drawing.Point(94, 8);
            this.driverbutton2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.driverbutton2.MaximumSize = new System.Drawing.Size(110, 23);
            this.driverbutton2.Name = "driverbutton2";
            this.driverbutton2.SettingName = null;
            this.driverbutton2.Size = new System.Drawing.Size(80, 23);
            this.driverbutton2.TabIndex = 5;
            this.driverbutton2.Text = "driverbutton2";
            this.driverbutton2.ToolTipName = null;
            this.driverbutton2.UseVisualStyleBackColor = true;
            // 
            // driverbutton3
            // 
            this.driverbutton3.Access = null;
            this.driverbutton3.AutoSize = true;
            this.driverbutton3.LabelName = null;
            this.driverbutton3.Location = new System.Drawing.Point(180, 8);
            this.driverbutton3.Margin = new System.Windows.Forms.Padding(3, 8, 8, 8);
            this.driverbutton3.MaximumSize = new System.Drawing.Size(110, 23);
            this.driverbutton3.Name = "driverbutton3";
            this.driverbutton3.SettingName = null;
            this.driverbutton3.Size = new System.Drawing.Size(80, 23);
            this.driverbutton3.TabIndex = 6;
            this.driverbutton3.Text = "driverbutton3";
            this.driverbutton3.ToolTipName = null;
            this.driverbutton3.UseVisualStyleBackColor = true;
            // 
            // MessageBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(273, 160);
            this.Controls.Add(this.tablelayoutpanelButtons);
            this.Controls.Add(this.tablelayoutpanelBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MessageBox";
            this.Load += new System.EventHandler(this.MessageBoxForm_Load);
            this.Shown += new System.EventHandler(this.MessageBoxForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageBoxForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxIcon)).EndInit();
            this.tablelayoutpanelBase.ResumeLayout(false);
            this.tablelayoutpanelBase.PerformLayout();
            this.tablelayoutpanelButtons.ResumeLayout(false);
            this.tablelayoutpanelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
