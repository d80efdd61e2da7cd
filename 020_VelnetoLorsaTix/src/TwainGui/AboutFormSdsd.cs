using System;
using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using Velneto.LorsaTix.UI.DriverForms;
using System.Media;
using System.IO;

namespace Velneto.LorsaTix.TwainGui
{
    /// <summary>
    /// iWMAC1 TWAIN UI: about box
    /// </summary>
    public class AboutFormSdsd : Velneto.LorsaTix.UI.DriverForms.DriverFormBase
    {

        #region Private Data Items

        // Component Designer defined editing support functions.
        private System.ComponentModel.Container components = null;

        // buttons
        private DriverButton m_buttonOK;

        // list view with item; replicated within to hold multiple lines
        private ListView m_listview;
        // column headers in list view kind of make a table
        private ColumnHeader m_columnheaderFileName;
        private ColumnHeader m_columnheaderVersion;

        // logo and copyright line
        private PictureBox pictureBox1;
        private Label label1;

        // version stuff
        private static string m_strTwain = null;
        /// <summary>
        /// The version fields are static, so values stored by ReportAllVersions on one instance are
        /// what any later constructor lists; null means that file gets no row.
        /// </summary>
        private static string m_strHippo = null;
        private static string m_strUI = null;

        /// <summary>
        /// Being static, this label's Text can be set by ReportLabels on one instance and then read
        /// into label1 when a later instance runs InitializeComponent.
        /// </summary>
        private static Label copyright = new Label ();

        #endregion

        #region Public Events

        /// <summary>
        /// Client to be notified that scanning ui should be closed.
        /// </summary>
        public CloseEventDelegate CloseEvent;
        /// <summary>
        /// Delegate is for sending close notification.
        /// </summary>
        public delegate void CloseEventDelegate ();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_labelScanner">desired title</param>
        public AboutFormSdsd (string a_labelScanner) {

            // The designer fills the list with placeholder TWAIN and HIPPO rows, which are cleared
            // below before the real rows are added.
            InitializeComponent ();

            // These IDs match the cases in ReportLabels, which fills in their text.
            RegisteredLabels.Add("ok");
            RegisteredLabels.Add("copyright");

            // the replaced UI strings are not available at the time this constructor is invoked so look at proposed files to provide for naming about box
            string stringResourceFileFullpath = Environment.GetEnvironmentVariable ("KDS_UIRESOURCEFILE");
            string stringResourceFileFilename = null;
            // Only the file-name part is shown, so a full path ending in strings.xml lists as
            // strings.xml; an unset or empty variable falls back to kds.ds below.
            if (string.IsNullOrEmpty (stringResourceFileFullpath) == false) {
                stringResourceFileFilename = Path.GetFileName (stringResourceFileFullpath);
            }

            // Removes the designer placeholder rows so only reported versions remain.
            m_listview.Items.Clear ();
            if (m_strTwain != null) {
                m_listview.Items.Add (new ListViewItem (new string[] {(string.IsNullOrEmpty (stringResourceFileFilename) ? "kds.ds" : stringResourceFileFilename),
                                                                    m_strTwain}));
            }
            if (m_strHippo != null) {
                m_listview.Items.Add (new ListViewItem (new string[] {"hippo.dll", m_strHippo}));
            }
            if (m_strUI != null) {
                m_listview.Items.Add (new ListViewItem (new string[] {"twaingui.exe", m_strUI}));
            }

            Text = a_labelScanner;
            // Only the else branch calls bounceInit, so bounceClock stays null when the scanner
            // bitmap is used instead.
            if (IsDefaultScannerLarge == false) {
                pictureBox1.Image = BitmapScannerLarge;
            }
            else {
                bounceInit ();
            }
        }

        #endregion

        #region OS XML Interface

        /// <summary>
        /// OS is reporting labels, pick up the ones this form uses
        /// </summary>
        /// <param name="a_reportlabelsargs">args filled in with labels</param>
        protected override void ReportLabels (ReportLabelsArgs a_reportlabelsargs) {
            base.ReportLabels (a_reportlabelsargs);

            // IDs this form does not use are ignored.
            foreach (LabelItem doit in a_reportlabelsargs.LabelItems) {
                switch (doit.ID) {
                case "ok":
                    m_buttonOK.Text = doit.Text;
                    break;
                case "copyright":
                    copyright.Text = doit.Text;
                    break;
                }
            }
        }

