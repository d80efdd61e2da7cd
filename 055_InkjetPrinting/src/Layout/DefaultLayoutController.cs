/*
 * Chooses a layout strategy once from a path and forwards each layout request to it.
 */
namespace Inkjet.Printing.Layout
{
    internal class DefaultLayoutController : AbstractLayoutController
    {
        private readonly IDocumentLayout m_DocumentLayout;
        /// <summary>
        /// A null or empty path selects the automatic layout; any other path goes to the template
        /// layout.
        /// </summary>
        public DefaultLayoutController(string layoutFilePath)
        {
            if (string.IsNullOrEmpty(layoutFilePath))
            {
                m_DocumentLayout = new AutomaticDocumentLayout();
            }
            else
            {
                m_DocumentLayout = new TemplateDocumentLayout(layoutFilePath);
            }
        }

        internal override void PerformLayout(ref Document doc)
        {
            m_DocumentLayout.BuildDocument(ref doc);
        }
    }
}
