/*
 * Keeps a two-level registry that maps a control type and an integer style id to the drawer object
 * that paints such controls. The constructor fills it with the built-in drawers, and
 * RegisterDrawer can add or replace entries later. Lookups match the exact Type key, so a subclass
 * of a registered control finds nothing unless it is registered itself. Each registered drawer is
 * a single instance handed to every caller that asks for that type and style.
 */
using System;
using System.Collections.Generic;
using CommonControls.Button;
using CommonControls.ListView;
using CommonControls.Scroll;
using CommonControls.Trackbar;
using System.Windows.Forms;
using CommonControls.CheckBox;
using CommonControls.RadioButton;
using CommonControls.Picture;
using CommonControls.ListBox;
using CommonControls.JuiceTabControl;
using CommonControls.List;
using CommonControls.ComboBox;
using CommonControls.Menu;
using CommonControls.TextBox;
using CommonControls.SimpleListView;
using TreeList = CommonControls.List.TreeList;
using VScrollBar = CommonControls.Scroll.VScrollBar;
using HScrollBar = CommonControls.Scroll.HScrollBar;
using VTrackbar = CommonControls.Trackbar.VTrackbar;
using HTrackbar = CommonControls.Trackbar.HTrackbar;
using CommonControls.GroupBox;
using CommonControls.ScanPreview;
using CommonControls.BrowsingCatalogListBox;

namespace CommonControls
{
	public class DrawerFactory : IDrawerFactory
	{
		/// <summary>
		/// Style 0 is the fallback used by both GetDrawer overloads.
		/// </summary>
		public const int DefaultStyleId = 0;

		/// <summary>
		/// The outer key is the control type and the inner key the style id; an inner dictionary is
		/// created on the first registration for its type.
		/// </summary>
		private readonly IDictionary<Type, IDictionary<int, IControlDrawer>> m_DrawerList = new Dictionary<Type, IDictionary<int, IControlDrawer>>();

		public DrawerFactory()
		{
			this.InitializeDrawerList();
		}