        /// <summary>
        /// OS is reporting all versions, some it may supply none of them in which case daughter class can synthesize what it can (even if -1)
        /// </summary>
        /// <param name="a_reportallversionsargs">args filled in with versions to build</param>
        protected override void ReportAllVersions (ReportAllVersionsArgs a_reportallversionsargs) {

            string[] ary;

            // process input version of UI

            base.ReportAllVersions (a_reportallversionsargs);
            // Reset first, so a version that packs to 0 leaves the field null and the constructor
            // adds no row for it.
            m_strTwain = null;

            ary = a_reportallversionsargs.DriverVersion.Split ('.');
            if (ary != null) {
                int iVersion = 0;
                if (ary.GetUpperBound (0) > 0) {
                    // The first field counts only when there are at least two fields, so a single
                    // "5" packs to 0 and stays null.
                    iVersion = iVersion + int.Parse (ary[0]) * 1000000;
                }
                if (ary.GetUpperBound (0) >= 1) {
                    iVersion = iVersion + int.Parse (ary[1]) * 10000;
                }
                if (ary.GetUpperBound (0) >= 2) {
                    iVersion = iVersion + int.Parse (ary[2]) * 100;
                }
                if (ary.GetUpperBound (0) >= 3) {
                    iVersion = iVersion + int.Parse (ary[3]);
                }
                if (iVersion > 0) {
                    // D8 pads to eight digits, so 1020304 becomes "01020304".
                    m_strTwain = iVersion.ToString ("D8");
                }
            }
            m_strHippo = null;
            // Same packing as the driver version, applied to the ADF hippo version.
            ary = a_reportallversionsargs.HippoVersionAdf.Split ('.');
            if (ary != null) {
                int iVersion = 0;
                if (ary.GetUpperBound (0) > 0) {
                    iVersion = iVersion + int.Parse (ary[0]) * 1000000;
                }
                if (ary.GetUpperBound (0) >= 1) {
                    iVersion = iVersion + int.Parse (ary[1]) * 10000;
                }
                if (ary.GetUpperBound (0) >= 2) {
                    iVersion = iVersion + int.Parse (ary[2]) * 100;
                }
                if (ary.GetUpperBound (0) >= 3) {
                    iVersion = iVersion + int.Parse (ary[3]);
                }
                if (iVersion > 0) {
                    m_strHippo = iVersion.ToString ("D8");
                }
            }

            System.Version strVersionUI = System.Reflection.Assembly.GetExecutingAssembly ().GetName ().Version;
            int iVersionUIFirst = strVersionUI.Major;
            m_strUI = iVersionUIFirst.ToString ("D2") + strVersionUI.Minor.ToString ("D2") + strVersionUI.Build.ToString ("D2") + strVersionUI.Revision.ToString  ("D2");
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing) {
            // Stops the timer before the form is torn down; bounceOff does nothing while
            // bounceRunning is false, so it never touches a bounceClock that bounceInit did not
            // create.
            bounceOff ();
            if (disposing) {
                if (components != null) {
                    components.Dispose ();
                    components = null;
                }
            }
            base.Dispose (disposing);
        }

        #endregion

        #region Event Handlers

        private void ScanningForm_Closing (object sender,System.ComponentModel.CancelEventArgs e) {
            bounceOff ();
            // With a listener set, the close is cancelled and the listener decides what happens;
            // with none, the form closes normally.
            if (CloseEvent != null) {
                e.Cancel = true;
                CloseEvent ();
            }
        }

        #endregion

