namespace Inkjet.Destination.Presenters
{
    using Inkjet.Core;
    using Inkjet.Destination.Models;
    using Inkjet.Destination.Properties;

    /// <summary>
    /// Class witch hold all values for one page.
    /// </summary>
    public class PreviewPresenterElement : ObservableObject
    {
        /// <summary>
        /// Reference to IAiOContainer
        /// </summary>
        private readonly IAiOContainer m_Container;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewPresenterElement" /> class.
        /// </summary>
        /// <param name="container">Reference to IAiOContainer.</param>
        /// <param name="previewModelElement">PreviewModelElement.</param>
        public PreviewPresenterElement(IAiOContainer container, PreviewModelElement previewModelElement)
        {
        }
    }
}
