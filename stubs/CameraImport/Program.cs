// Stand-in for: the camera import program Windows Vista and later start for a WIA camera (the
// product config's AiOVistaTransferName, started by 054 WiaUtilites.AcquireFromCamera, e.g. from
// the home center's transfer shutdown task; it may get "/t <title>" and "/b <button text>").
// It imports the first connected camera's pictures into My Pictures through the WIA stand-in
// (stubs/WIA: each sub-folder of $WIA_STUB_ROOT, default <program folder>/WIA, is a camera).
using WIA;

namespace CameraImport
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            ICommonDialog dialog = new CommonDialog();
            Device camera = dialog.ShowSelectDevice(WiaDeviceType.CameraDeviceType, false, false);
            if (camera == null)
            {
                return 1;
            }
            dialog.ShowAcquisitionWizard(camera);
            return 0;
        }
    }
}
