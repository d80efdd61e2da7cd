/*
 * Hosts a set of rotatable, zoomable text boxes over the crop panel and lets the user create them
 * by click or drag, select, move, resize, rotate and type into them. Mouse input reaches the base
 * class through SetOperation, which picks the crop operation and the current container;
 * OnMouseMove and OnMouseUp then create boxes or copy the edited CropBounds back into the current
 * box through UpdateCurrentContainer. Keystrokes change the current box's TextBoxInfo only after
 * CheckBounds has measured the new text, split it into row breaks and grown the box downward if
 * needed. Both GetCaretPosition overloads replay the same per-character measurement to turn a
 * point or an up/down arrow into a character index. CurrentTextBoxContainer is the shared state:
 * assigning it moves CropBounds, raises ContainerFocusing, and clearing it stops the caret timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Inkjet.Core.Media;
using CommonControls;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Editing.UI
{
    /// <summary>
    /// CropPanel supplies CropBounds, CropOperation, zoom values and the mouse-driven move, resize
    /// and rotate handling; this class points that single crop frame at whichever text box is
    /// current and keeps the two in step.
    /// </summary>
    public class TextPanel : CropPanel, IPresentationSeparated
    {
        public const int MINIMUM_STEP = 1;
        /// <summary>
        /// Upper limit on boxes: SetOperation turns a Create operation into None once the list
        /// holds this many, and the click-to-create path in OnMouseUp checks the count again.
        /// </summary>
        public const int MAX_TEXT_COUNT = 10;
        /// <summary>
        /// Point size of the Arial font the constructor builds as the default for new boxes.
        /// </summary>
        public const int DEFAULT_FONT_SIZE = 11;

        /// <summary>
        /// Windows message id for WM_IME_SETCONTEXT; WndProc watches for it to reattach the input
        /// method context saved at load.
        /// </summary>
        public const int WM_IME_SETCONTEXT = 641;

        private enum OffsetDirection
        {
            None = -1,
            Up = 0,
            Down = 1
        }

        /// <summary>
        /// ImmGetContext is called once in InputControl_Load, and its handle is kept in m_hImc.
        /// </summary>
        [DllImport("Imm32.dll")]
        public static extern IntPtr ImmGetContext(IntPtr hWnd);
        /// <summary>
        /// ImmAssociateContext binds the saved context back to the panel's window each time WndProc
        /// sees activation.
        /// </summary>
        [DllImport("Imm32.dll")]
        public static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);

        #region Fields

        /// <summary>
        /// Every box on the panel, in the order added; SetOperation hit-tests them in this order,
        /// and after key and mouse-up handling the boxes with no text are dropped, except the
        /// current one.
        /// </summary>
        internal List<TextBoxContainer> TextBoxContainerList
        {
            get { return m_TextBoxContainerList; }
            set { m_TextBoxContainerList = value; }
        }
        List<TextBoxContainer> m_TextBoxContainerList = new List<TextBoxContainer>();

        /// <summary>
        /// Input context handle from ImmGetContext; it stays IntPtr.Zero until the Load event has
        /// run.
        /// </summary>
        IntPtr m_hImc;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Pixel slack CheckBounds keeps at the right edge when wrapping, and adds to the widest
        /// character width when computing a box's minimum size.
        /// </summary>
        private const int m_EdgeMargin = 4;

        /// <summary>
        /// The box being edited. Assigning the same value does nothing. A non-null value makes
        /// CropBounds take the box's TextBounds, so base-class drags act on that box. Null
        /// unfocuses the old box, resets CropBounds and PreviousBounds and stops the caret timer.
        /// ContainerFocusing fires after the field changes, and for a non-null value also once
        /// before it.
        /// </summary>
        internal TextBoxContainer CurrentTextBoxContainer
        {
            get { return m_CurrentTextBoxContainer; }
            private set
            {
                // Returning early keeps repeated assignments from raising ContainerFocusing again
                // or resetting the crop frame.
                if (m_CurrentTextBoxContainer == value)
                {
                    return;
                }
                if (value != null)
                {
                    CropBounds = value.TextBoxInfo.TextBounds;
                    FireContainerFocusingEvent();
                }
                else
                {
                    // This branch runs only when value is null and differs from the field, so the
                    // old container here is non-null.
                    m_CurrentTextBoxContainer.Focus = false;
                    CropBounds = new Bounds();
                    PreviousBounds = new Bounds();
                    m_Timer.Stop();
                }
                m_CurrentTextBoxContainer = value;
                // Listeners see the new value in this call; in the non-null branch the earlier
                // call ran while the old container was still current.
                FireContainerFocusingEvent();
            }
        }

        /// <summary>
        /// When the constructor could not build Arial, the first read falls back to the control's
        /// own Font and keeps it.
        /// </summary>
        public Font DefaultTextBoxFont
        {
            get
            {
                if (m_DefaultFont == null)
                {
                    m_DefaultFont = this.Font;
                }
                return m_DefaultFont;
            }
            set
            {
                m_DefaultFont = value;
            }
        }
        Font m_DefaultFont;

        /// <summary>
        /// Assigning a different Font copies its bold, italic, underline, family and size into the
        /// current box, then re-runs CheckBounds so the box can grow if the restyled text needs
        /// more rows. The getter only returns the field, which SetOperation and CreateTextBox also
        /// assign.
        /// </summary>
        public Font CurrentTextFont
        {
            get
            {
                return m_CurrentTextFont;
            }
            set
            {
                if (m_CurrentTextFont != value)
                {
                    m_CurrentTextFont = value;
                    if (CurrentTextBoxContainer != null)
                    {
                        CurrentTextBoxContainer.TextBoxInfo.IsBold = (value.Style & FontStyle.Bold) == FontStyle.Bold;
                        CurrentTextBoxContainer.TextBoxInfo.IsItalic = (value.Style & FontStyle.Italic) == FontStyle.Italic;
                        CurrentTextBoxContainer.TextBoxInfo.IsUnderLined = (value.Style & FontStyle.Underline) == FontStyle.Underline;
                        CurrentTextBoxContainer.TextBoxInfo.TextFontFamily = value.FontFamily;
                        CurrentTextBoxContainer.TextBoxInfo.FontSize = value.Size;
                        // The result is ignored: the new style stays on the box even if the text
                        // no longer fits.
                        CheckBounds(true, this.CurrentTextBoxContainer.TextBoxInfo.TextContent);
                    }
                }
            }
        }

        /// <summary>
        /// With no current box, reading gives Near and assigning does nothing. CheckBounds measures
        /// rows from the left edge whatever the alignment, so a change here does not re-run it.
        /// </summary>
        public StringAlignment CurrentTextAligment
        {
            get
            {
                if (CurrentTextBoxContainer == null)
                {
                    return StringAlignment.Near;
                }
                return CurrentTextBoxContainer.TextBoxInfo.Alignment;
            }
            set
            {
                if (this.CurrentTextBoxContainer != null)
                {
                    if (this.CurrentTextBoxContainer.TextBoxInfo.Alignment == value)
                    {
                        return;
                    }
                    this.CurrentTextBoxContainer.TextBoxInfo.Alignment = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as alignment: with no current box the getter returns
        /// TextBoxInfo.DEFAULT_COLOR and the setter does nothing.
        /// </summary>
        public Color CurrentTextColor
        {
            get
            {
                if (CurrentTextBoxContainer == null)
                {
                    return TextBoxInfo.DEFAULT_COLOR;
                }
                return CurrentTextBoxContainer.TextBoxInfo.TextColor;
            }
            set
            {
                if (this.CurrentTextBoxContainer != null)
                {
                    if (this.CurrentTextBoxContainer.TextBoxInfo.TextColor == value)
                    {
                        return;
                    }
                    this.CurrentTextBoxContainer.TextBoxInfo.TextColor = value;
                }
            }
        }

        private event EventHandler m_ContainerFocusing;

        /// <summary>
        /// Raised from the CurrentTextBoxContainer setter whenever the selected box changes,
        /// including deselection.
        /// </summary>
        public event EventHandler ContainerFocusing
        {
            add { m_ContainerFocusing += value; }
            remove { m_ContainerFocusing -= value; }
        }

        private event EventHandler m_CurrentTextBoxTextChanged;

        /// <summary>
        /// Raised after a keystroke inserts or deletes text in the current box.
        /// </summary>
        public event EventHandler CurrentTextBoxTextChanged
        {
            add { m_CurrentTextBoxTextChanged += value; }
            remove { m_CurrentTextBoxTextChanged -= value; }
        }

        /// <summary>
        /// Caret blink timer. It starts when a box gains edit focus, stops when the current box is
        /// cleared, and each tick toggles the box's CaretState.
        /// </summary>
        Timer m_Timer;

        /// <summary>
        /// True between mouse-ups. A Create drag makes one box on its first move and clears this
        /// flag, so later moves of the same drag add no more boxes; OnMouseUp sets it again.
        /// </summary>
        bool m_bNewOperation = true;

        private TextPanelDrawer m_TextPanelDrawer = new TextPanelDrawer();
        private BoundsOperations m_BoundsOperations = new BoundsOperations();

        /// <summary>
        /// OnMouseUp compares this with the release point: an exact match counts as a click,
        /// anything else as a drag.
        /// </summary>
        Point m_LastMouseDownLocation = new Point();

        Font m_CurrentTextFont;
        private TextBoxContainer m_CurrentTextBoxContainer;
        #endregion


        #region Constructors
        /// <summary>
        /// If Arial cannot be created the error is logged and the field stays null, so
        /// DefaultTextBoxFont later falls back to the control font. Double buffering stops the many
        /// Invalidate calls from flickering.
        /// </summary>
        public TextPanel()
        {
            InitializeComponent();
            try
            {
                m_DefaultFont = new Font("Arial", DEFAULT_FONT_SIZE);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), Priority.High, LogCategory.General, this);
                m_DefaultFont = null;
            }
            m_Timer = new Timer();
            // Uses the system caret blink time, so the drawn caret blinks at the same rate as
            // native edit controls.
            m_Timer.Interval = (int)Win32.GetCaretBlinkTime();
            m_Timer.Tick += new EventHandler(Timer_Tick);
            // Any change to the panel's own Enabled ends editing; see TextPanel_EnabledChanged.
            this.EnabledChanged += new EventHandler(TextPanel_EnabledChanged);
            this.DoubleBuffered = true;
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextPanel));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CropSize = new System.Drawing.SizeF(197.5001F, 191.613F);
            this.Name = "TextPanel";
            this.OriginalPosition = ((System.Drawing.PointF)(resources.GetObject("$this.OriginalPosition")));
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.InputControl_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// After the base handling, a WM_IME_SETCONTEXT whose wParam is 1 (the window is becoming
        /// active) reattaches the context saved at load to this window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_IME_SETCONTEXT)
            {
                if (m.WParam.ToInt32() == 1)
                {
                    ImmAssociateContext(this.Handle, m_hImc);
                }
            }
        }

        /// <summary>
        /// The drawer renders every box and leaves presentation info in args; the rotate button
        /// region is read back from it so cursor and hit tests match what was just drawn.
        /// Exceptions are logged and do not leave the paint handler.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                m_TextPanelDrawer.Draw(this, args);
                // Only a BoundsPresentationInfo carries a rotate region; for any other info the
                // previous region is kept.
                BoundsPresentationInfo boundsInfo = args.PresenatationInfo as BoundsPresentationInfo;
                if (boundsInfo != null)
                {
                    this.RotateButtonRegion = boundsInfo.RotateButtonRegion;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.General, this);
            }
        }

        /// <summary>
        /// Handles printable characters only; Return, Back and Delete are handled in OnKeyDown.
        /// Without a current box the event is not passed to the base class at all.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.m_CurrentTextBoxContainer == null)
            {
                return;
            }
            base.OnKeyPress(e);
            char key = e.KeyChar;
            // Codes below 32 are control characters and are never inserted here.
            if (key < 32)
            {
                return;
            }
            switch (key)
            {
                case '\b': //Back space
                case '\t': //Tab
                case '\n': //Newline
                    {
                        break;
                    }
                default:
                    {
                        // The text is tested with the character already placed at the cursor: for
                        // "ab" with cursor 1 and key 'x', CheckBounds measures "axb". The
                        // character is inserted only if that text fits, after CheckBounds has
                        // grown the box if it had to.
                        if (CheckBounds(true, this.CurrentTextBoxContainer.TextBoxInfo.TextContent.Insert(this.CurrentTextBoxContainer.TextBoxInfo.CursorPosition, key.ToString())))
                        {
                            this.m_CurrentTextBoxContainer.TextBoxInfo.InsertChar(key);
                            FireCurrentTextBoxUpdatedEvent();
                            // A rejected character is left unhandled.
                            e.Handled = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Return inserts a newline after the same CheckBounds test as typing; Escape deselects;
        /// Delete removes the next character while editing, or the whole box when it is only
        /// selected; Back removes the previous character; the arrows move the cursor. Handled keys
        /// copy CropBounds back into the box, and every key ends with pruning empty boxes and a
        /// repaint.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.m_CurrentTextBoxContainer == null)
            {
                return;
            }
            base.OnKeyDown(e);

            bool handled = true;
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        if (CheckBounds(true, this.CurrentTextBoxContainer.TextBoxInfo.TextContent.Insert(this.CurrentTextBoxContainer.TextBoxInfo.CursorPosition, "\n")))
                        {
                            this.m_CurrentTextBoxContainer.TextBoxInfo.InsertChar('\n');
                            FireCurrentTextBoxUpdatedEvent();
                        }
                        break;
                    }
                case Keys.Escape:
                    {
                        // Going through the setter unfocuses the box, resets the crop frame and
                        // stops the caret timer.
                        CurrentTextBoxContainer = null;
                        break;
                    }
                case Keys.Delete:
                    // Focus tells text editing (caret shown) apart from a box that is only
                    // selected as a shape.
                    if (CurrentTextBoxContainer.Focus)
                    {
                        this.m_CurrentTextBoxContainer.TextBoxInfo.DeleteChar(false);
                        FireCurrentTextBoxUpdatedEvent();
                        // Re-runs the row breaks for the shorter text; the result is ignored
                        // because the deletion has already been applied.
                        this.CheckBounds(true, CurrentTextBoxContainer.TextBoxInfo.TextContent);
                    }
                    else
                    {
                        // Removes the box and clears the crop frame and rotate region, so no
                        // handle stays drawn for it.
                        this.TextBoxContainerList.Remove(this.m_CurrentTextBoxContainer);
                        CropBounds = new Bounds();
                        CurrentTextBoxContainer = null;
                        RotateButtonRegion = new RectangleF();
                        this.Cursor = Cursors.Arrow;
                    }
                    break;
                case Keys.Back:
                    {
                        this.m_CurrentTextBoxContainer.TextBoxInfo.DeleteChar(true);
                        FireCurrentTextBoxUpdatedEvent();
                        this.CheckBounds(true, CurrentTextBoxContainer.TextBoxInfo.TextContent);
                        break;
                    }
                case Keys.Down:
                    {
                        // GetCaretPosition(false) gives the index one line down, or the unchanged
                        // cursor when there is no line below.
                        this.m_CurrentTextBoxContainer.TextBoxInfo.CursorPosition = this.GetCaretPosition(false);
                        break;
                    }
                case Keys.Up:
                    {
                        this.m_CurrentTextBoxContainer.TextBoxInfo.CursorPosition = this.GetCaretPosition(true);
                        break;
                    }
                case Keys.Left:
                    {
                        this.m_CurrentTextBoxContainer.TextBoxInfo.CursorPosition -= 1;
                        break;
                    }
                case Keys.Right:
                    {
                        this.m_CurrentTextBoxContainer.TextBoxInfo.CursorPosition += 1;
                        break;
                    }
                default:
                    {
                        handled = false;
                        break;
                    }
            }
            if (handled)
            {
                e.Handled = true;
                // After Escape or a box-removing Delete the current box is null, and
                // UpdateCurrentContainer copies nothing.
                UpdateCurrentContainer();
            }
            // IsEmpty keeps the current box even when empty, so only other boxes with no text are
            // removed.
            this.TextBoxContainerList.RemoveAll(IsEmpty);
            this.Invalidate();
        }

        /// <summary>
        /// Capturing keeps move and up events coming while the pointer is outside the panel; the
        /// location is kept so OnMouseUp can tell a click from a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Capture = true;
            m_LastMouseDownLocation = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Copies the panel's keyboard focus into the current box's Focus flag, which OnKeyDown and
        /// OnMouseUp use to tell editing from plain selection.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (CurrentTextBoxContainer != null)
            {
                CurrentTextBoxContainer.Focus = true;
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Mirror of OnGotFocus: the box leaves edit mode when the panel loses focus.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (this.CurrentTextBoxContainer != null)
            {
                this.CurrentTextBoxContainer.Focus = false;
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// With nothing selected and no Create operation, the move is ignored, base included. A
        /// left drag in Create mode makes a box at the pointer on the first move; in Resize mode
        /// rows are re-wrapped for the new width. The base then moves or resizes the crop frame,
        /// and UpdateCurrentContainer copies it into the box.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (CurrentTextBoxContainer == null && this.CropOperation != Operations.Create)
            {
                return;
            }

            if ((e.Button & MouseButtons.Left) != MouseButtons.None && this.CropOperation != Operations.None)
            {
                if (this.CropOperation == Operations.Create)
                {
                    if (m_bNewOperation)
                    {
                        // CreateTextBox makes the new box current but does not add it to the list;
                        // the next line does.
                        this.CreateTextBox(e.Location);
                        this.TextBoxContainerList.Add(this.CurrentTextBoxContainer);
                        m_bNewOperation = false;
                    }
                }
                else if (CropOperation == Operations.Resize)
                {
                    // updateRows is true so RowList follows the new width even when CheckBounds
                    // reports that the text does not fit.
                    CheckBounds(true, CurrentTextBoxContainer.TextBoxInfo.TextContent, true);
                }
            }

            base.OnMouseMove(e);
            // The base handler has just changed CropBounds; copying it keeps the box's TextBounds
            // in step.
            if (CurrentTextBoxContainer != null && this.CropOperation != Operations.None)
            {
                UpdateCurrentContainer();
            }

        }

        /// <summary>
        /// For a click on the current box: with no operation it deselects; with Move it places the
        /// caret if the box is already in edit mode, otherwise enters edit mode; with Resize it
        /// leaves edit mode. A left click in Create mode below the box limit makes a new box with a
        /// default size, which is dropped if it cannot be sized.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Lets the next Create drag make a box again.
            m_bNewOperation = true;
            if (m_LastMouseDownLocation == e.Location && CurrentTextBoxContainer != null)
            {
                if (CropOperation == Operations.None)
                {
                    CurrentTextBoxContainer = null;
                }
                else if (CropOperation == Operations.Move)
                {
                    if (CurrentTextBoxContainer.Focus)
                    {
                        if (!m_Timer.Enabled)
                        {
                            m_Timer.Start();
                        }
                        // Point.Empty as the second argument means the click point itself is
                        // hit-tested; -1 means no character slot was hit, and the cursor stays
                        // where it was.
                        int pos = GetCaretPosition(e.Location, Point.Empty);
                        if (-1 != pos)
                        {
                            CurrentTextBoxContainer.TextBoxInfo.CursorPosition = pos;
                        }
                    }
                    else
                    {
                        CurrentTextBoxContainer.Focus = true;
                        m_Timer.Start();
                    }
                }
                else if (CropOperation == Operations.Resize)
                {
                    CurrentTextBoxContainer.Focus = false;
                }
            }
            if (m_LastMouseDownLocation == e.Location && this.CropOperation == Operations.Create && (e.Button & MouseButtons.Left) != MouseButtons.None
                && this.TextBoxContainerList.Count < MAX_TEXT_COUNT)
            {
                // Clearing the old selection through the setter stops its timer and frame before
                // the new box replaces it; Focus gives the panel keyboard input for typing.
                CurrentTextBoxContainer = null;
                this.Focus();
                CreateTextBox(e.Location);
                // The growth limit becomes the whole panel area before the default size is
                // applied.
                this.CurrentTextBoxContainer.TextBoxInfo.TextBounds.MaxBounds = this.CurrentTextBoxContainer.TextBoxInfo.TextBounds.ActualMaxBounds;
                double ratio = CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio = 1;
                // With OperationRatio set to 1 the amounts apply as given: for max bounds of 1000
                // by 600 the box grows 200 to the right and 60 down from the click point.
                bool set = m_BoundsOperations.Resize(CurrentTextBoxContainer.TextBoxInfo.TextBounds, CurrentTextBoxContainer.TextBoxInfo.TextBounds.MaxBounds.Width / 5,
                    CurrentTextBoxContainer.TextBoxInfo.TextBounds.MaxBounds.Height / 10, (int)BoundsOperations.ResizeDirection.HorizonRight | (int)BoundsOperations.ResizeDirection.VerticalDown, false);
                if (!set)
                {
                    // The box was never added to the list, so clearing the current box discards
                    // it.
                    CurrentTextBoxContainer = null;
                }
                else
                {
                    // The saved ratio goes back only after a successful resize; PreviousBounds
                    // records the starting geometry for later crop operations.
                    CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio = ratio;
                    this.PreviousBounds = CurrentTextBoxContainer.TextBoxInfo.TextBounds;
                    this.TextBoxContainerList.Add(CurrentTextBoxContainer);
                }
            }
            base.OnMouseUp(e);
            this.TextBoxContainerList.RemoveAll(IsEmpty);
            this.Invalidate();
            // Capture is released because the press that set it has ended.
            this.Capture = false;

        }

        /// <summary>
        /// Refreshes the rotate region from the current box before the base class picks a cursor,
        /// so hovering its rotate handle is recognised.
        /// </summary>
        protected override void SetCursor()
        {
            if (this.m_CurrentTextBoxContainer != null)
            {
                this.RotateButtonRegion = this.m_CurrentTextBoxContainer.BoundsPresentationInfo.RotateButtonRegion;
            }
            base.SetCursor();
        }

        /// <summary>
        /// Dialog-key processing normally takes arrow keys before OnKeyDown sees them, so they are
        /// forwarded here; number-pad digits are turned into top-row digit keys and forwarded as
        /// well. The panel then takes focus if it lacks it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);
            // The base result, not the forwarding, decides whether the key counts as processed.
            bool ret = base.ProcessDialogKey(keyData);
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    {
                        this.OnKeyDown(e);
                        break;
                    }
                case Keys.NumPad0:
                case Keys.NumPad1:
                case Keys.NumPad2:
                case Keys.NumPad3:
                case Keys.NumPad4:
                case Keys.NumPad5:
                case Keys.NumPad6:
                case Keys.NumPad7:
                case Keys.NumPad8:
                case Keys.NumPad9:
                    {
                        // Shifts the key code by its distance from NumPad0: NumPad3 becomes D0 +
                        // 3, which is D3.
                        Keys key = (Keys)((int)Keys.D0 + (int)keyData - (int)Keys.NumPad0);
                        this.OnKeyDown(new KeyEventArgs(key));
                        break;
                    }
            }
            if (!this.Focused)
            {
                this.Focus();
            }
            return ret;
        }

        /// <summary>
        /// Only the left button sets an operation. The point is made image-relative by subtracting
        /// ImageLeftTop. The base class picks the operation from the current crop frame; when it
        /// picks Create but the press lands inside another box, that box becomes current, the font
        /// is rebuilt from its style, and the base runs again against the new frame. At the box
        /// limit a Create becomes None.
        /// </summary>
        protected override void SetOperation(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.None)
            {
                return;
            }
            PointF point = e.Location;
            point.X -= this.ImageLeftTop.X;
            point.Y -= this.ImageLeftTop.Y;

            // With no boxes at all, an empty box with the default family is made current so the
            // base class has a container to work with; once it is no longer current with no text,
            // IsEmpty pruning removes it.
            if (this.TextBoxContainerList.Count == 0)
            {
                CurrentTextBoxContainer = new TextBoxContainer();
                CurrentTextBoxContainer.TextBoxInfo.TextFontFamily = this.DefaultTextBoxFont.FontFamily;
                this.TextBoxContainerList.Add(CurrentTextBoxContainer);
            }
            base.SetOperation(e);
            if (Operations.Create == this.CropOperation)
            {
                foreach (TextBoxContainer t in this.TextBoxContainerList)
                {
                    // Hit-tests in image coordinates at the current zoom, so the point needs no
                    // further scaling here.
                    BoundsPointRelation relation = m_BoundsOperations.GetPointRelation(point, this.ZoomRatio, t.TextBoxInfo.TextBounds);
                    if (BoundsPointRelation.Inside == relation)
                    {
                        // Pressing inside the box that is already current keeps the base's choice
                        // as it is.
                        if (ReferenceEquals(CurrentTextBoxContainer, t))
                        {
                            break;
                        }
                        if (CurrentTextBoxContainer != null)
                        {
                            CurrentTextBoxContainer.Focus = false;
                        }
                        t.Focus = true;
                        CurrentTextBoxContainer = t;


                        // The previous font is disposed unless it is the shared default, which
                        // CreateTextBox hands out by reference and later boxes still need.
                        if (m_CurrentTextFont != null && !ReferenceEquals(m_CurrentTextFont, this.DefaultTextBoxFont))
                        {
                            m_CurrentTextFont.Dispose();
                        }
                        FontStyle style = (FontStyle)((t.TextBoxInfo.IsBold ? FontStyle.Bold : 0) | (t.TextBoxInfo.IsItalic ? FontStyle.Italic : 0) | (t.TextBoxInfo.IsUnderLined ? FontStyle.Underline : 0));
                        m_CurrentTextFont = new Font(t.TextBoxInfo.TextFontFamily, (float)t.TextBoxInfo.FontSize, style);
                        this.RotateButtonRegion = t.BoundsPresentationInfo.RotateButtonRegion;
                        // The base runs again because CropBounds now belongs to the newly selected
                        // box, which can change the operation from Create to Move or another.
                        base.SetOperation(e);
                        break;
                    }
                }

                if (this.TextBoxContainerList.Count >= MAX_TEXT_COUNT && Operations.Create == this.CropOperation)
                {
                    this.CropOperation = Operations.None;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The window handle exists by Load, so the input context can be taken from it here.
        /// </summary>
        private void InputControl_Load(object sender, EventArgs e)
        {
            m_hImc = ImmGetContext(this.Handle);
        }

        /// <summary>
        /// CropBounds is what the base class changes during drags and key moves; this copies its
        /// location, size, angle, ratios and render origin into the current box's TextBounds.
        /// Without a current box nothing happens.
        /// </summary>
        private void UpdateCurrentContainer()
        {
            if (CurrentTextBoxContainer != null)
            {
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.Location = CropBounds.Location;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.Size = CropBounds.Size;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.RotateAngle = CropBounds.RotateAngle;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio = CropBounds.OperationRatio;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.ActualMaxBounds = CropBounds.ActualMaxBounds;
                CurrentTextBoxContainer.TextBoxInfo.TextBounds.RenderLeftTop = CropBounds.RenderLeftTop;
            }
        }

        /// <summary>
        /// Toggling CaretState and repainting on each tick makes the caret blink in the current
        /// box.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {

            if (CurrentTextBoxContainer != null)
            {
                CurrentTextBoxContainer.CaretState = !CurrentTextBoxContainer.CaretState;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Turns a panel point into a character index in the current box, or -1 when no character
        /// slot is hit. The box is copied at the current zoom, the click is rotated back by the box
        /// angle around its origin and made relative to it, and the font is scaled to screen size.
        /// A non-empty relativeLocation, already box-relative, replaces the click. The walk then
        /// follows the box's alignment.
        /// </summary>
        private int GetCaretPosition(Point lastMouseDownLocation, Point relativeLocation)
        {
            if (this.CurrentTextBoxContainer == null)
            {
                return -1;
            }
            TextBoxInfo source = CurrentTextBoxContainer.TextBoxInfo;
            TextBoxInfo textBox = ZoomTextBox(ZoomRatio, source);
            StringFormat strFmt = new StringFormat();
            strFmt.Alignment = CurrentTextBoxContainer.TextBoxInfo.Alignment;
            Graphics graphics = CreateGraphics();
            graphics.TranslateTransform((float)textBox.TextBounds.OriginalPosition.X, (float)textBox.TextBounds.OriginalPosition.Y);
            graphics.RotateTransform((float)textBox.TextBounds.RotateAngle);
            graphics.ScaleTransform((float)(ZoomRatio / textBox.TextBounds.OperationRatio), (float)(ZoomRatio / textBox.TextBounds.OperationRatio));
            // Rotating by the negated angle undoes the box rotation, so the tests below can be
            // axis-aligned.
            PointF originalPoint = BoundsOperations.RotatePoint(textBox.TextBounds.OriginalPosition, lastMouseDownLocation, -textBox.TextBounds.RotateAngle);

            RectangleF textBounds = textBox.TextBounds.Rectangle;
            FontStyle style = (FontStyle)((textBox.IsBold ? FontStyle.Bold : 0) | (textBox.IsItalic ? FontStyle.Italic : 0) | (textBox.IsUnderLined ? FontStyle.Underline : 0));
            Font font = new Font(textBox.TextFontFamily, (float)textBox.FontSize, style);
            float left = 0f;
            float y = 0f;
            List<int> lineChangedIndex = CurrentTextBoxContainer.RowList;
            string text = textBox.TextContent;
            int index = 0;
            originalPoint.X -= textBox.TextBounds.OriginalPosition.X;
            originalPoint.Y -= textBox.TextBounds.OriginalPosition.Y;
            float halfwidth = 0f;
            float charWidth = 0f;
            // Scales the font to screen size: 11 pt at zoom 2 with an OperationRatio of 1 becomes
            // 22 pt.
            font = new Font(font.Name, (float)(font.Size * ZoomRatio / textBox.TextBounds.OperationRatio), font.Style);
            if (!relativeLocation.IsEmpty)
            {
                // The up/down overload passes a point already in box-relative space, which
                // replaces the rotated click.
                originalPoint = relativeLocation;
            }
            switch (strFmt.Alignment)
            {
                case StringAlignment.Near:
                    {
                        left = textBounds.X;
                        y = textBounds.Y;
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            // Spaces are measured as '1', the same substitution CheckBounds makes,
                            // so slots here line up with the row breaks it computed.
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            charWidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            // Slot i runs from the previous character's midpoint to this
                            // character's midpoint, within one line height. With two 10-wide
                            // characters from 0: 0 to 5 gives 0, 5 to 15 gives 1, and after the
                            // loop 15 to 25 gives 2, the text length.
                            if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                            {
                                return i;
                            }
                            left += charWidth;
                            halfwidth = charWidth / 2;
                            // RowList holds the index of each line's last character. The
                            // end-of-line slot is tested first (returning i + 1), then the walk
                            // moves to the start of the next line.
                            if (lineChangedIndex != null && lineChangedIndex.Count > index && i == lineChangedIndex[index])
                            {
                                if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                                {
                                    return i + 1;
                                }
                                left = textBounds.X;
                                y += font.Height;
                                index++;
                                halfwidth = 0f;
                            }
                        }
                        if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                        {
                            return text.Length;
                        }
                        break;
                    }
                // Far alignment walks backward from the last character on the bottom line; a hit
                // puts the caret after the character (i + 1), and each row break moves up one
                // line.
                case StringAlignment.Far:
                    {
                        left = -textBounds.X;
                        y = textBounds.Y + lineChangedIndex.Count * font.Height;
                        index = lineChangedIndex.Count - 1;
                        if (text.Length > 0)
                        {
                            // Seeds the first right-side tolerance with the width of the first
                            // character.
                            halfwidth = TextBoxDrawer.GetCharOffset(text[0], graphics, font);
                        }
                        for (int i = text.Length - 1; i >= 0; i--)
                        {
                            char c = text[i];
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            charWidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            if (originalPoint.X >= left - charWidth / 2 && originalPoint.X <= left + halfwidth && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                            {
                                return i + 1;
                            }
                            left -= charWidth;
                            halfwidth = charWidth / 2;
                            if (lineChangedIndex != null && index >= 0 && i == lineChangedIndex[index])
                            {
                                if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                                {
                                    return i;
                                }
                                left = -textBounds.X;
                                y -= font.Height;
                                index--;
                            }
                        }
                        if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                        {
                            return 0;
                        }
                        break;
                    }
                // Centre alignment starts each line half its measured width left of the centre.
                // The first line is the text through the first break; later lines are measured
                // from one break index to the next.
                case StringAlignment.Center:
                    {
                        string firstLineString = text;
                        if (lineChangedIndex.Count > 0)
                        {
                            firstLineString = text.Substring(0, lineChangedIndex[0] + 1);
                        }
                        SizeF size = graphics.MeasureString(firstLineString, font);
                        left = -size.Width / 2;
                        y = textBounds.Y;
                        // Alignment is set to Near but not read again after the switch.
                        strFmt.Alignment = StringAlignment.Near;
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            charWidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                            {
                                return i;
                            }
                            left += charWidth;
                            halfwidth = charWidth / 2;
                            if (lineChangedIndex != null && lineChangedIndex.Count > index && i == lineChangedIndex[index])
                            {
                                if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                                {
                                    return i + 1;
                                }
                                y += font.Height;
                                index++;
                                if (lineChangedIndex.Count > index)
                                {
                                    firstLineString = text.Substring(lineChangedIndex[index - 1], lineChangedIndex[index] - lineChangedIndex[index - 1]);
                                }
                                else
                                {
                                    firstLineString = text.Substring(lineChangedIndex[index - 1], text.Length - lineChangedIndex[index - 1]);
                                }
                                size = graphics.MeasureString(firstLineString, font);
                                left = -size.Width / 2;
                            }
                        }
                        if (originalPoint.X >= left - halfwidth && originalPoint.X <= left + charWidth / 2 && originalPoint.Y >= y && originalPoint.Y <= y + font.Height)
                        {
                            return text.Length;
                        }
                        break;
                    }
            }
            font.Dispose();
            return -1;
        }

        /// <summary>
        /// Finds the cursor's screen position by walking the layout until the index reaches
        /// CursorPosition, then probes the line above or below through the point overload. When
        /// there is no line in that direction, the cursor stays where it is.
        /// </summary>
        private int GetCaretPosition(bool isCaretUp)
        {
            if (this.CurrentTextBoxContainer == null)
            {
                return -1;
            }
            TextBoxInfo source = CurrentTextBoxContainer.TextBoxInfo;
            TextBoxInfo textBox = ZoomTextBox(ZoomRatio, source);
            StringFormat strFmt = new StringFormat();
            strFmt.Alignment = CurrentTextBoxContainer.TextBoxInfo.Alignment;
            Graphics graphics = CreateGraphics();
            graphics.TranslateTransform((float)textBox.TextBounds.OriginalPosition.X, (float)textBox.TextBounds.OriginalPosition.Y);
            graphics.RotateTransform((float)textBox.TextBounds.RotateAngle);
            graphics.ScaleTransform((float)(ZoomRatio / textBox.TextBounds.OperationRatio), (float)(ZoomRatio / textBox.TextBounds.OperationRatio));

            RectangleF textBounds = textBox.TextBounds.Rectangle;
            FontStyle style = (FontStyle)((textBox.IsBold ? FontStyle.Bold : 0) | (textBox.IsItalic ? FontStyle.Italic : 0) | (textBox.IsUnderLined ? FontStyle.Underline : 0));
            Font font = new Font(textBox.TextFontFamily, (float)textBox.FontSize, style);
            float left = 0f;
            float top = 0f;
            List<int> lineChangedIndex = CurrentTextBoxContainer.RowList;
            string text = textBox.TextContent;
            int index = 0;

            float halfwidth = 0f;
            font = new Font(font.Name, (float)(font.Size * ZoomRatio / textBox.TextBounds.OperationRatio), font.Style);

            switch (strFmt.Alignment)
            {
                case StringAlignment.Near:
                    {
                        left = textBounds.X;
                        top = textBounds.Y;
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            // Measures each character before the stop test, so the loop leaves
                            // left at the start of the cursor's character.
                            halfwidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            if (i == textBox.CursorPosition)
                            {
                                break;
                            }
                            left += halfwidth;
                            halfwidth = halfwidth / 2;
                            if (lineChangedIndex != null && lineChangedIndex.Count > index && i == lineChangedIndex[index])
                            {
                                left = textBounds.X;
                                top += font.Height;
                                index++;
                            }
                        }

                        break;
                    }
                case StringAlignment.Far:
                    {
                        left = -textBounds.X;
                        top = textBounds.Y + lineChangedIndex.Count * font.Height;
                        index = lineChangedIndex.Count - 1;
                        if (text.Length > 0)
                        {
                            TextBoxDrawer.GetCharOffset(text[0], graphics, font);
                        }
                        for (int i = text.Length - 1; i >= 0; i--)
                        {
                            char c = text[i];
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            halfwidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            // In Far alignment left moves before the stop test, because positions
                            // run leftward from the line end.
                            left -= halfwidth;
                            if (i == textBox.CursorPosition)
                            {
                                break;
                            }
                            halfwidth = halfwidth / 2;
                            if (lineChangedIndex != null && index >= 0 && i == lineChangedIndex[index])
                            {
                                left = -textBounds.X;
                                top -= font.Height;
                                index--;
                            }
                        }
                        break;
                    }
                case StringAlignment.Center:
                    {
                        string firstLineString = text;
                        if (lineChangedIndex.Count > 0)
                        {
                            firstLineString = text.Substring(0, lineChangedIndex[0] + 1);
                        }
                        SizeF size = graphics.MeasureString(firstLineString, font);
                        left = -size.Width / 2;
                        top = textBounds.Y;
                        strFmt.Alignment = StringAlignment.Near;
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            if (c == ' ')
                            {
                                c = '1';
                            }
                            halfwidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                            if (i == textBox.CursorPosition)
                            {
                                break;
                            }
                            left += halfwidth;
                            halfwidth = halfwidth / 2;
                            if (lineChangedIndex != null && lineChangedIndex.Count > index && i == lineChangedIndex[index])
                            {
                                top += font.Height;
                                index++;
                                if (lineChangedIndex.Count > index)
                                {
                                    firstLineString = text.Substring(lineChangedIndex[index - 1], lineChangedIndex[index] - lineChangedIndex[index - 1]);
                                }
                                else
                                {
                                    firstLineString = text.Substring(lineChangedIndex[index - 1], text.Length - lineChangedIndex[index - 1]);
                                }
                                size = graphics.MeasureString(firstLineString, font);
                                left = -size.Width / 2;
                            }
                        }
                        break;
                    }
            }

            int offset = 0;
            if (isCaretUp)
            {
                // The small tolerance absorbs float error: on the first line top equals
                // textBounds.Y, the difference is minus one line height, and the cursor stays.
                if ((top - textBounds.Y - font.Height) > -0.01)
                {
                    // Half a line above the caret's top is the vertical middle of the previous
                    // line.
                    top -= font.Height / 2;
                    offset = GetCaretPosition(Point.Empty, new Point((int)left, (int)top));
                    // A probe past the end of a line hits its end slot, just after a break.
                    // Example: RowList [4], cursor 7 on the second line, probe returns 5; since
                    // index 4 is a break and 6 is not, it becomes 4, so the caret stays at the end
                    // of the first line.
                    if (offset != textBox.CursorPosition && textBox.CursorPosition != 0 && !CurrentTextBoxContainer.RowList.Contains(textBox.CursorPosition - 1)
                        && CurrentTextBoxContainer.RowList.Contains(offset - 1))
                    {
                        offset--;
                    }
                }
                else
                {
                    offset = textBox.CursorPosition;
                }
            }
            else
            {
                if ((top + textBounds.Y + font.Height) < -0.01)
                {
                    // One and a half line heights below the caret's top is the vertical middle of
                    // the next line.
                    top += font.Height * 3 / 2;
                    offset = GetCaretPosition(Point.Empty, new Point((int)left, (int)top));
                    if (offset != textBox.CursorPosition && textBox.CursorPosition != 0 && !CurrentTextBoxContainer.RowList.Contains(textBox.CursorPosition - 1)
                        && CurrentTextBoxContainer.RowList.Contains(offset - 1))
                    {
                        offset--;
                    }
                }
                else
                {
                    offset = textBox.CursorPosition;
                }
            }

            font.Dispose();
            return offset;


        }
        /// <summary>
        /// Predicate for RemoveAll: the current box is never removed, so a newly created empty box
        /// survives until the selection moves away.
        /// </summary>
        bool IsEmpty(TextBoxContainer t)
        {
            return ReferenceEquals(t, this.CurrentTextBoxContainer) ? false : t.TextBoxInfo.TextContent.Length == 0;
        }
        /// <summary>
        /// Converts the location to picture coordinates, clamps it to the picture, and builds an
        /// unrotated box there with the default font settings, the panel area as its growth limit
        /// and a zero size. It then takes edit focus, starts the caret timer and becomes current.
        /// Callers must add it to the list themselves.
        /// </summary>
        private void CreateTextBox(Point location)
        {
            Point point;
            TextBoxContainer tbc;
            PointF origianlPoint;
            point = GetActualPoint(location);
            // Clamping keeps the origin on the picture: (-5, 700) on a 640 by 480 picture becomes
            // (0, 480).
            point.X = Math.Max(0, point.X);
            Size size = PictureSize;
            point.X = Math.Min(size.Width, point.X);
            point.Y = Math.Max(0, point.Y);
            point.Y = Math.Min(PictureSize.Height, point.Y);
            tbc = new TextBoxContainer();
            origianlPoint = new PointF();
            origianlPoint.X = (float)point.X;
            origianlPoint.Y = (float)point.Y;
            tbc.TextBoxInfo.FontSize = DefaultTextBoxFont.Size;
            tbc.TextBoxInfo.IsBold = (DefaultTextBoxFont.Style & FontStyle.Bold) == FontStyle.Bold;
            tbc.TextBoxInfo.IsItalic = (DefaultTextBoxFont.Style & FontStyle.Italic) == FontStyle.Italic;
            tbc.TextBoxInfo.IsUnderLined = (DefaultTextBoxFont.Style & FontStyle.Underline) == FontStyle.Underline;
            tbc.TextBoxInfo.TextFontFamily = this.DefaultTextBoxFont.FontFamily;
            // The current font is the default object itself, which is why SetOperation skips
            // disposing it.
            m_CurrentTextFont = this.DefaultTextBoxFont;
            tbc.TextBoxInfo.TextBounds.Location = point;
            tbc.TextBoxInfo.TextBounds.ActualMaxBounds = ActualPanelRectangle;
            tbc.TextBoxInfo.TextBounds.RotateAngle = 0;
            tbc.TextBoxInfo.TextBounds.AspectRatio = 1;
            tbc.TextBoxInfo.TextBounds.IsAspectRatioFixed = false;
            tbc.TextBoxInfo.TextBounds.OperationRatio = ZoomRatio;
            // The second assignment decides the value; the box starts at the initial zoom ratio,
            // not the current one.
            tbc.TextBoxInfo.TextBounds.OperationRatio = this.InitialZoomRatio;

            if (CurrentTextBoxContainer != null)
            {
                CurrentTextBoxContainer.Focus = false;
            }
            tbc.Focus = true;
            m_Timer.Start();
            CurrentTextBoxContainer = tbc;
            // AdjustVertex runs after the setter has pointed CropBounds at the new box, and
            // PreviousBounds then records its starting geometry.
            this.AdjustVertex();
            this.PreviousBounds = CurrentTextBoxContainer.TextBoxInfo.TextBounds;

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Same as the three-argument form with updateRows false, so RowList changes only when the
        /// text fits.
        /// </summary>
        public bool CheckBounds(bool resize, string s)
        {
            return CheckBounds(resize, s, false);
        }

        /// <summary>
        /// Measures s in the current box's font, breaking rows at newlines and wherever the line
        /// would pass the box width minus the margin. Needed height is rows plus one, times the
        /// line height. A taller need fails, unless resize is true and growing the box downward
        /// succeeds. A box narrower than the widest character plus margin also fails. The minimum
        /// size is stored, and RowList is replaced on success or when updateRows is set.
        /// </summary>
        public bool CheckBounds(bool resize, string s, bool updateRows)
        {
            bool result = false;

            Graphics graphics = this.CreateGraphics();
            List<int> rows = new List<int>();
            try
            {
                if (CurrentTextBoxContainer != null && CurrentTextBoxContainer.TextBoxInfo.TextFontFamily != null)
                {
                    StringFormat strFmt = new StringFormat();
                    strFmt.Alignment = CurrentTextBoxContainer.TextBoxInfo.Alignment;
                    // The tests below use t, the box's TextBounds passed through ZoomBounds with
                    // the box's OperationRatio.
                    Bounds t = ZoomBounds((float)CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio, CurrentTextBoxContainer.TextBoxInfo.TextBounds);
                    SizeF size = new SizeF();
                    SizeF charSize = new SizeF();
                    RectangleF textBounds = t.Rectangle;
                    float left = 0;
                    FontStyle style = (FontStyle)((CurrentTextBoxContainer.TextBoxInfo.IsBold ? FontStyle.Bold : 0) | (CurrentTextBoxContainer.TextBoxInfo.IsItalic ? FontStyle.Italic : 0) |
                        (CurrentTextBoxContainer.TextBoxInfo.IsUnderLined ? FontStyle.Underline : 0));
                    Font font = new Font(CurrentTextBoxContainer.TextBoxInfo.TextFontFamily, (float)CurrentTextBoxContainer.TextBoxInfo.FontSize, style);
                    for (int i = 0; i < s.Length; i++)
                    {
                        char c = s[i];
                        if (c == ' ')
                        {
                            c = '1';
                        }
                        else if (c == '\n')
                        {
                            // The break is recorded at the newline's own index, which the caret
                            // code treats as the line's last character; the next line starts from
                            // zero width.
                            rows.Add(i);
                            left = 0f;
                            continue;
                        }
                        float charWidth = TextBoxDrawer.GetCharOffset(c, graphics, font);
                        left += charWidth;
                        if (charSize.Width < charWidth + m_EdgeMargin)
                        {
                            charSize.Width = charWidth + m_EdgeMargin;
                        }
                        charSize.Height = font.Height;
                        // Example: width 100, margin 4, characters 10 wide. At i = 9, left reaches
                        // 100 and 100 - 100 - 4 is negative, so the break goes at 8 and character
                        // 9 starts the next row with left = 10.
                        if (t.Width - left - m_EdgeMargin < 0)
                        {
                            rows.Add(i - 1);
                            left = charWidth;
                        }
                    }
                    if (s.Length <= 0)
                    {
                        // Empty text still needs room for one character, so the minimum width
                        // comes from the 'Z' glyph plus the margin.
                        float maxCharWidth = TextBoxDrawer.GetCharOffset('Z', graphics, font);
                        charSize.Width = maxCharWidth + m_EdgeMargin;
                        charSize.Height = font.Height;
                    }
                    // Example: two breaks at line height 18 need 3 * 18 = 54.
                    size.Height = (rows.Count + 1) * font.Height;
                    if (size.Height - t.Size.Height > 0)
                    {
                        if (resize)
                        {
                            // The deficit is divided by the saved ratio, with OperationRatio set
                            // to 1 for the call: needing 54 in a box 36 high at ratio 2 grows it
                            // by 9.
                            CurrentTextBoxContainer.TextBoxInfo.TextBounds.MaxBounds = CurrentTextBoxContainer.TextBoxInfo.TextBounds.ActualMaxBounds;
                            double ratio = CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio;
                            CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio = 1;
                            result = m_BoundsOperations.Resize(CurrentTextBoxContainer.TextBoxInfo.TextBounds, 0,
                                (size.Height - t.Size.Height) / ratio, (int)BoundsOperations.ResizeDirection.VerticalDown, false);
                            if (result)
                            {
                                AdjustVertex();
                            }
                            // The saved ratio goes back in either case, and CropBounds is
                            // reassigned so the crop frame follows the box.
                            CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio = ratio;
                            this.CropBounds = CurrentTextBoxContainer.TextBoxInfo.TextBounds;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                    if (result)
                    {
                        // Even when the height fits, a box too narrow for one character fails.
                        if (t.Size.Width < charSize.Width)
                        {
                            result = false;
                        }
                    }
                    // The minimum size is divided by the OperationRatio before storing: 24 by 18
                    // at ratio 2 stores 12 by 9.
                    charSize.Width /= (float)CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio;
                    charSize.Height /= (float)CurrentTextBoxContainer.TextBoxInfo.TextBounds.OperationRatio;
                    CurrentTextBoxContainer.TextBoxInfo.TextBounds.ActualMinSize = charSize;
                    // Gives the crop frame the same minimum, so base-class resizing cannot shrink
                    // the box below one character.
                    if (CropBounds != null && this.CropBounds.ActualMinSize != charSize)
                    {
                        CropBounds.ActualMinSize = charSize;
                    }
                    font.Dispose();
                }
            }
            catch (Exception)
            {
            }
            graphics.Dispose();
            // Adopting rows only on success keeps the layout of the text on screen when a
            // keystroke is rejected.
            if (result || updateRows)
            {
                CurrentTextBoxContainer.RowList.Clear();
                CurrentTextBoxContainer.RowList = rows;
            }
            return result;
        }

        /// <summary>
        /// Returns a copy with width, height and location scaled by ratio, and the location shifted
        /// by ImageLeftTop into panel coordinates: location (10, 20), ratio 2 and ImageLeftTop (5,
        /// 5) give (25, 45). Font size and OperationRatio are not scaled.
        /// </summary>
        public TextBoxInfo ZoomTextBox(float ratio, TextBoxInfo textBox)
        {
            TextBoxInfo result = textBox.Clone();
            result.TextBounds.Width = (float)(result.TextBounds.Width * ratio);
            result.TextBounds.Height = (float)(result.TextBounds.Height * ratio);
            double x, y;
            x = result.TextBounds.Location.X * ratio + ImageLeftTop.X;
            y = result.TextBounds.Location.Y * ratio + ImageLeftTop.Y;
            result.TextBounds.Location = new PointF((float)x, (float)y);
            return result;
        }

        /// <summary>
        /// Replaces all boxes with the TextBoxInfo elements of the list, skipping other element
        /// types. Each loaded box is made current for a moment so CheckBounds, without resizing,
        /// can build its rows and minimum size; the panel ends with nothing selected. The returned
        /// value is false on every path.
        /// </summary>
        public bool SetTextBoxList(IList<MediaElement> textBoxList)
        {
            bool ret = false;
            TextBoxContainerList.Clear();
            // Clearing through the setter stops the caret timer and resets the crop frame before
            // the list is rebuilt.
            CurrentTextBoxContainer = null;
            if (textBoxList != null)
            {
                foreach (MediaElement me in textBoxList)
                {
                    TextBoxInfo info = me as TextBoxInfo;
                    if (info != null)
                    {
                        TextBoxContainer container = new TextBoxContainer();
                        container.TextBoxInfo = info;
                        // Loaded boxes may grow anywhere inside the panel's current area.
                        container.TextBoxInfo.TextBounds.MaxBounds = ActualPanelRectangle;
                        container.TextBoxInfo.TextBounds.ActualMaxBounds = ActualPanelRectangle;
                        // CheckBounds works only on the current box; each assignment also raises
                        // ContainerFocusing and moves CropBounds.
                        CurrentTextBoxContainer = container;
                        TextBoxContainerList.Add(container);
                        CheckBounds(false, info.TextContent, true);
                    }
                }
                CurrentTextBoxContainer = null;
            }
            this.Invalidate();
            return ret;
        }

        /// <summary>
        /// The delegate is read into a local before the null test, so an unsubscribe between test
        /// and call cannot leave it null.
        /// </summary>
        private void FireContainerFocusingEvent()
        {
            EventHandler eh = m_ContainerFocusing;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        private void FireCurrentTextBoxUpdatedEvent()
        {
            EventHandler eh = m_CurrentTextBoxTextChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Mono disables every open form while a modal dialog (Font, Color) runs, which reached
        /// this panel as EnabledChanged and ended editing behind the dialog; as on Windows, only
        /// the panel's own Enabled (EnableText) ends it.
        /// </summary>
        protected override void OnParentEnabledChanged(EventArgs e)
        {
            // Only repaints: the current box, its caret and the box list stay as they are.
            Invalidate();
        }

        /// <summary>
        /// Any change to the panel's own Enabled, in either direction, ends editing and drops boxes
        /// left empty.
        /// </summary>
        private void TextPanel_EnabledChanged(object sender, EventArgs e)
        {
            CurrentTextBoxContainer = null;
            TextBoxContainerList.RemoveAll(IsEmpty);
        }
    }
}
