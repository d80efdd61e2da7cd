/*
 * Layout contract: BuildDocument takes the Document by reference, so implementations may replace
 * it.
 */
namespace Inkjet.Printing.Layout
{
    internal interface IDocumentLayout
    {
        void BuildDocument(ref Document document);
    }
}
