namespace CommonControls.TextBox
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Media;
	using System.Windows.Forms;

	/// <summary>
	/// An owner draw text box control.
	/// </summary>
	public class CustomTextBox : Control, IPresentationSeparated
	{
		#region Constants

		/// <summary>
		/// OnSizeChanged uses this to size the inner text box, and BorderWidth exposes it.
		/// </summary>
		private const int m_BorderWidth = 3;

		private static readonly Color m_TextEnableColor = Color.FromArgb(48, 48, 48);
		private static readonly Color m_TextDisableColor = Color.FromArgb(112, 112, 112);

		#endregion Constants

		#region Fields

		/// <summary>
		/// The inner box does the editing. This control paints the frame and re-raises the inner
		/// box's events with itself as sender.
		/// </summary>
		private TransparentTextBox m_TextBox = new TransparentTextBox();
		/// <summary>
		/// This is only an initial value. PositionSubControls recomputes it from the current
		/// heights.
		/// </summary>
		private int m_TextYPosition = 5;
		private int m_TextXPosition = 5;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CustomTextBox class.
		/// </summary>
		public CustomTextBox()
		{
			// Styles are set first because InitializeControls sets a transparent BackColor, which
			// needs SupportsTransparentBackColor. Handlers are attached last, so the setup steps
			// do not run the forwarding or truncation handlers.
			SetControlStyles();
			InitializeControls();
			InitializeProperties();
			SubscribeEvents();
		}

		/// <summary>
		/// Initializes the controls.
		/// </summary>
		private void InitializeControls()
		{
			BackColor = Color.Transparent;

			//Setup the text box.
			m_TextBox.AutoSize = true;
			m_TextBox.BorderStyle = BorderStyle.None;
			m_TextBox.TextAlign = HorizontalAlignment.Left;

			// Anchoring on all sides keeps the box stretched with the control. OnResize and
			// OnSizeChanged also set its size explicitly.
			m_TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			Controls.Add(m_TextBox);
			m_TextBox.Enabled = true;
			// Keeps the text box above other child controls so it receives mouse and keyboard
			// input.
			m_TextBox.BringToFront();

			// Centres the box vertically against the control's default height. OnResize repeats
			// this for every new size.
			PositionSubControls();
		}

		/// <summary>
		/// Sets the control styles.
		/// </summary>
		private void SetControlStyles()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// AllPaintingInWmPaint, DoubleBuffer and UserPaint together route all painting through
			// OnPaint into an off-screen buffer to avoid flicker. ResizeRedraw repaints the whole
			// control on every resize.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Initializes the properties.
		/// </summary>
		private void InitializeProperties()
		{
			// Pixel units keep the font at 12 pixels regardless of display DPI.
			Font = new Font("Arial", 12, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Subscribes the events.
		/// </summary>
		private void SubscribeEvents()
		{
			m_TextBox.Leave += m_TextBox_Leave;
			m_TextBox.MouseDoubleClick += m_TextBox_MouseDoubleClick;
			m_TextBox.MouseEnter += m_TextBox_MouseEnter;
			m_TextBox.Enter += m_TextBox_Enter;
			m_TextBox.VisibleChanged += m_TextBox_VisibleChanged;
			m_TextBox.MouseUp += m_TextBox_MouseUp;
			m_TextBox.KeyDown += m_TextBox_KeyDown;
			m_TextBox.MouseMove += m_TextBox_MouseMove;
			m_TextBox.MouseLeave += m_TextBox_MouseLeave;
			m_TextBox.KeyPress += m_TextBox_KeyPress;
			m_TextBox.KeyUp += m_TextBox_KeyUp;
			m_TextBox.TextChanged += m_TextBox_TextChanged;
			m_TextBox.MouseHover += m_TextBox_MouseHover;
			m_TextBox.MouseDown += m_Label_MouseDown;
			// This delegate and the one created in UnSubscribeEvents compare equal because they
			// share target and method, so removal works.
			m_TextBox.Pasted += new System.EventHandler<TransparentTextBox.PasteEventArgs>(m_TextBox_Pasted);
		}

		/// <summary>
		/// Unsubscribes the events.
		/// </summary>
		private void UnSubscribeEvents()
		{
			m_TextBox.Leave -= m_TextBox_Leave;
			m_TextBox.MouseDoubleClick -= m_TextBox_MouseDoubleClick;
			m_TextBox.MouseEnter -= m_TextBox_MouseEnter;
			m_TextBox.Enter -= m_TextBox_Enter;
			m_TextBox.VisibleChanged -= m_TextBox_VisibleChanged;
			m_TextBox.MouseUp -= m_TextBox_MouseUp;
			m_TextBox.KeyDown -= m_TextBox_KeyDown;
			m_TextBox.MouseMove -= m_TextBox_MouseMove;
			m_TextBox.MouseLeave -= m_TextBox_MouseLeave;
			m_TextBox.KeyPress -= m_TextBox_KeyPress;
			m_TextBox.KeyUp -= m_TextBox_KeyUp;
			m_TextBox.TextChanged -= m_TextBox_TextChanged;
			m_TextBox.MouseHover -= m_TextBox_MouseHover;
			m_TextBox.MouseDown -= m_Label_MouseDown;
			m_TextBox.Pasted -= new System.EventHandler<TransparentTextBox.PasteEventArgs>(m_TextBox_Pasted);
		}

		/// <summary>
		/// Releases all resources used by the System.ComponentModel.Component.
		/// </summary>
		/// <param name="disposing">Whether managed resources are being disposed</param>
		protected override void Dispose(bool disposing)
		{
			// Handlers on the inner box are detached before base disposal tears down the child
			// controls.
			UnSubscribeEvents();
			base.Dispose(disposing);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the width of the border.
		/// </summary>
		[Browsable(false)]
		public int BorderWidth
		{
			get { return m_BorderWidth; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text in the CustomTextBoxcontrol should appear as the default password character.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Gets or sets a value indicating whether the text in the CustomTextBoxcontrol should appear as the default password character.")]
		public bool UseSystemPasswordChar
		{
			get
			{
				return m_TextBox.UseSystemPasswordChar;
			}
			set
			{
				m_TextBox.UseSystemPasswordChar = value;
			}
		}

		/// <summary>
		/// Gets or sets the character used to mask characters of a password in a single-line TextBox control.  The UseSystemPasswordChar property has precedence over the PasswordChar property. Whenever the UseSystemPasswordChar is set to true, the default system password character is used and any character set by PasswordChar is ignored.
		/// </summary>
		[Description("Gets or sets the character used to mask characters of a password in a single-line TextBox control.  The UseSystemPasswordChar property has precedence over the PasswordChar property. Whenever the UseSystemPasswordChar is set to true, the default system password character is used and any character set by PasswordChar is ignored.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public char PasswordChar
		{
			get
			{
				return m_TextBox.PasswordChar;
			}
			set
			{
				m_TextBox.PasswordChar = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the textbox is read-only.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets whether the textbox is read-only.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool ReadOnly
		{
			get
			{
				return m_TextBox.ReadOnly;
			}
			set
			{
				m_TextBox.ReadOnly = value;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return m_TextBox.Text;
			}
			set
			{
				m_TextBox.Text = value;
			}
		}

		/// <summary>
		/// Get or sets a collection of characters that are restricted.  When typing, these characters will not be entered into the textbox.
		/// </summary>
		[Description("Get or sets a collection of characters that are restricted.  When typing, these characters will not be entered into the textbox.")]
		[Browsable(true)]
		[Category("Behavior")]
		public List<char> RestrictedCharacters
		{
			get
			{
				return m_RestrictedCharacters;
			}
			set
			{
				// Null is stored as given. KeyPress then throws in RestrictedCharacters mode, and
				// a non-empty paste in that mode is rejected.
				m_RestrictedCharacters = value;
			}
		}
		private List<char> m_RestrictedCharacters = new List<char>();

		/// <summary>
		/// Get or sets a collection of characters that are allowed, all other characters will not be entered into the textbox.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Get or sets a collection of characters that are allowed, all other characters will not be entered into the textbox.")]
		public List<char> AllowedCharacters
		{
			get
			{

				return m_AllowedCharacters;
			}
			set
			{
				// Null behaves as for RestrictedCharacters, but in AllowableCharacters mode.
				m_AllowedCharacters = value;
			}
		}
		private List<char> m_AllowedCharacters = new List<char>();

		/// <summary>
		/// Get or sets a value which specifies whether to allow only the AllowedCharacters, restrict the RestrictedCharacters, or use any characters.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Get or sets a value which specifies whether to allow only the AllowedCharacters, restrict the RestrictedCharacters, or use any characters.")]
		public CharacterSet CharactersToUse
		{
			get
			{
				return m_CharacterSet;
			}
			set
			{
				m_CharacterSet = value;
			}
		}
		private CharacterSet m_CharacterSet;

		/// <summary>
		/// Get or sets a value which specifies how many characters are allowed to be entered into the TextBox.  If a key is typed and the TextBox already has the maximum characters the MaxLengthExceeded event will get fired.
		/// </summary>
		[Category("Behavior")]
		[Description("Get or sets a value which specifies how many characters are allowed to be entered into the TextBox.  If a key is typed and the TextBox already has the maximum characters the MaxLengthExceeded event will get fired.")]
		[Browsable(true)]
		public int MaxLength
		{
			get
			{
				return m_MaxLength;
			}
			set
			{
				m_MaxLength = value;
			}
		}
		/// <summary>
		/// This matches the standard TextBox default. The inner box's own MaxLength is not set
		/// here; KeyPress and TextChanged keep the limit.
		/// </summary>
		private int m_MaxLength = 32767;

		/// <summary>
		/// Get or sets a value which specifies whether to beep if the maximum length is exceeded.
		/// </summary>
		[Browsable(true)]
		[Description("Get or sets a value which specifies whether to beep if the maximum length is exceeded.")]
		[Category("Behavior")]
		public bool BeepIfMaximumLengthExceeded
		{
			get
			{
				return m_BeepIfMaximumLengthExceeded;
			}
			set
			{
				m_BeepIfMaximumLengthExceeded = value;
			}
		}
		private bool m_BeepIfMaximumLengthExceeded = true;

		/// <summary>
		/// Get the selected text.
		/// </summary>
		[Browsable(false)]
		[Description("Get the selected text.")]
		[Category("Behavior")]
		public string SelectedText
		{
			get
			{
				return m_TextBox.SelectedText;
			}
		}


		#endregion Properties

		#region Events

		/// <summary>
		/// Event gets fired when the text changes.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the text changes.")]
		public event EventHandler TextChanged;

		/// <summary>
		/// Event gets fired when the mouse is pressed down.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse is pressed down.")]
		public event MouseEventHandler MouseDown;

		/// <summary>
		/// Event gets fired when the mouse is double clicked.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse is double clicked.")]
		public event MouseEventHandler MouseDoubleClick;

		/// <summary>
		/// Event gets fired when the mouse moves.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse moves.")]
		public event MouseEventHandler MouseMove;

		/// <summary>
		/// Event gets fired when the mouse button is released.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse button is released.")]
		public event MouseEventHandler MouseUp;

		/// <summary>
		/// Event gets fired when the mouse enters the control.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse enters the control.")]
		public event EventHandler MouseEnter;

		/// <summary>
		/// Event gets fired when the mouse hovers over the control.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse hovers over the control.")]
		public event EventHandler MouseHover;

		/// <summary>
		/// Event gets fired when the mouse leaves the control.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the mouse leaves the control.")]
		public event EventHandler MouseLeave;

		/// <summary>
		/// Event gets fired when the visible flag is changed.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the visible flag is changed.")]
		public event EventHandler VisibleChanged;

		/// <summary>
		/// Event gets fired when the control is left.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the control is left.")]
		public event EventHandler Leave;

		/// <summary>
		/// Event gets fired when the control is entered.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the control is entered.")]
		public event EventHandler Enter;

		/// <summary>
		/// Event gets fired when a key is pressed down.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when a key is pressed down.")]
		public event KeyEventHandler KeyDown;

		/// <summary>
		/// Event gets fired when a key is released.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when a key is released.")]
		public event KeyEventHandler KeyUp;

		/// <summary>
		/// Event gets fired when a key is pressed.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when a key is pressed.")]
		public event KeyPressEventHandler KeyPress;

		/// <summary>
		/// Event gets fired when a key is pressed, and the maximun number of characters is exceeded.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when a key is pressed, and the maximun number of characters is exceeded.")]
		public event MaxLengthExceededHandler MaxLengthExceeded;

		/// <summary>
		/// Event gets fired when the text pasted is restricted.
		/// </summary>
		[Browsable(true)]
		[Description("Event gets fired when the text pasted is restricted.")]
		public event EventHandler RestrictInput;
		
		#endregion Events

		#region Methods

		/// <summary>
		/// On the paint event.
		/// </summary>
		/// <param name="e">Paint event args</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			var args = new PresentationArgs(e.Graphics, e.ClipRectangle);

			args.ClipRectangle = e.ClipRectangle;

			// PresentationManager draws the frame and background. base.OnPaint runs afterwards, so
			// Paint subscribers draw on top.
			PresentationManager.Instance.Draw(this, args);

			base.OnPaint(e);
		}

		/// <summary>
		/// On the visible changed event.
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Refresh repaints synchronously before VisibleChanged subscribers run.
			Refresh();
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// On the enabled changed event.
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			Invalidate();
			// The inner box's text colour follows Enabled. Invalidate repaints the frame for the
			// new state.
			m_TextBox.ForeColor = Enabled ? m_TextEnableColor : m_TextDisableColor;
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// On the resize event.
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnResize(EventArgs e)
		{
			// Outside design mode, the ResizeRedraw style already repaints on resize.
			if (DesignMode)
			{
				Invalidate();
			}
			// Leaves m_TextXPosition on each side and 2 pixels of height. A 200x30 control gives a
			// 190x28 box.
			m_TextBox.Size = new Size(Width - 2 * m_TextXPosition, Height - 2);
			PositionSubControls();

			base.OnResize(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Control.OnSizeChanged calls OnResize, which sets the width to Width - 10. The line
			// below then overrides it: with Width 200 the final width is 200 - 6 - 5 = 189.
			base.OnSizeChanged(e);

			m_TextBox.Width = Width - 2 * BorderWidth - 5;
		}

		/// <summary>
		/// On the got focus event.
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// Focus given to this control is passed on so typing reaches the inner box.
			m_TextBox.Focus();
		}

		/// <summary>
		/// Clears the text.
		/// </summary>
		public void Clear()
		{
			m_TextBox.Clear();
		}

		/// <summary>
		/// Selects all the text.
		/// </summary>
		public void SelectAll()
		{
			m_TextBox.SelectAll();
		}

		/// <summary>
		/// Positions the subcontrols inside this control.
		/// </summary>
		private void PositionSubControls()
		{
			// Integer division centres the box and rounds down: Height 30 with a box height of 21
			// gives y = 4. A box taller than the control gives a negative y.
			m_TextYPosition = (Height - m_TextBox.Height) / 2;
			m_TextBox.Location = new Point(m_TextXPosition, m_TextYPosition);
		}

		/// <summary>
		/// Text on the pasted event, validate the text been pasted.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Paste event args</param>
		void m_TextBox_Pasted(object sender, TransparentTextBox.PasteEventArgs e)
		{
			// The clipboard is read afresh rather than taken from e.ClipboardText. One disallowed
			// character rejects the whole paste. MaxLength is not checked here; TextChanged
			// applies it.
			var OriginalText = e.OriginalText;
			var ClipboardText = e.ClipboardText;
			var ResultText = e.ResultText;
			var returnValue = false;

			try
			{
				ClipboardText = System.Windows.Forms.Clipboard.GetText(TextDataFormat.Text);

				// Clipboard.GetText returns an empty string when there is no text, so nothing is
				// rejected. An exception is caught below and rejects the paste.
				if (ClipboardText.Length > 0)
				{
					char ch;
					foreach (char CurrentCharacter in ClipboardText)
					{
						ch = CurrentCharacter;

						switch (m_CharacterSet)
						{
							case CharacterSet.AllCharacters:

								continue;

							case CharacterSet.AllowableCharacters:

								if (m_AllowedCharacters.Contains(ch))
								{
									continue;
								}

								returnValue = true;
								continue;

							case CharacterSet.RestrictedCharacters:

								// The loop does not stop at the first hit, so RestrictedCharacters
								// mode beeps once per restricted character. AllowableCharacters
								// mode rejects silently.
								if (m_RestrictedCharacters.Contains(ch))
								{
									returnValue = true; System.Media.SystemSounds.Beep.Play();
								}
								continue;

							default:
								continue;
						}
					}
				}
			}
			catch
			{
				returnValue = true;
			}

			if (returnValue)
			{
				// Rejection restores the text from before the paste, selects it all, then raises
				// RestrictInput.
				m_TextBox.Text = OriginalText;
				m_TextBox.SelectAll();
				if (RestrictInput != null)
					RestrictInput(this, new EventArgs());
			}
		}

		/// <summary>
		/// On the text changed event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_TextChanged(object sender, EventArgs e)
		{
			// With MaxLength 5, an 8-character text keeps its first 5. Setting Text re-enters this
			// handler, so after a truncation subscribers receive TextChanged twice. A negative
			// MaxLength makes Substring throw.
			if (m_TextBox.Text.Length > m_MaxLength)
			{
				m_TextBox.Text = m_TextBox.Text.Substring(0, m_MaxLength);
			}
			if (TextChanged != null)
				TextChanged(this, new EventArgs());
		}

		/// <summary>
		/// On the mouse double click event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Mouse event args</param>
		void m_TextBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Like the forwarders below, this passes the event on with this control as sender and
			// the inner box's args unchanged.
			if (MouseDoubleClick != null)
				MouseDoubleClick(this, e);
		}

		/// <summary>
		/// On the mouse enter event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_MouseEnter(object sender, EventArgs e)
		{
			if (MouseEnter != null)
				MouseEnter(this, e);
		}

		/// <summary>
		/// On the mouse hover event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_MouseHover(object sender, EventArgs e)
		{
			if (MouseHover != null)
				MouseHover(this, e);
		}

		/// <summary>
		/// On the mouse leave event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_MouseLeave(object sender, EventArgs e)
		{
			if (MouseLeave != null)
				MouseLeave(this, e);
		}

		/// <summary>
		/// On the mouse move event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Mouse event args</param>
		void m_TextBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}

		/// <summary>
		/// On the mouse up event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Mouse event args</param>
		void m_TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

		/// <summary>
		/// On the visible changed event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_VisibleChanged(object sender, EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged(this, e);
		}

		/// <summary>
		/// On the leave event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_Leave(object sender, EventArgs e)
		{
			if (Leave != null)
				Leave(this, e);
		}

		/// <summary>
		/// On the enter event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event args</param>
		void m_TextBox_Enter(object sender, EventArgs e)
		{
			if (Enter != null) Enter(this, e);
		}

		/// <summary>
		/// On the key down event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Key event args</param>
		void m_TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);
		}

		/// <summary>
		/// On the key press event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Key press event args</param>
		void m_TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			//Skip the length check for backspace and other control characters, such as copy and select-all.
			if (!char.IsControl(e.KeyChar))
			{
				//Verify that we have not exceeded the maxlength for this control.
				if ((m_TextBox.Text.Length - m_TextBox.SelectionLength) >= m_MaxLength)
				{
					// The selection is replaced by the typed key, so with MaxLength 10, 10
					// characters and 3 selected, 7 remain and the key is accepted. When the limit
					// is hit, Handled drops the character and KeyPress is not forwarded.
					e.Handled = true;
					if (m_BeepIfMaximumLengthExceeded)
					{
						SystemSounds.Beep.Play();
					}
					if (null != MaxLengthExceeded)
					{
						MaxLengthExceeded(e.KeyChar);
					}
					return;
				}
			}

			switch (m_CharacterSet)
			{
				case CharacterSet.AllowableCharacters:
					// Control characters always pass in this mode, so backspace and shortcuts work
					// even when not listed.
					if (!m_AllowedCharacters.Contains(e.KeyChar) && !char.IsControl(e.KeyChar))
					{
						if (RestrictInput != null)
							RestrictInput(this, new EventArgs());

						e.Handled = true;
					}
					else if (null != KeyPress)
					{
						// KeyPress is forwarded only for accepted characters and with the same
						// args, so a subscriber setting Handled still blocks the character.
						KeyPress(this, e);
					}
					break;
				case CharacterSet.RestrictedCharacters:
					// Control characters are not exempt in this mode; a listed control character
					// is blocked too.
					if (m_RestrictedCharacters.Contains(e.KeyChar))
					{
						if (RestrictInput != null)
							RestrictInput(this, new EventArgs());

						e.Handled = true;
						// This beep ignores BeepIfMaximumLengthExceeded.
						SystemSounds.Beep.Play();
					}
					else if (null != KeyPress)
					{
						KeyPress(this, e);
					}
					break;
				case CharacterSet.AllCharacters:
				// Unknown CharacterSet values behave like AllCharacters.
				default:
					if (null != KeyPress)
					{
						KeyPress(this, e);
					}
					break;
			}
		}

		/// <summary>
		/// On the key up event.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Key event args</param>
		void m_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (KeyUp != null)
				KeyUp(this, e);
		}

		/// <summary>
		/// On the mouse down event.
		/// </summary>
		void m_Label_MouseDown(object sender, MouseEventArgs e)
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

		#endregion Methods

		#region Delegates

		/// <summary>
		/// A delegate for event handlers for the MaxLengthExceeded event.
		/// </summary>
		public delegate void MaxLengthExceededHandler(char AttemptedCharacter);

		#endregion Delegates
	}
}
