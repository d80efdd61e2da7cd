/*
 * Builds the text for the modify finish page. It starts with a localised intro followed by a
 * numbered list of the selected items, namely home center, OCR and legacy driver. The text is run
 * through InstallCore.Resolve and stored in ModifyFinishComment, and RichTextPropty is set to
 * "text". The three selection flags are read from the global install data when the object is
 * constructed, not when Execute runs.
 */
namespace Extension
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Evdelix.Runtime;
    using Evdelix.Runtime.Globalization;
    using Evdelix.Utilities;

    /// <summary>
    /// Class used to prepare feature tab string.
    /// </summary>
    public class PrepareModifyFinalText
    {
        #region Fields

        private IDictionary<string, object> properties;

        /// <summary>
        /// Read at construction, so changes made to these properties later are not seen. A null
        /// value throws here, during construction.
        /// </summary>
        private string IsHCSelected = InstallData.Default.Properties["IsHomeCenterSelected"].ToString();
        private string IsOCRSelected = InstallData.Default.Properties["IsOCRSelected"].ToString();
        private string IsLegacyDrvSelected = InstallData.Default.Properties["IsLegacyDriverSelected"].ToString();

        #endregion

        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            try
            {
                // Failures, such as a missing resource or an unassigned Properties, are logged
                // rather than rethrown.
                PrepareFinishText();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ex.ToString());
            }
        }


        private void PrepareFinishText()
        {
            //Prepare Self-Update FinishText
            StringBuilder sb = new StringBuilder();
            GlobalizationSingleton GlobalizationProvider = GlobalizationSingleton.Default;
            // Numbers count only the lines actually appended. With OCR and driver selected but not
            // home center, the text is "1. <OCR text>" and "2. <driver text>", each followed by
            // Environment.NewLine.
            string format = "{0}. {1}{2}";
            int i = 1;

            // An empty string means not selected. Any other text, even "False", counts as
            // selected.
            if (IsHCSelected != string.Empty)
            {
                sb.Append(string.Format(format, i, GlobalizationProvider.UIResManager.GetString("HomeCenterTxt2"), Environment.NewLine));
                i += 1;
            }

            if (IsOCRSelected != string.Empty)
            {
                sb.Append(string.Format(format, i, GlobalizationProvider.UIResManager.GetString("OCRTxt2"), Environment.NewLine));
                i += 1;
            }

            if (IsLegacyDrvSelected != string.Empty)
            {
                sb.Append(string.Format(format, i, GlobalizationProvider.UIResManager.GetString("DriverTxt2"), Environment.NewLine));
                i += 1;
            }

            //Inform logic as text is used
            this.Properties["RichTextPropty"] = "text";
            // Resolve runs over the intro and list joined together, so bracketed property names in
            // either are expanded.
            this.Properties["ModifyFinishComment"] = InstallCore.Resolve(GlobalizationProvider.UIResManager.GetString("ModifyFinishCommentText") + sb.ToString());
        }

        public override string ToString()
        {
            return "PrepareModifyFinalText";
        }

        #endregion
    }
}
