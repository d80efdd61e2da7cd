using Inkjet.Core;
using Inkjet.Hardware;

namespace Inkjet.Tools
{
    /// <summary>
    /// Tools Model
    /// </summary>
    public class ToolsModel : ObservableObject
    {
        /// <summary>
        /// Constructs the model.
        /// </summary>
        public ToolsModel()
        {
        }

        /// <summary>
        /// Initialize the model
        /// </summary>
        void Initialize()
        {
            
        }
    }
}
