/*
 * Result of an asynchronous upload: the base class holds the error and cancelled flag, and
 * PictureIds maps each uploaded image to its photo id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Inkjet.Core.Media;

namespace Inkjet.FenriRel
{
	public class SendToGalleryCompletedEventArgs : AsyncCompletedEventArgs
	{
		public SendToGalleryCompletedEventArgs(Exception error, bool cancelled, object userState)
			: base(error, cancelled, userState)
		{
		}

		public Dictionary<Image, string> PictureIds { get; set; }
	}
}
