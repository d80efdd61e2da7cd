using Inkjet.HomeCenter.Properties;

namespace Inkjet.HomeCenter.Winform
{
    /// <summary>
    /// The home center's splash window: the common splash form with the home center picture.
    /// </summary>
    public class SplashForm : CommonControls.Splash.SplashForm
    {
        public SplashForm()
            : base(Resources.HomeCenterSplash)
        {
        }
    }
}
