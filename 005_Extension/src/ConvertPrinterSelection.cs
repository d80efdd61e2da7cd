using System;
using System.Collections.Generic;
using Extension.Properties;
using System.Collections;

namespace Extension
{
    /// <summary>
    /// Convert printer model selection value to printer mode name.  
    /// </summary>
    public class ConvertPrinterSelection
    {
        #region IExtension Members

        private IDictionary<string, object> _Properties;

        /// <summary>
        /// Get or set the building extension work properties.
        /// </summary>
        /// <value>Properties collection.</value>
        public IDictionary<string, object> Properties { get => _Properties; set => _Properties = value; }

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            // A missing PrinterSelection or a value of 0 means no selection and leaves the
            // properties as they are.
            int value = 0;

            if(Properties.ContainsKey("PrinterSelection"))
            {
                // Convert.ToInt32 throws on text that is not a number; nothing here catches it.
                value = Convert.ToInt32(Properties["PrinterSelection"]);
            }

            if (value!=0)
            {
                foreach(var v in Settings.Default.PrinterMap)
                {
                    // PrinterMap entries look like "3=ModelA;ModelB"; the key is compared as
                    // decimal text, so "03" never matches.
                    var pair = v.Split('=');
                    if(pair.Length == 2)
                    {
                        if(pair[0] == value.ToString())
                        {
                            // A list of all model names for the selection; entries without exactly
                            // one '=' are skipped.
                            this.Properties["SelectedPrinterModelName"] = new List<string>(pair[1].Split(';'));
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the extension name.
        /// </summary>
        /// <returns>Extension name.</returns>
        public override string ToString()
        {
            return "ConvertPrinterSelection";
        }
    }
}
