/*
 * Public fields describing one mail attachment: position, path and name.
 */
namespace Inkjet.IO.Destination
{
	public class MailAttach
	{
		public int position;

		public string path;

		public string name;
	}
}
