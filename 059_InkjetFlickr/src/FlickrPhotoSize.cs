/*
 * Plain data holder for one size variant of a photo: its name, width, height and two URLs, of
 * which PictureUrl is the one downloaded elsewhere in this code.
 */
using System;

namespace Inkjet.Flickr
{
    public class FlickrPhotoSize
    {
        public String Name
        {
            get;
            set;
        }

        public Int32 Width
        {
            get;
            set;
        }

        public Int32 Height
        {
            get;
            set;
        }

        public String PictureUrl
        {
            get;
            set;
        }

        public String BrowseUrl
        {
            get;
            set;
        }
    }
}
