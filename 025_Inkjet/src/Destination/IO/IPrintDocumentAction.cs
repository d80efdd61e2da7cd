/*
 * Contract for an action that is carried out on a printing Document.
 */
using Inkjet.Printing;
namespace Inkjet.Destination.IO
{
	public interface IPrintDocumentAction
	{
		void Execute(Document document);
	}
}
