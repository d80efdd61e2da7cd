using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.UI
{
    /// <summary>
    /// This class is an image drop combo box. The user can set the 
    /// list of images (via the Images property). The selected images
    /// will appear in the image list.
    /// 
    /// The internal structure for this class is that it utilizes an ArrayList
    /// to keep track of the images set by the user. This ArrayList should
    /// contain only images set by the user. In the DropDown menu and in the
    /// closed image list, the images are actually drawn by this control in the
    /// OnMeasureItem() and OnDrawItem() overridden methods. The actual items
    /// in the combobox, are meaningless, and only mimick the number of images
    /// in the Images ArrayList. This is to provide the items in the drop
    /// down some space in order to set the image over the drop down space.
    /// </summary>
    public class ImageDropList : ComboBox
    {
        // member variables

        /// <summary>
        /// The ArrayList of Images to show in the combobox.
        /// </summary>
        ArrayList m_arraylistImages;

        /// <summary>
        /// Owner drawing replaces the placeholder items with the images. The Variable mode makes
        /// the control ask OnMeasureItem for the size of every item.
        /// </summary>
        public ImageDropList()
        { 
            m_arraylistImages = new ArrayList();  

            this.DrawMode = DrawMode.OwnerDrawVariable;

            return;
        }

        /// <summary>
        /// This method draws the given images in the images ArrayList
        /// according to the given index of the images. This method is automatically called by the .NET frameworking callback
        /// to draw the displayed images.
        /// </summary>
        /// <param name="a_drawitemeventargs"></param>
        protected override void OnDrawItem( System.Windows.Forms.DrawItemEventArgs a_drawitemeventargs ) 
        {

            base.OnDrawItem(a_drawitemeventargs);

            // Index -1 means there is no item to draw, so nothing is painted.
            if ( a_drawitemeventargs.Index != -1 ) 
            { // draw the pictures according to the given Images list     
                // Only the Images setter rebuilds Items, so editing the returned ArrayList in
                // place leaves Items out of step with it. An index past the end of the list is
                // logged and skipped.
                if ( a_drawitemeventargs.Index >= this.Images.Count )
                { // bad, trying to refer to a non-existent image
                    Log.WriteMessage( "Trying to display image that doesn't exist, index: " + a_drawitemeventargs.Index + ", count: " + this.Images.Count );
                    return;
                }

                Image image = this.Images[ a_drawitemeventargs.Index ] as Image;
                if ( image == null )
                { // somehow there's a non-image in the list...bad!
                    Log.WriteMessage( "Non-image in ArrayList Images, index: " + a_drawitemeventargs.Index );
                    return;
                }

                // Each image is fitted into an ItemHeight by ItemHeight square at the item's
                // top-left corner, e.g. 20 x 20 for ItemHeight 20. The rest of the item width
                // stays empty.
                a_drawitemeventargs.Graphics.DrawImage( image, new RectangleF( a_drawitemeventargs.Bounds.Left, a_drawitemeventargs.Bounds.Top, this.ItemHeight, this.ItemHeight ) );
            }

            return;
        }

        /// <summary>
        /// This method is automatically called by the .NET framework in order to set the
        /// size of each item. Each item gets the current size of this control.
        /// </summary>
        /// <param name="a_measureitemeventargs"></param>
        protected override void OnMeasureItem( System.Windows.Forms.MeasureItemEventArgs a_measureitemeventargs ) 
        {

            base.OnMeasureItem(a_measureitemeventargs);

	        if ( a_measureitemeventargs.Index != -1 ) 
	        {   
		        // Each item is as tall and as wide as the whole control.
		        a_measureitemeventargs.ItemHeight = this.Height; // Don't need +4 since button Height already includes it
		        a_measureitemeventargs.ItemWidth = this.Width;

	        }

            return;
        }

        /// <summary>
        /// This method is called whenever the Images property is set.
        /// </summary>
        private void SetImages()
        {

            // About this method ... 
            // Given the list of images by the user, they are stored in this.Images
            // This method adds one placeholder item per image to the Items of the
            // combobox, which will then propogate to the drawing method, and then
            // draw that many images.

            Items.Clear();

            if(m_arraylistImages != null)
            {
                // The foreach casts each entry to Image, so an entry of any other type throws
                // InvalidCastException here. A null entry still gets a placeholder.
                foreach(Image image in m_arraylistImages)
                    Items.Add(new object()); // add ane empty object for each images provided; for sizing reference only
                
                // MaxDropDownItems accepts only 1 to 100 and throws outside that range. An empty
                // list leaves the previous value in place.
                if ( Items.Count > 0 && Items.Count < 100)
		            this.MaxDropDownItems    = this.Items.Count;

                // The height is fixed at four item heights whatever the image count, e.g.
                // ItemHeight 20 gives an 80 pixel drop-down.
                this.DropDownHeight = 4 * this.ItemHeight;

            }

        }


        /// <summary>
        /// The image list property to be used by the control for display.
        /// </summary>
        [Category("Appearance")]
        [Description("The list of Image items for the drop down")]
        public ArrayList Images
        {
            get
            {
                return m_arraylistImages;
            }

            set
            {
                // This stores the caller's list itself, not a copy. Null clears Items and leaves
                // the drop-down sizing unchanged.
                m_arraylistImages = value;

                SetImages();
            }
        }

    }   
}
