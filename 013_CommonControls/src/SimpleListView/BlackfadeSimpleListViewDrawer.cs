/*
 * Drawer whose Draw is empty, so it paints nothing for the control.
 */
namespace CommonControls.SimpleListView {
  public class BlackfadeSimpleListViewDrawer : IControlDrawer {
    public void Draw(IPresentationSeparated control, PresentationArgs args) {
    }
  }
}
