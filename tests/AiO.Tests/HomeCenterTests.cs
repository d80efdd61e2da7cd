using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Navigation;
using Inkjet.Core.Packages;
using Inkjet.HeaderBar.Winform;
using Inkjet.Core.Tray;
using Inkjet.HomeCenter;
using Inkjet.HomeCenter.Winform;
using Inkjet.Tray;
using Stubs.Taskbar;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The home center's shell as AppEngine.CreateShell builds it: the ContainerForm with its four
    /// regions, registered as the "MainForm".
    /// </summary>
    public class HomeShell : ApplicationEngine
    {
        public ContainerForm Form { get; private set; }

        protected override object CreateShell()
        {
            Form = new ContainerForm();
            Container.Register<Control>("MainForm", Form);
            Container.Register<IScrollManager>(Form);
            Container.Resolve<IPackageManager>().StartUp();
            return Form;
        }
    }

    [Collection("Inkjet.Core")]
    public class HomeCenterTests
    {
        private static MediaElement Element(string name)
        {
            return new ImageMediaFile(name, "/tmp/" + name).CreateMediaElement();
        }

        /// <summary>
        /// The tray view's model follows the picture tray: selection text, select all, remove
        /// selected and remove all.
        /// </summary>
        [Fact]
        public void TrayModelSelectsAndRemovesThroughItsCommands()
        {
            var shell = new CoreShell();
            shell.Run();
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            tray.RemoveAll();
            tray.MultiSelect = true;
            tray.TrayStatusTextFormat = "{0} of {1} selected";
            var model = new TrayViewPresentationModel(tray, SourceMediaType.ImageSource);

            MediaElement a = Element("a.jpg"), b = Element("b.jpg"), c = Element("c.jpg");
            tray.AddRange(new[] { a, b, c });
            Assert.True(model.RemoveAllEnable);
            Assert.False(model.RemoveSelectedEnable);

            model.SelectAllCommand.Execute(null);
            Assert.True(model.IsAllSelected);
            Assert.Equal("3 of 3 selected", model.Text);

            tray.Deselect(a);
            Assert.False(model.IsAllSelected);
            Assert.Equal("2 of 3 selected", model.Text);

            model.RemoveSelectedCommand.Execute(null);
            Assert.Equal(new[] { a }, tray.MediaElements.ToArray());

            model.RemoveAllCommand.Execute(null);
            Assert.Equal(0, tray.MediaElements.Count);
            Assert.False(model.RemoveAllEnable);
        }

        /// <summary>
        /// Starts the shell with the packages of the program's own appCore section.
        /// </summary>
        private static HomeShell StartHomeCenter()
        {
            string folder = Path.Combine(Path.GetTempPath(), "homecenter-tests");
            Directory.CreateDirectory(folder);
            string exe = Path.Combine(folder, "AiOHomeCenter.exe");
            File.WriteAllText(exe, "");
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "004_InkjetHomeCenter", "App.config"), exe + ".config", true);
            Inkjet.Configuration.ConfigurationManager.ExePath = exe;
            var shell = new HomeShell();
            shell.Run();
            return shell;
        }

        /// <summary>
        /// The header bar package loads from the program's package list into the head region and
        /// shows the navigation text each page sets.
        /// </summary>
        [Fact]
        public void HeaderShowsTheNavigationText()
        {
            HomeShell shell = StartHomeCenter();
            var header = (HeaderBarView)ServiceLocator.Current.GetService<Control>("HeaderBarView");
            Assert.Same(shell.Form, header.FindForm());

            ServiceLocator.Current.GetService<IHeaderService>().NavigationText = "Scan";
            Assert.Equal("Scan", header.NavigateText);
            shell.Form.Dispose();
        }

        /// <summary>
        /// The main window opens where it was closed.
        /// </summary>
        [Fact]
        public void MainWindowKeepsItsPosition()
        {
            var first = new HomeShell();
            first.Run();
            first.Form.Show();
            first.Form.Location = new Point(40, 30);
            first.Form.Close();

            var second = new HomeShell();
            second.Run();
            Assert.Equal(FormStartPosition.Manual, second.Form.StartPosition);
            Assert.Equal(new Point(40, 30), second.Form.Location);
            second.Form.Dispose();
        }

        /// <summary>
        /// -CreateJumpList puts one task per start-up command in the jump list; -ClearJumpList
        /// takes them out.
        /// </summary>
        [Fact]
        public void JumpListTasksStartTheWorkflows()
        {
            JumpListCreator.Instance.AddTasks();
            var tasks = new TaskbarJumpList("AiOHomeCenter").Tasks;
            Assert.Equal(new[] { "-Edit", "-VideoPrinting", "-ThreeDPrinting", "-Scan", "-Tools", "-OrderSupplies", "-CloudPrintingSetup" },
                tasks.Select(t => t.Arguments).ToArray());

            JumpListCreator.Instance.RemoveTasks();
            Assert.False(File.Exists(new TaskbarJumpList("AiOHomeCenter").FilePath));
        }
    }
}
