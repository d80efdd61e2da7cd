using System.Drawing;

namespace Inkjet.Printing
{
    ///<summary>
    ///the DocumentSettings class describes the configurations of the printing.
    ///</summary>
    public class DocumentSettings
    {
        #region Fields

        private SizeF m_PaperSize = new SizeF(4, 6);
        private SizeF m_PrintSize = new SizeF(4, 6);

        private bool m_OptimizedForCutting;
        /// <summary>
        /// Readonly and never assigned here, so VelnetoPerfectTouch is always false unless set by
        /// reflection.
        /// </summary>
        private readonly bool m_VelnetoPerfectTouch;
        private bool m_PrinterDriverColorEnhancmentOff;	
        private ushort m_Copies = 1;
        private PaperTray m_PaperTray = PaperTray.Bottom;
        private PrintColorType m_OutputColor = PrintColorType.Color;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// the media size of the current document.
        /// </summary>
        public SizeF PaperSize
        {
            get
            {
                return m_PaperSize;
            }
            set
            {
                // if the DocumentSettings is not change, do nothing
                if (value != m_PaperSize)
                {
                    // raise the DocumentSettingChangingEvent in order to determine whether accept current change or not.
                    // if not accept, return directly.
                    if (DocumentSettingsChanging != null && !this.DocumentSettingsChanging(this))
                    {
                        return;
                    }

                    // configure the PaperSize
                    m_PaperSize = value;

                    // raise the DocumentSettingsChangedEvent in order to update the understudy by the change of configuration.
                    if (DocumentSettingsChanged != null)
                    {
                        // Passing true tells listeners that the page layout must be rebuilt.
                        DocumentSettingsChanged(this, true);
                    }
                }
            }
        }

        /// <summary>
        /// the size of internal of the media box to be printed.
        /// </summary>
        public SizeF PrintSize
        {
            get
            {
                return m_PrintSize;
            }
            set
            {
                // if the DocumentSettings is not change, do nothing
                if (value != m_PrintSize)
                {
                    // raise the DocumentSettingChangingEvent in order to determine whether accept current change or not.
                    // if not accept, return directly.
                    if (DocumentSettingsChanging != null && !this.DocumentSettingsChanging(this))
                    {
                        return;
                    }

                    // configure the PrintSize
                    m_PrintSize = value;

                    // raise the DocumentSettingsChangedEvent in order to update the understudy by the change of configuration.
                    if (DocumentSettingsChanged != null)
                    {
                        DocumentSettingsChanged(this, true);
                    }
                }
            }
        }

        /// <summary>
        /// a value indicates whether printing with border or not.
        /// </summary>
        public bool AddBorder
        {
            // Stored on ElementInfo, which is not this instance, so the value is shared and raises
            // no Changing or Changed events.
            get
            {
                return ElementInfo.AddBorder;
            }
            set
            {
                ElementInfo.AddBorder = value;
            }
        }

        /// <summary>
        /// a value indicates whether printing is for cutting or not.
        /// </summary>
        public bool OptimizedForCutting
        {
            get
            {
                return m_OptimizedForCutting;
            }
            set
            {
                // if the DocumentSettings is not change, do nothing
                if (value != m_OptimizedForCutting)
                {
                    // raise the DocumentSettingChangingEvent in order to determine whether accept current change or not.
                    // if not accept, return directly.
                    if (DocumentSettingsChanging != null && !this.DocumentSettingsChanging(this))
                    {
                        return;
                    }

                    // configure the OptimizedForCutting
                    m_OptimizedForCutting = value;

                    // raise the DocumentSettingsChangedEvent in order to update the understudy by the change of configuration.
                    if (DocumentSettingsChanged != null)
                    {
                        DocumentSettingsChanged(this, true);
                    }
                }
            }
        }

        /// <summary>
        /// the number of copies to do once print.
        /// </summary>
        public ushort Copies
        {
            get
            {
                return m_Copies;
            }
            set
            {
                // if the DocumentSettings is not change, do nothing
                if (value != m_Copies)
                {
                    // raise the DocumentSettingChangingEvent in order to determine whether accept current change or not.
                    // if not accept, return directly.
                    if (DocumentSettingsChanging != null && !this.DocumentSettingsChanging(this))
                    {
                        return;
                    }

                    // configure the Copies
                    m_Copies = value;

                    // raise the DocumentSettingsChangedEvent in order to update the understudy by the change of configuration.
                    if (DocumentSettingsChanged != null)
                    {
                        // Passing false means a change of copies does not require the layout to be
                        // rebuilt.
                        DocumentSettingsChanged(this, false);
                    }
                }
            }
        }

        /// <summary>
        /// media tray to printing;
        /// support two choices: top tray & bottom tray above Windows Xp
        /// </summary>
        public PaperTray PaperTray
        {
            get
            {
                return m_PaperTray;
            }
            // Tray, colour and enhancement setters bypass the Changing and Changed events.
            set
            {
                m_PaperTray = value;
            }
        }

        /// <summary>
        /// output color type: gray scale or color print.
        /// </summary>
        public PrintColorType OutputColor
        {
            get
            {
                return m_OutputColor;
            }
            set
            {
                m_OutputColor = value;
            }
        }

        /// <summary>
        /// whether use velneto perfect touch or not.
        /// </summary>
        public bool VelnetoPerfectTouch
        {
            get
            {
                return m_VelnetoPerfectTouch;
            }
        }

        /// <summary>
        /// whether use prinetr driver color enhanment off
        /// </summary>
        public bool PrinterDriverColorEnhancmentOff
        {
            get
            {
                return m_PrinterDriverColorEnhancmentOff;
            }

            set
            {
                m_PrinterDriverColorEnhancmentOff = value;
            }
        }

        #endregion Public Properties

        #region Events

        /// <summary>
        /// defines the method that will handles the DocumentSettingsChangingEvent from DocumentSettings.
        /// </summary>
        /// <param name="documentSettings"></param>
        /// <returns></returns>
        public delegate bool DocumentSettingsChangingHandler(DocumentSettings documentSettings);
        /// <summary>
        /// Occurs when a DocumentSettings is changing. 
        /// </summary>
        public event DocumentSettingsChangingHandler DocumentSettingsChanging;

        /// <summary>
        /// defines the method that will handle the DocumentSettingsChangedEvent from DocumentSettings.
        /// </summary>
        public delegate void DocumentSettingsChangedHandler(DocumentSettings documentSettings,bool affectLayout);
        /// <summary>
        /// Occurs when the DocumentSettings/PrintSetting is changed.
        /// </summary>
        public event DocumentSettingsChangedHandler DocumentSettingsChanged;

        #endregion Events
    }
}
