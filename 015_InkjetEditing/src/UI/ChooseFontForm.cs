namespace Inkjet.Editing.UI
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    using CommonControls;
    using CommonControls.Button;
    using CommonControls.CheckBox;
    using CommonControls.ListBox;
    using CommonControls.Properties;
    using CommonControls.RadioButton;
    using CommonControls.TextBox;

    using Inkjet.Diagnostics.Logging;

    public partial class ChooseFontForm : CommonControls.Forms.BlackFadeForm
    {
        #region Fields

        private Font m_SelectedFont;

        private StringAlignment m_SelectedAlignment;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseFontForm"/> class.
        /// </summary>
        public ChooseFontForm()
        {
            this.InitializeComponent();
            this.InitializeFontList();
            this.InitializeFontSizeList();
            this.Icon = Resources.AiO;

            // Starting from the form's own font selects its family, and its size too if that is a
            // whole listed size, along with its style flags. The lists have to be filled first so
            // there is something to select.
            this.SelectedFont = this.Font;
        } 
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the selected font.
        /// </summary>
        /// <value>The selected font.</value>
        public Font SelectedFont
        {
            get
            {
                return this.m_SelectedFont;
            }

            set
            {
                // This compares references. A new Font with the same values is still applied and
                // still refreshes the UI, but passing back the instance the getter returned does
                // nothing. The form keeps a copy, as it disposes the font it replaces.
                if (this.m_SelectedFont == value)
                {
                    return;
                }

                this.m_SelectedFont = (Font)value.Clone();
                this.UpdateUiSelection();
            }
        }

        /// <summary>
        /// Gets or sets the selected alignment.
        /// </summary>
        /// <value>The selected alignment.</value>
        public StringAlignment SelectedAlignment
        {
            get
            {
                return this.m_SelectedAlignment;
            }

            set
            {
                if (this.m_SelectedAlignment == value)
                {
                    return;
                }

                this.m_SelectedAlignment = value;

                // All three buttons are set from the one value, so setting the property from code
                // keeps exactly one button checked.
                this.m_LeftAlignRadioButton.Checked = this.m_SelectedAlignment == StringAlignment.Near;
                this.m_RightAlignRadioButton.Checked = this.m_SelectedAlignment == StringAlignment.Far;
                this.m_CenterAlignRadioButton.Checked = this.m_SelectedAlignment == StringAlignment.Center;
            }
        } 
        #endregion

        #region Methods

        #region Private Methods
        /// <summary>
        /// Initializes the font list.
        /// </summary>
        private void InitializeFontList()
        {
            this.m_FontListBox.Items.Clear();
            Font listBoxFont = this.m_FontListBox.Font;
            var fontsCollection = new InstalledFontCollection();
            Graphics g = this.CreateGraphics();
            IntPtr hdc = g.GetHdc();
            // A memory DC compatible with the form's DC is created once and reused for every
            // family. The form's HDC is released straight away because only the compatible DC is
            // needed inside the loop.
            IntPtr fontDcHandle = Win32.CreateCompatibleDC(hdc);
            g.ReleaseHdc(hdc);

            foreach (FontFamily fontFamily in fontsCollection.Families)
            {
                try
                {
                    // GetName(0) asks for the name in the neutral language, so the list shows the
                    // same names on every UI culture.
                    string fontName = fontFamily.GetName(0);
                    var lvi = new ListViewItem(fontName);
                    // The item's font comes from the first style the family supports. If a family
                    // supports none of the checked styles, this yields null and the next line's
                    // ToHfont throws, so the catch skips that family and only logs it.
                    lvi.Font = this.GetFontByAvailableStyle(fontFamily, listBoxFont.Size, listBoxFont.Unit);
                    lvi.Tag = fontFamily;

                    // The HFONT from ToHfont is selected into the memory DC so GetFontLanguageInfo
                    // reports on this font; the previously selected object is then put back so the
                    // HFONT can be deleted, and the DC is deleted only after the loop.
                    IntPtr fontHandle = lvi.Font.ToHfont();
                    IntPtr previousObject = Win32.SelectObject(fontDcHandle, fontHandle);
                    int info = Win32.GetFontLanguageInfo(fontDcHandle);
                    Win32.SelectObject(fontDcHandle, previousObject);
                    CommonControls.ListView.Win32.DeleteObject(fontHandle);
                    if (info != 0)
                    {
                        // A font whose language info is exactly FliGlyphs, with no other flag set,
                        // gets its name drawn in the form's own family instead, so the entry stays
                        // readable. Any other non-zero combination keeps the font's own face.
                        if ((int)GcpFlags.FliGlyphs == info)
                        {
                            lvi.Font.Dispose();
                            lvi.Font = new Font(this.Font.FontFamily, listBoxFont.Size, listBoxFont.Unit);
                            lvi.Tag = fontFamily;
                        }
                    }

                    this.m_FontListBox.Items.Add(lvi);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogLevel.Trace, LogCategory.Editing, this);
                }
            }

            Win32.DeleteDC(fontDcHandle);
        }

        /// <summary>
        /// Initializes the font size list.
        /// </summary>
        private void InitializeFontSizeList()
        {
            // These are the only sizes the user can choose; the size text box is read-only and
            // limited to two characters, which fits 96.
            this.AddFontSize(8);
            this.AddFontSize(9);
            this.AddFontSize(10);
            this.AddFontSize(11);
            this.AddFontSize(12);
            this.AddFontSize(14);
            this.AddFontSize(16);
            this.AddFontSize(18);
            this.AddFontSize(20);
            this.AddFontSize(24);
            this.AddFontSize(28);
            this.AddFontSize(32);
            this.AddFontSize(36);
            this.AddFontSize(40);
            this.AddFontSize(44);
            this.AddFontSize(48);
            this.AddFontSize(54);
            this.AddFontSize(60);
            this.AddFontSize(66);
            this.AddFontSize(72);
            this.AddFontSize(80);
            this.AddFontSize(88);
            this.AddFontSize(96);
        }

        /// <summary>
        /// Adds the font size.
        /// </summary>
        /// <param name="fontSize">Size of the font.</param>
        private void AddFontSize(int fontSize)
        {
            var lvi = new ListViewItem(fontSize.ToString());
            lvi.Tag = fontSize;
            this.m_SizeListBox.Items.Add(lvi);
        }

        /// <summary>
        /// Updates the UI selection.
        /// </summary>
        private void UpdateUiSelection()
        {
            Font newSelectedFont = this.m_SelectedFont;

            foreach (ListViewItem item in this.m_FontListBox.Items)
            {
                // Families are matched through the FontFamily kept in the item's Tag, not through
                // the displayed text. Both lists are multi-select, so the selection is cleared
                // first and exactly one item is left selected.
                if (newSelectedFont.FontFamily.Equals(item.Tag))
                {
                    this.m_FontListBox.SelectedItems.Clear();
                    this.m_FontListBox.SelectedItems.Add(item);
                    this.m_FontListBox.EnsureVisible(item);
                    break;
                }
            }

            foreach (ListViewItem item in this.m_SizeListBox.Items)
            {
                // SizeInPoints is a float compared with the integer tag, so only whole sizes from
                // the fixed list get selected. A size such as 9.5 or 13 leaves the previous size
                // selection in place.
                if (newSelectedFont.SizeInPoints == (int)item.Tag)
                {
                    this.m_SizeListBox.SelectedItems.Clear();
                    this.m_SizeListBox.SelectedItems.Add(item);
                    this.m_SizeListBox.EnsureVisible(item);
                    break;
                }
            }

            // This check comes after both loops have already read newSelectedFont, so it only
            // guards the style check boxes.
            if (newSelectedFont != null)
            {
                // Setting the check boxes raises their CheckedChanged handlers, and each one
                // rebuilds m_SelectedFont from the current font with that style bit added or
                // removed.
                this.m_TextBoldCheckBox.Checked = (newSelectedFont.Style & FontStyle.Bold) != FontStyle.Regular;
                this.m_TextItalicCheckBox.Checked = (newSelectedFont.Style & FontStyle.Italic) != FontStyle.Regular;
                this.m_TextUnderlineCheckBox.Checked = (newSelectedFont.Style & FontStyle.Underline) != FontStyle.Regular;
            }

            this.UpdateTextBoxContent();
        }

        /// <summary>
        /// Updates the selected font.
        /// </summary>
        private void UpdateSelectedFont()
        {
            // With nothing selected, the font falls back to the form's own family and to 9 points.
            // Only the first selected item counts, because the lists allow several.
            FontFamily selectedFontFamily = this.m_FontListBox.SelectedItems.Count == 0 ?
                this.Font.FontFamily : (FontFamily)this.m_FontListBox.SelectedItems[0].Tag;
            // The style is taken from the three check boxes alone, so strikeout on an incoming
            // font is dropped once any list selection changes.
            FontStyle selectedStyle = (FontStyle)((this.m_TextBoldCheckBox.Checked ? FontStyle.Bold : 0) |
                                    (this.m_TextItalicCheckBox.Checked ? FontStyle.Italic : 0) |
                                    (this.m_TextUnderlineCheckBox.Checked ? FontStyle.Underline : 0));
            int selectedSize = this.m_SizeListBox.SelectedItems.Count == 0 ? 9 : (int)this.m_SizeListBox.SelectedItems[0].Tag;

            try
            {
                // The previous font is disposed before the new one is created. If the constructor
                // then throws, for example because the family lacks that style, the catch rebuilds
                // it in the form's family with the same size and style.
                if (this.m_SelectedFont != null)
                {
                    this.m_SelectedFont.Dispose();
                }

                this.m_SelectedFont = new Font(selectedFontFamily, selectedSize, selectedStyle);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                this.m_SelectedFont = new Font(this.Font.FontFamily, selectedSize, selectedStyle);
            }
        }

        /// <summary>
        /// Updates the size text box content.
        /// </summary>
        private void UpdateSizeTextBoxContent()
        {
            this.m_SizeTextBox.Text = this.m_SizeListBox.SelectedItems.Count == 0 ?
                string.Empty : this.m_SizeListBox.SelectedItems[0].Text;
        }

        /// <summary>
        /// Updates the font text box content.
        /// </summary>
        private void UpdateFontTextBoxContent()
        {
            ListViewItem selectedFontItem = this.m_FontListBox.SelectedItems.Count == 0 ?
                null : this.m_FontListBox.SelectedItems[0];
            this.m_FontTextBox.Text = selectedFontItem == null ? string.Empty : selectedFontItem.Text;
            Font listBoxFont = this.m_FontListBox.Font;

            try
            {
                // When no font item is selected, selectedFontItem is null and this throws, so the
                // box then shows an empty string in the form's family. Only the family comes from
                // the item; the size comes from the list box font.
                this.m_FontTextBox.Font = new Font(selectedFontItem.Font.FontFamily, listBoxFont.Size,
                    selectedFontItem.Font.Unit);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogLevel.Trace, LogCategory.Editing, this);
                this.m_FontTextBox.Font = new Font(this.Font.FontFamily, listBoxFont.Size, listBoxFont.Unit);
            }
        }

        /// <summary>
        /// Updates the text box content.
        /// </summary>
        private void UpdateTextBoxContent()
        {
            this.UpdateFontTextBoxContent();
            this.UpdateSizeTextBoxContent();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_SizeListBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_SizeListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateSizeTextBoxContent();
            this.UpdateSelectedFont();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_FontListBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_FontListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateFontTextBoxContent();
            this.UpdateSelectedFont();
        }

        /// <summary>
        /// Makes the selected font in the given style. If its family lacks that style, the
        /// constructor throws and the font is made in the form's family instead, as
        /// UpdateSelectedFont does.
        /// </summary>
        private Font CreateFontInStyle(FontStyle style)
        {
            try
            {
                return new Font(this.SelectedFont.FontFamily, this.SelectedFont.Size, style);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                return new Font(this.Font.FontFamily, this.SelectedFont.Size, style);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_TextUnderlineCheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_TextUnderlineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The field is written directly, not through SelectedFont, so UpdateUiSelection does
            // not run again from inside a check box event. The font being replaced is not disposed
            // here.
            this.m_SelectedFont = CreateFontInStyle(
                this.m_TextUnderlineCheckBox.Checked ? (this.SelectedFont.Style | FontStyle.Underline) :
                    (this.SelectedFont.Style & ~FontStyle.Underline));
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_TextItalicCheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_TextItalicCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.m_SelectedFont = CreateFontInStyle(
                this.m_TextItalicCheckBox.Checked ? (this.SelectedFont.Style | FontStyle.Italic) :
                    (this.SelectedFont.Style & ~FontStyle.Italic));
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_TextBoldCheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_TextBoldCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.m_SelectedFont = CreateFontInStyle(
                this.m_TextBoldCheckBox.Checked ? (this.SelectedFont.Style | FontStyle.Bold) :
                    (this.SelectedFont.Style & ~FontStyle.Bold));
        }

        /// <summary>
        /// Handles the CheckedChanged event of the alignment radio buttons.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ParagraphStyleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // This handler fires for the button being unchecked as well as the one being checked.
            // The else-if chain makes the checked button decide, and the setter's equality check
            // stops it from looping back.
            if (this.m_LeftAlignRadioButton.Checked)
            {
                this.SelectedAlignment = StringAlignment.Near;
            }
            else if (this.m_CenterAlignRadioButton.Checked)
            {
                this.SelectedAlignment = StringAlignment.Center;
            }
            else if (this.m_RightAlignRadioButton.Checked)
            {
                this.SelectedAlignment = StringAlignment.Far;
            }
        }

        /// <summary>
        /// Gets the font by available style.
        /// </summary>
        /// <param name="fontFamily">The font family.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="unit">The unit to use when constructing a font.</param>
        private Font GetFontByAvailableStyle(FontFamily fontFamily, float fontSize, GraphicsUnit unit)
        {
            Font resultFont = null;
            string fontName = fontFamily.GetName(0);

            // The styles are tried in a fixed order, Regular, Bold, Italic, Strikeout, Underline,
            // so families that lack Regular, such as bold-only ones, can still show their name in
            // a face they have.
            if (fontFamily.IsStyleAvailable(FontStyle.Regular))
            {
                resultFont = new Font(fontName, fontSize, FontStyle.Regular, unit); 
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
            {
                resultFont = new Font(fontName, fontSize, FontStyle.Bold, unit);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
            {
                resultFont = new Font(fontName, fontSize, FontStyle.Italic, unit);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Strikeout))
            {
                resultFont = new Font(fontName, fontSize, FontStyle.Strikeout, unit);
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Underline))
            {
                resultFont = new Font(fontName, fontSize, FontStyle.Underline, unit);
            }

            return resultFont;
        }
        #endregion

        #endregion

        #region Nested Types
        /// <summary>
        /// Glyph check flags
        /// </summary>
        public enum GcpFlags
        {
            /// <summary>
            /// Double-byte character
            /// </summary>
            DBCS = 0x0001,

            /// <summary>
            /// Right to left glyph
            /// </summary>
            ReOrder = 0x0002,

            /// <summary>
            /// Kerning
            /// </summary>
            UseKerning = 0x0008,

            /// <summary>
            /// Transform glyph
            /// </summary>
            GlyphShape = 0x0010,

            Ligate = 0x0020,

            Diacritic = 0x0100,

            Kashida = 0x0400,

            Error = 0x8000,

            Justify = 0x00010000,

            FliGlyphs = 0x00040000,

            ClassIn = 0x00080000,

            MaxExtent = 0x00100000,

            JustifyIn = 0x00200000,

            DisplayZWG = 0x00400000,

            SymSwapOff = 0x00800000,

            NumericOverride = 0x01000000,

            NeutralOverride = 0x02000000,

            NumericsLatin = 0x04000000,

            NumericsLocal = 0x08000000,

            /// <summary>
            /// Mask over the lower GCP flag bits; the code here never reads it.
            /// </summary>
            FliMask = 0x103B
        }
        #endregion
    }
}
