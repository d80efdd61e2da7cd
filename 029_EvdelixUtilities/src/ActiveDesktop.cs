/*
 * Creates the Active Desktop COM object and asks it, through IActiveDesktop, to apply a refresh.
 * It then releases the COM reference; if the interface cast yields null, nothing is applied.
 */
namespace Evdelix.Utilities
{
    /// <summary>
    /// 活动桌面操作类
    /// </summary>    
    public class ActiveDesktop
    {
        public static void RefreshDesktop()
        {
            ActiveDesktopInterop activeDeskTopObj = new ActiveDesktopInterop();
            IActiveDesktop objIADesktop = activeDeskTopObj as IActiveDesktop;

            if (objIADesktop != null)
            {
                objIADesktop.ApplyChanges(AD_APPLY.REFRESH);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDeskTopObj);
                activeDeskTopObj = null;
            }

            return;
        }
    }
}
