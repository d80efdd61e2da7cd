using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;

[assembly: AiO.Tests.ForgetMainForm]

namespace AiO.Tests
{
    /// <summary>
    /// Each test starts with no window, as a new process does: the UI dispatcher keeps the first
    /// form it meets for the rest of the process, and the form of an earlier test has no thread
    /// left to run its calls. The shell's form is the dispatcher's window once it is made.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly)]
    public class ForgetMainFormAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            Use(null);
        }

        public static void Use(Form mainForm)
        {
            System.Type type = typeof(Inkjet.Core.Events.DispatcherProxy);
            object dispatcher = mainForm == null ? System.Activator.CreateInstance(type, true)
                : type.GetConstructor(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(Form) }, null).Invoke(new object[] { mainForm });
            type.GetField("m_Dispatcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, dispatcher);
        }
    }

    /// <summary>
    /// Stops the status watcher thread of an AiOPrinters that nothing disposes, whose loop in the
    /// program ends with the process; in the test host the thread would
    /// outlive the test and hold up the unload of the test domain at the end of the run.
    /// </summary>
    public static class PrinterWatcher
    {
        public static void Stop(Inkjet.Hardware.AiOPrinters printers)
        {
            ((Inkjet.Hardware.PrinterStatusWatcher)typeof(Inkjet.Hardware.AiOPrinters).GetField("m_StatusWatcher",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(printers)).StopStatusWatcher();
        }
    }

    /// <summary>
    /// A window thread of its own, as a program's Main has: the test threads are reused, and a
    /// message an earlier test's window left in a thread's queue would end the next modal loop.
    /// The windows the thread leaves open are closed with it.
    /// </summary>
    public static class UiThread
    {
        public static void Run(System.Action action)
        {
            System.Exception error = null;
            var thread = new System.Threading.Thread(() =>
            {
                try { action(); } catch (System.Exception ex) { error = ex; }
                // The thread's windows end with it, as a program's do when it exits.
                foreach (Form form in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    if (!form.InvokeRequired) form.Dispose();
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>
    /// A shell built by ApplicationEngine.Run the way the home center is: its form holds the
    /// workspace, tray and head panels, each made a region.
    /// </summary>
    public class CoreShell : ApplicationEngine
    {
        public readonly SinglePanel Workspace = new SinglePanel();
        public readonly SinglePanel Tray = new SinglePanel();
        public readonly SinglePanel Head = new SinglePanel();
        public readonly System.Collections.Generic.Dictionary<string, IWorkflow> Workflows =
            new System.Collections.Generic.Dictionary<string, IWorkflow>();

        /// <summary>Views registered for the head region before the shell exists.</summary>
        public object HeadView;

        public Form Form { get; private set; }

        protected override void RegisterWorkflows()
        {
            IWorkBench workbench = Container.Resolve<IWorkBench>();
            foreach (var workflow in Workflows)
            {
                workbench.Register(workflow.Key, workflow.Value);
            }
        }

        protected override object CreateShell()
        {
            var regionManager = Container.Resolve<IRegionManager>();
            if (HeadView != null)
            {
                regionManager.RegisterViewWithRegion("HeadRegion", () => HeadView);
            }
            Form = new Form();
            ForgetMainFormAttribute.Use(Form);
            Form.Controls.Add(Workspace);
            Form.Controls.Add(Tray);
            Form.Controls.Add(Head);
            regionManager.CreateRegion(Workspace, "WorkspaceRegion");
            regionManager.CreateRegion(Tray, "PictureTrayRegion");
            regionManager.CreateRegion(Head, "HeadRegion");
            return Form;
        }
    }
}
