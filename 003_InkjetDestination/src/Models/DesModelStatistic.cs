/*
 * Maps the workbench's current workflow, obtained through ServiceLocator, to a PictureSource for
 * save statistics. It does this by comparing the workflow with those registered as Scan, Edit and
 * VideoPrinting. No current workflow, or one matching none of the three, yields Edit.
 */
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.DeviceSettings;

namespace Inkjet.Destination.Models
{
    class DesModelStatistic
    {
        public static PictureSource GetPictureSource()
        {
            PictureSource source = PictureSource.Edit;
            var worbench = ServiceLocator.Current.GetService<IWorkBench>();

            if (worbench.CurrentWorkflow == null)
            {
                return source;
            }

            if (worbench.GetWorkflow("Scan") == worbench.CurrentWorkflow)
            {
                source = PictureSource.Scan;
            }
            else if (worbench.GetWorkflow("Edit") == worbench.CurrentWorkflow)
            {
                source = PictureSource.Edit;
            }
            else if (worbench.GetWorkflow("VideoPrinting") == worbench.CurrentWorkflow)
            {
                source = PictureSource.VideoPrinting;
            }

            return source;
        }
    }
}
