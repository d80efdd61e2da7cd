namespace CommonControls.Label
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;

    /// <summary>
    /// <para>Encapsulates text layout information (such as alignment, orientation and tab stops)
    ///     display manipulations (such as ellipsis insertion and national digit substitution)
    ///     and OpenType features.</para>
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StringFormatAdapter : IDisposable
    {
        /// <summary>
        /// String format.
        /// </summary>
        [Localizable(true)]
        private readonly StringFormat m_StringFormat;

        /// <summary>
        /// Initializes a new instance of the StringFormatAdapter class.
        /// </summary>
        public StringFormatAdapter()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the StringFormatAdapter class from the specified
        ///     existing StringFormat. If no exsiting StringFormat specified, use the default
        ///     StringFormat.
        /// </summary>
        /// <param name="stringFormat">The StringFormat from which to initialize the new StringFormat.</param>
        public StringFormatAdapter(StringFormat stringFormat)
        {
            if (stringFormat != null)
            {
                // The given format is copied, so later changes to the caller's StringFormat do not
                // affect this adapter.
                this.m_StringFormat = new StringFormat(stringFormat);
            }
            else
            {
                this.m_StringFormat = new StringFormat();
            }
        }

        /// <summary>
        /// Constructs a detached copy of this StringFormatAdapter.
        /// </summary>
        public StringFormat StringFormat
        {
            get
            {
                // Each call returns a new copy, and the caller owns it and must dispose it.
                return new StringFormat(this.m_StringFormat);
            }
        }

        /// <summary>
        /// Gets or sets horizontal alignment of the string. 
        /// </summary>
        public StringAlignment Alignment
        {
            get
            {
                return this.m_StringFormat.Alignment;
            }

            set
            {
                this.m_StringFormat.Alignment = value;
            }
        }

        /// <summary>
        /// Gets the language that is used when local digits are substituted for western digits.
        /// </summary>
        public int DigitSubstitutionLanguage
        {
            get
            {
                return this.m_StringFormat.DigitSubstitutionLanguage;
            }
        }

        /// <summary>
        /// Gets the method to be used for digit substitution.
        /// </summary>
        public StringDigitSubstitute DigitSubstitutionMethod
        {
            get
            {
                return this.m_StringFormat.DigitSubstitutionMethod;
            }
        }

        /// <summary>
        /// Gets or sets the StringFormatFlags that contains formatting information. 
        /// </summary>
        public StringFormatFlags FormatFlags
        {
            get
            {
                return this.m_StringFormat.FormatFlags;
            }

            set
            {
                this.m_StringFormat.FormatFlags = value;
            }
        }

        /// <summary>
        /// Gets or sets a System.Drawing.Text.HotkeyPrefix object that represents the
        ///     type of display for hot-key prefixes.
        /// </summary>
        public HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return this.m_StringFormat.HotkeyPrefix;
            }

            set
            {
                this.m_StringFormat.HotkeyPrefix = value;
            }
        }

        /// <summary>
        /// Sets or retrieves the vertical alignment of the string.
        /// </summary>
        public StringAlignment LineAlignment
        {
            get
            {
                return this.m_StringFormat.LineAlignment;
            }

            set
            {
                this.m_StringFormat.LineAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the trimming used for a string that is too long to fit into a layout rectangle. 
        /// </summary>
        public StringTrimming Trimming
        {
            get
            {
                return this.m_StringFormat.Trimming;
            }

            set
            {
                this.m_StringFormat.Trimming = value;
            }
        }

        /// <summary>
        /// Returns the tab stop distances.
        /// </summary>
        /// <param name="firstTabOffset">The offset in spaces of the first tab stop from the beginning of a
        ///     text line.</param>
        public float[] GetTabStops(out float firstTabOffset)
        {
            return this.m_StringFormat.GetTabStops(out firstTabOffset);
        }

        /// <summary>
        /// Specifies digit substitution for a StringFormat object.
        /// </summary>
        /// <param name="language">The language that is used when local digits are substituted
        ///     for Western digits.</param>
        /// <param name="substitute">The method to be used for digit substitution.</param>
        public void SetDigitSubstitution(int language, StringDigitSubstitute substitute)
        {
            this.m_StringFormat.SetDigitSubstitution(language, substitute);
        }

        /// <summary>
        /// Sets an array of CharacterRange structures representing the character ranges
        ///     for which measurement functions will return the bounding region.
        /// </summary>
        /// <param name="ranges">A array of CharacterRange structures that specifies the ranges to measure.
        ///     The maximum number of allowed measurable ranges is 32.</param>
        public void SetMeasurableCharacterRanges(CharacterRange[] ranges)
        {
            this.m_StringFormat.SetMeasurableCharacterRanges(ranges);
        }

        /// <summary>
        /// Set the tab stop distances.
        /// </summary>
        /// <param name="firstTabOffset">The offset in space of the first tab stop from the beginning of a
        ///     text line.</param>
        /// <param name="tabStops">The array of tab offsets relative to the firstTabOffset.</param>
        public void SetTabStops(float firstTabOffset, float[] tabStops)
        {
            this.m_StringFormat.SetTabStops(firstTabOffset, tabStops);
        }

        /// <summary>
        /// Converts the value of a System.Drawing.StringFormat object to its equivalent
        ///     string representation.
        /// </summary>
        /// <returns>The string representation of the System.Drawing.StringFormat this method.</returns>
        public override string ToString()
        {
            return this.m_StringFormat.ToString();
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by the StringFormat.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }        

        /// <summary>
        /// Releases all resources used by the StringFormat.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources,
        ///     False to release unmanaged resources only.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The StringFormat is released whether disposal comes from Dispose or from the
            // finalizer.
            this.m_StringFormat.Dispose();
        }

        #endregion

        /// <summary>
        /// Finalizes this object before object is removed from memory.
        /// </summary>
        ~StringFormatAdapter()
        {
            this.Dispose(false);
        }
    }
}
