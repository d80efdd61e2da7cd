using System.IO;
using System.Linq;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Inkjet.HomeCenter;
using Inkjet.Tray;
using Stubs.Taskbar;
using Xunit;

namespace AiO.Tests
{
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
