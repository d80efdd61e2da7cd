using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

using Inkjet.Core.Media;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using Inkjet.Printing;
using Inkjet.Utilities;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.Destination.IO
{
    /// <summary>
    /// Represents the print action (using build in print layout) which will print the media elements
    /// </summary>
    public class PrintToVelnetoPrinterAction : AbstractDestinationAction, IPrintDocumentAction
    {        
        #region public properties

        private int m_NumberOfCopies;
        /// <summary>
        /// Gets or sets the number of copies to print
        /// </summary>
        public int NumberOfCopies
        {
            get { return m_NumberOfCopies; }
            set { m_NumberOfCopies = value; }
        }

        private SizeF m_PrintSize;
        /// <summary>
        /// Gets or sets the output size of image (in inch)
        /// </summary>
        public SizeF PrintSize
        {
            get { return m_PrintSize; }
            set { m_PrintSize = value; }
        }

        private SizeF m_PaperSize;
        /// <summary>
        /// Gets or sets the output paper size
        /// </summary>
        public SizeF PaperSize
        {
            get { return m_PaperSize; }
            set { m_PaperSize = value; }
        }

        private PaperTray m_PaperTray;
        /// <summary>
        /// Gets or sets the paper source
        /// </summary>
        public PaperTray PaperTray
        {
            get { return m_PaperTray; }
            set { m_PaperTray = value; }
        }
            
        private bool m_AddBorder;
        /// <summary>
        /// Gets or sets the flag of whether to add border lines
        /// </summary>
        public bool AddBorder
        {
            get { return m_AddBorder; }
            set { m_AddBorder = value; }
        }

        private bool m_OptimizeForCutting;
        /// <summary>
        /// Gets or sets the flag of whether to optimize for cutting
        /// </summary>
        public bool OptimizeForCutting
        {
            get { return m_OptimizeForCutting; }
            set { m_OptimizeForCutting = value; }
        }

        private string m_PrinterName = null;
        /// <summary>
        /// Gets or sets the destination printer name
        /// </summary>
        public string PrinterName
        {
            get { return m_PrinterName; }
            set { m_PrinterName = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to override existing duplex system setting and print single-sided.
        /// </summary>
        public bool ForceNoDuplexing
        {
            get;
            set;
        }
        #endregion        

        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="images">MediaElements to be printed</param>
        protected override void ExecuteIntenal(IList<Image> images)
        {
           // Change events stay off while images and settings are added, and are turned back on
           // just before one PerformLayout.
           Document document = new Document(Printing.Utilities.GetDefaultPrintTemplatesXML());
            document.StopFireChangedEvent = true;
            for (int i = 0; i < images.Count; i++)
            {
                // Add images to the document
                document.AddImage(images[i].Path);
            }

            // Apply document settings and print
            document.DocumentSettings.Copies = (UInt16)(this.NumberOfCopies);
            document.DocumentSettings.PaperSize = this.PaperSize;
            document.DocumentSettings.PrintSize = this.PrintSize;
            document.DocumentSettings.OptimizedForCutting = OptimizeForCutting;
            document.DocumentSettings.AddBorder = AddBorder;
            document.DocumentSettings.PaperTray = this.PaperTray;
            document.StopFireChangedEvent = false;
            document.PerformLayout();
            // The layout has to be done before Print, and the duplex override goes to the
            // PrintManager, not to the document.
            new PrintManager(PrinterName, null) { ForceNoDuplexing = this.ForceNoDuplexing }.Print(document);
        }

        #region IPrintDocumentAction Members

        /// <summary>
        /// Executes the action with given document
        /// </summary>
        /// <param name="document">Document to be printed</param>
        public void Execute(Printing.Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            new PrintManager(PrinterName, null) { ForceNoDuplexing = this.ForceNoDuplexing }.Print(document);
        }

        #endregion
    }
}
