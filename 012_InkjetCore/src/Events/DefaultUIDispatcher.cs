using System;
using Inkjet.Core.Events;
using System.Windows.Forms;
using System.Diagnostics;

namespace Inkjet.Core.Events
{
    public class DefaultUIDispatcher : IEventUIDispatcher
    {
        /// <summary>
        /// Posts to the process's main window; if there is none or it is not a Form, the call is
        /// dropped.
        /// </summary>
        public void BeginInvoke(Delegate method, object arg)
        {
            IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;
            Form form = Control.FromHandle(handle) as Form;
            // Mono reports no main window handle; the first open form is the main one there.
            if (form == null && Application.OpenForms.Count > 0)
            {
                form = Application.OpenForms[0];
            }
            if (form != null)
            {
                form.BeginInvoke(method, new object[] { arg });
            }
        }
    }
}
