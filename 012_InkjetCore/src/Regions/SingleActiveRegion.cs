/*
 * Activating a view deactivates every other entry, activates the last entry holding that view, and
 * leaves none active for an unregistered view.
 */
namespace Inkjet.Core.Regions
{
	public class SingleActiveRegion:DefaultRegion
	{
		public override void Activate(object view)
		{
			IViewInfo firstActiveView = null;
			foreach (IViewInfo viewInfo in ViewInfoCollection)
			{
				if (viewInfo.View != view)
				{
					viewInfo.IsActive = false;
				}
				else
				{
					firstActiveView = viewInfo;
				}
			}

			if (firstActiveView != null)
			{
				firstActiveView.IsActive = true;
			}
		}
	}
}
