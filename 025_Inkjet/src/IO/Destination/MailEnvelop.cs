/*
 * Public fields for one mail header: id, date, sender, subject, unread, atts.
 */
using System;

namespace Inkjet.IO.Destination
{
	public class MailEnvelop
	{
		public string id;
		public DateTime date;
		public string from;
		public string subject;
		public bool unread;
		public int atts;
	}
}