        #region Windows Forms Designer Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItemTwain = new System.Windows.Forms.ListViewItem(new string[] { "TWAIN", "6.0" }, -1);
            System.Windows.Forms.ListViewItem listViewItemHippo = new System.Windows.Forms.ListViewItem(new string[] { "HIPPO", "4.0" }, -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutFormSdsd));
            this.m_buttonOK = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_listview = new System.Windows.Forms.ListView();
            this.m_columnheaderFileName = new System.Windows.Forms.ColumnHeader();
            this.m_columnheaderVersion = new System.Windows.Forms.ColumnHeader();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_buttonOK
            // 
            this.m_buttonOK.Access = null;
            this.m_buttonOK.LabelName = null;
            this.m_buttonOK.Location = new System.Drawing.Point(99, 164);
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.SettingName = null;
            this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
            this.m_buttonOK.TabIndex = 0;
            this.m_buttonOK.Text = "OK";
            this.m_buttonOK.ToolTipName = null;
            this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
            // 
            // m_listview
            // 
            this.m_listview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnheaderFileName,
            this.m_columnheaderVersion});
            this.m_listview.FullRowSelect = true;
            this.m_listview.GridLines = true;
            this.m_listview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listview.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItemTwain,
            listViewItemHippo});
            this.m_listview.Location = new System.Drawing.Point(15, 47);
            this.m_listview.MultiSelect = false;
            this.m_listview.Name = "m_listview";
            this.m_listview.Scrollable = false;
            this.m_listview.Size = new System.Drawing.Size(242, 74);
            this.m_listview.TabIndex = 2;
            this.m_listview.UseCompatibleStateImageBehavior = false;
            this.m_listview.View = System.Windows.Forms.View.Details;
            // 
            // m_columnheaderFileName
            // 
            this.m_columnheaderFileName.Text = "File name";
            this.m_columnheaderFileName.Width = 120;
            // 
            // m_columnheaderVersion
            // 
            this.m_columnheaderVersion.Text = "Version";
            this.m_columnheaderVersion.Width = 120;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.Velneto;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(73, 29);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(273, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = copyright.Text + " © 2006-2012 Example Vendor Inc.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // AboutFormSdsd
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(272, 200);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_listview);
            this.Controls.Add(this.m_buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutFormSdsd";
            this.Text = "Aboutx";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void m_buttonOK_Click (object sender, System.EventArgs e) {
            bounceOff ();
            // Same rule as the closing handler: the listener takes over closing if one is set,
            // otherwise the form closes itself.
            if (CloseEvent != null) {
                CloseEvent();
            }
            else {
                Close();
            }
        }

        // easter egg "bounce" processing

        private bool bounceEasterEgg = true;
        /// <summary>
        /// Set while the timer is moving the window; bounceOn and bounceOff use it to avoid a
        /// second Start or Stop.
        /// </summary>
        private bool bounceRunning;
        /// <summary>
        /// The modifier flags are tracked across key events, because a mouse click starts or stops
        /// the game only while all three are held.
        /// </summary>
        private bool bounceAlt;
        private bool bounceControl;
        private bool bounceShift;
        /// <summary>
        /// Pixels moved per tick on each axis; the sign gives the direction and the magnitude stays
        /// within 1 to 6.
        /// </summary>
        private int bounceXvector = 2;
        private int bounceYvector = 2;
        /// <summary>
        /// When true, a beep sounds on each tick that reverses a direction.
        /// </summary>
        private bool bounceBell = true;
        private Timer bounceClock;

        /// <summary>
        /// Does nothing unless bounceEasterEgg is true. When it is true, it turns on
        /// double-buffered user painting, hooks the key and mouse handlers, and creates the timer
        /// without starting it.
        /// </summary>
        private void bounceInit ()
        {
            if (bounceEasterEgg == true) {
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.CacheText, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.UserPaint, true);
                // The designer sets KeyPreview, so these form handlers see keys even when a child
                // control has focus.
                this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.bounce_KeyUp);
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bounce_KeyDown);
                this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.bounce_MouseClick);
                this.bounceClock = new System.Windows.Forms.Timer();
                this.bounceClock.Tick += new System.EventHandler(this.bounce_ClockTick);
                // 20 ms gives about 50 moves per second.
                this.bounceClock.Interval = 20;
            }
        }
        private void bounceOn () {
            if (bounceRunning == false) {
                bounceRunning = true;
                bounceClock.Start ();
            }
        }
        private void bounceOff () {
            if (bounceRunning == true) {
                bounceRunning = false;
                bounceClock.Stop ();
            }
        }
        private void bounce_KeyDown (object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.Alt == true) {
                bounceAlt = true;
            }
            if (e.Control == true) {
                bounceControl = true;
            }
            if (e.Shift == true) {
                bounceShift = true;
            }
        }
        /// <summary>
        /// Modifier flags are cleared on key-up, and the speed, bell and Escape keys act only while
        /// the window is moving.
        /// </summary>
        private void bounce_KeyUp (object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.Alt == true) {
                bounceAlt = false;
            }
            if (e.Control == true) {
                bounceControl = false;
            }
            if (e.Shift == true) {
                bounceShift = false;
            }
            if (bounceRunning == true) {
               // Down lowers each speed by 1 and Up raises it by 1, keeping the sign; the bounds
               // keep a vector from reaching 0 or going past 6.
               if ((e.KeyCode == Keys.Down) && (Math.Abs (bounceXvector) > 1)) {
                    bounceXvector = (Math.Abs (bounceXvector) - 1) * Math.Sign (bounceXvector);
                }
                if ((e.KeyCode == Keys.Down) && (Math.Abs (bounceYvector) > 1)) {
                    bounceYvector = (Math.Abs (bounceYvector) - 1) * Math.Sign (bounceYvector);
                }
                if ((e.KeyCode == Keys.Up) && (Math.Abs (bounceXvector) < 6)) {
                    bounceXvector = (Math.Abs (bounceXvector) + 1) * Math.Sign (bounceXvector);
                }
                if ((e.KeyCode == Keys.Up) && (Math.Abs (bounceYvector) < 6)) {
                    bounceYvector = (Math.Abs (bounceYvector) + 1) * Math.Sign (bounceYvector);
                }
                if (e.KeyCode == Keys.B) {
                    if (bounceBell == true) {
                        bounceBell = false;
                    }
                    else {
                        bounceBell = true;
                    }
                }
                // KeyData includes modifiers, so Escape stops the game only when pressed on its
                // own.
                if (e.KeyData == Keys.Escape) {
                    bounceOff ();
                }
            }
        }
        /// <summary>
        /// Ctrl+Alt+Shift with a click toggles the game; without all three held, the click does
        /// nothing here.
        /// </summary>
        private void bounce_MouseClick (object sender, System.Windows.Forms.MouseEventArgs e) {
            if ((bounceAlt == true) && (bounceControl == true) && (bounceShift == true)) {
                if (bounceRunning == true) {
                    bounceOff ();
                }
                else {
                    bounceOn ();
                }
            }
        }
        /// <summary>
        /// Computes the window's corners in desktop coordinates and the corners one step ahead. A
        /// vector is reversed when stepping that axis would leave the screen, or when the pointer
        /// lies in the strip the window is about to cover. The window is then moved.
        /// </summary>
        private void bounce_ClockTick (object sender, System.EventArgs e) {
            bool rebounded = false;
            int x1 = DesktopLocation.X;
            int y1 = DesktopLocation.Y;
            int x2 = x1 + Size.Width;
            int y2 = y1 + Size.Height;
            int xx1 = x1 + bounceXvector;
            int yy1 = y1 + bounceYvector;
            int xx2 = x2 + bounceXvector;
            int yy2 = y2 + bounceYvector;
            // Each axis is tested separately. With x1=100, width 300, vector 2 and a screen 1920
            // wide, 102 and 402 are inside and nothing changes, but at x1=1618 the right edge
            // would reach 1920, which Contains excludes, so the vector becomes -2.
            if (!Screen.GetBounds(this).Contains(xx1
                                                , y1)) {
                bounceXvector *= -1;
                rebounded = true;
            }
            if (!Screen.GetBounds(this).Contains(x1
                                                , yy1)) {
                bounceYvector *= -1;
                rebounded = true;
            }
            if (!Screen.GetBounds(this).Contains(xx2
                                                , y2)) {
                bounceXvector *= -1;
                rebounded = true;
            }
            if (!Screen.GetBounds(this).Contains(x1
                                                , yy2)) {
                bounceYvector *= -1;
                rebounded = true;
            }

            int xxx1 = x1 + bounceXvector;
            int yyy1 = y1 + bounceYvector;
            int xxx2 = x2 + bounceXvector;
            int yyy2 = y2 + bounceYvector;

            // The pointer is checked only when no screen edge reversed a direction on this tick.
            if ((xxx1 == xx1) && (yyy1 == yy1) && (xxx2 == xx2) && (yyy2 == yy2)) {
                // When the pointer sits in the window's row band, just beyond the leading side and
                // within one step, the horizontal direction reverses.
                if ((Cursor.Position.Y >= yyy1) && (Cursor.Position.Y <= yyy2)) {
                    if (bounceXvector < 0) {
                        if (Cursor.Position.X < x1) {
                            if (Cursor.Position.X >= xxx1) {
                                bounceXvector *= -1;
                                rebounded = true;
                            }
                        }
                    }
                    if (bounceXvector > 0) {
                        if (Cursor.Position.X > x2) {
                            if (Cursor.Position.X <= xxx2) {
                                bounceXvector *= -1;
                                rebounded = true;
                            }
                        }
                    }
                }
                // The same test on the vertical axis, using the pointer's column against the
                // window's new horizontal span.
                if ((Cursor.Position.X >= xxx1) && (Cursor.Position.X <= xxx2)) {
                    if (bounceYvector < 0) {
                        if (Cursor.Position.Y < y1) {
                            if (Cursor.Position.Y >= yyy1) {
                                bounceYvector *= -1;
                                rebounded = true;
                            }
                        }
                    }
                    if (bounceYvector > 0) {
                        if (Cursor.Position.Y > y2) {
                            if (Cursor.Position.Y <= yyy2) {
                                bounceYvector *= -1;
                                rebounded = true;
                            }
                        }
                    }
                }
                // Recomputes the target after any pointer bounce so the move uses the final
                // vectors.
                xxx1 = x1 + bounceXvector;
                yyy1 = y1 + bounceYvector;
                xxx2 = x2 + bounceXvector;
                yyy2 = y2 + bounceYvector;
            }
            Location = new Point (xxx1, yyy1);
            // If either target corner is still off this screen, the window jumps to (100,100).
            if ((Screen.GetBounds(this).Contains(xxx1, yyy1) == false) || (Screen.GetBounds(this).Contains(xxx2, yyy2) == false)) {
                Location = new Point (100, 100);
            }
            if (bounceBell == true) {
                if (rebounded == true) {
                    SystemSounds.Beep.Play ();
                }
            }
        }

    }
}
