/*
 * Groups the size variants of one photo with one slot per named size; a slot stays null when that
 * size is absent, and the URL pickers in the source and folder test the slots in their own order.
 */
using System.Collections.Generic;

using Inkjet.Core.Media;
using FlickrNet;

namespace Inkjet.Flickr
{
    public class FlickrPhotoSizes
    {
        public FlickrPhotoSizes()
        {
            // AllSizes starts empty rather than null and can only be replaced from inside the
            // class.
            this.AllSizes = new List<FlickrPhotoSize>();
        }

        public FlickrPhotoSize Square
        {
            get;
            set;
        }

        public FlickrPhotoSize Thumbnail
        {
            get;
            set;
        }

        public FlickrPhotoSize Small
        {
            get;
            set;
        }

        public FlickrPhotoSize Medium
        {
            get;
            set;
        }

        public FlickrPhotoSize Large
        {
            get;
            set;
        }

        public FlickrPhotoSize Original
        {
            get;
            set;
        }

        public List<FlickrPhotoSize> AllSizes
        {
            get;
            private set;
        }
    }
}