		private void InitializeDrawerList()
		{
            // Order matters only for a repeated type and style pair, where the later call wins;
            // types with several looks get extra style ids beside the default.
            RegisterDrawer(typeof(CommonControls.Crop.CropPanel), DefaultStyleId, new CropPanelDrawer());
            RegisterDrawer(typeof(CatalogListBox), DefaultStyleId, new CatalogListBoxDrawer());
            RegisterDrawer(typeof(TabControlPanel), DefaultStyleId, new NewTabControlDrawer());
			RegisterDrawer(typeof(TabControlPanel), 1, new BlackFadeTabControlDrawer());
			RegisterDrawer(typeof(TabControlPanel), 2, new NudeTabControlDrawer());
			RegisterDrawer(typeof(CommonControls.ThumbnailViewer.ThumbnailView), DefaultStyleId, new ThumbnailViewer.ThumbnailViewDrawer());
			RegisterDrawer(typeof(CommonControls.ThumbnailViewer.PictureBin),	DefaultStyleId,	new ThumbnailViewer.PictureBinDrawer());
			RegisterDrawer(typeof(BitmapButton), DefaultStyleId, new BitmapButtonDrawer());
			RegisterDrawer(typeof(CommonControls.ScanPreview.ScanPreviewPanel), DefaultStyleId, new ScanPreviewPanelDrawer());
			RegisterDrawer(typeof(BitmapRadioButton), DefaultStyleId, new BitmapRadioButtonDrawer());
			RegisterDrawer(typeof(VScrollBar), DefaultStyleId, new BlackFadeVScrollBarDrawer());
			RegisterDrawer(typeof(HScrollBar),DefaultStyleId,new BlackFadeHScrollBarDrawer());
			RegisterDrawer(typeof(VTrackbar), DefaultStyleId, new BlackFadeVTrackbarDrawer());
			RegisterDrawer(typeof(HTrackbar),DefaultStyleId, new BlackFadeHTrackbarDrawer());
			RegisterDrawer(typeof(ShowValueTrackBar), DefaultStyleId, new ShowValueTrackBarDrawer());
			RegisterDrawer(typeof(CustomButton), DefaultStyleId, new CustomButtonDrawer());
			RegisterDrawer(typeof(SplitButton), DefaultStyleId, new BlackFadeSplitButtonDrawer());
			RegisterDrawer(typeof(CustomRadioButton), DefaultStyleId, new BlackFadeRadioButtonDrawer());
			RegisterDrawer(typeof(CustomRadioButton), 1, new RedFadeRadioButtonDrawer());
			RegisterDrawer(typeof(CustomCheckBox), DefaultStyleId, new BlackFadeCheckBoxDrawer());
			RegisterDrawer(typeof(TreeList), DefaultStyleId, new BlackFadeTreeListDrawer());
			RegisterDrawer(typeof(PopupMenu), DefaultStyleId, new BlackFadePopupMenuDrawer());
			RegisterDrawer(typeof (CustomComboBox), DefaultStyleId, new BlackFadeComboBoxDrawer());
			RegisterDrawer(typeof(CustomTextBox), DefaultStyleId, new BlackFadeTextBoxDrawer());
			RegisterDrawer(typeof(CustomNumericUpDown), DefaultStyleId, new BlackFadeNumericUpDownDrawer());
			RegisterDrawer(typeof(CustomListBox), DefaultStyleId, new BlackFadeListBoxDrawer());
			RegisterDrawer(typeof(CustomListBox), 1, new WhiteListBoxDrawer());
            RegisterDrawer(typeof(CustomGroupBox), DefaultStyleId, new BlackFadeGroupBoxDrawer());
		    RegisterDrawer(typeof(CustomMenuStrip), DefaultStyleId, new BlackFadeMenuStripDrawer());
            // CustomDropDown gets its own instance of the menu strip drawer rather than sharing
            // the one registered for CustomMenuStrip.
            RegisterDrawer(typeof(CustomDropDown), DefaultStyleId, new BlackFadeMenuStripDrawer());
            // CustomSimpleListView and CustomListView register no style 0, so GetDrawer(type)
            // returns null for them, and GetDrawer(type, styleId) returns null for any style they
            // lack.
            RegisterDrawer(typeof(CustomSimpleListView), 1, new StandardSimpleListViewDrawer());
            RegisterDrawer(typeof(CustomSimpleListView), 2, new BlackfadeSimpleListViewDrawer());
			RegisterDrawer(typeof(CustomListView), 3, new ListStyleDrawer());
			RegisterDrawer(typeof(CustomListView), 1, new DetailsStyleDrawer());
			RegisterDrawer(typeof(PicturePreviewBox), DefaultStyleId, new PicturePreviewBoxDrawer());
			RegisterDrawer(typeof(ColorSelectRadioButton), DefaultStyleId, new ColorSelectRadioButtonDrawer());
			RegisterDrawer(typeof(BitmapCheckBox), DefaultStyleId, new BitmapCheckBoxDrawer());
		}

		/// <summary>
		/// Returns only the style-0 drawer; the result is null when the type is unregistered or has
		/// no style 0.
		/// </summary>
		public IControlDrawer GetDrawer(Type controlType)
		{
			IDictionary<int, IControlDrawer> drawers;
			this.m_DrawerList.TryGetValue(controlType, out drawers);
			if (drawers != null && drawers.ContainsKey(DefaultStyleId))
			{
				return drawers[DefaultStyleId];
			}
			return null;
		}

		public IControlDrawer GetDrawer(Type controlType, int styleId)
		{
			IDictionary<int, IControlDrawer> drawers;
			// TryGetValue leaves drawers null on a miss, which the null check below relies on.
			this.m_DrawerList.TryGetValue(controlType, out drawers);
			if (drawers != null)
			{
				// Falls back to the default style when the requested one is missing:
				// TabControlPanel with style 1 gets BlackFadeTabControlDrawer, while style 7 gets
				// the style-0 NewTabControlDrawer.
				if (drawers.ContainsKey(styleId))
				{
					return drawers[styleId];
				}
				if (drawers.ContainsKey(DefaultStyleId))
				{
					return drawers[DefaultStyleId];
				}
			}
			return null;
		}

		public void RegisterDrawer(Type controlType, int styleId, IControlDrawer drawer)
		{
			if (controlType == null)
			{
				throw new ArgumentNullException("controlType");
			}
			if (drawer == null)
			{
				throw new ArgumentNullException("drawer");
			}
			IDictionary<int, IControlDrawer> drawers;
			this.m_DrawerList.TryGetValue(controlType, out drawers);
			if (drawers == null)
			{
				drawers = new Dictionary<int, IControlDrawer>();
				this.m_DrawerList[controlType] = drawers;
			}
			// Indexer assignment replaces any drawer already registered for this type and style
			// instead of throwing.
			drawers[styleId] = drawer;
		}
	}
}
