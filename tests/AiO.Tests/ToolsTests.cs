using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Essentials.Package;
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Flickr;
using Inkjet.HomeCenter.Workflow;
using Inkjet.Tools;
using Xunit;

namespace AiO.Tests
{
    /// <summary>057's Tools package (the Home Center settings page) and 016's FileOperator, the
    /// path checks the settings pages run before saving.</summary>
    [Collection("ProductConfig")]
    public class ToolsTests
    {
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void HomeCenterSettingsOkSavesWhatTheSettingsPanelsChanged()
        {
            var settings = new HomeCenterSettingsWorkflow();
            var shell = new CoreShell();
            shell.Workflows.Add("Tools", new ToolsDocumentWorkflow());
            shell.Workflows.Add("HomeCenterSettingsWorkflow", settings);
            shell.Run();
            new ToolsPackage().SetUp(shell.Container);
            new FlickrPackage().SetUp(shell.Container);
            FlickrMediaSource source = shell.Container.Resolve<FlickrMediaSource>();

            ServiceLocator.Current.GetService<IWorkBench>().StartWorkflow("HomeCenterSettingsWorkflow");
            Assert.IsType<HomeCenterSettingsForm>(shell.Workspace.Controls[0]);
            FlickrSettingsPanel panel = Find<FlickrSettingsPanel>(shell.Workspace);
            CheckBox show = panel.Controls.Find("m_ShowFlickrCheckbox", true).OfType<CheckBox>().First();
            bool wanted = !show.Checked;
            show.Checked = wanted;
            settings.Pages["HCSettings"].FinishCommand.Execute(settings);

            Assert.False(settings.IsRunning);
            Assert.Equal(wanted, source.Enable);
            show.Checked = !wanted;
            panel.SaveSetting();

            ServiceLocator.Current.GetService<IWorkBench>().StartWorkflow("HomeCenterSettingsWorkflow");
            settings.Pages["HCSettings"].CancelCommand.Execute(settings);
            Assert.False(settings.IsRunning);
            shell.Form.Dispose();
        }

        [Fact]
        public void AMissingFolderIsRefusedBeforeAnyOtherCheck()
        {
            string missing = Path.Combine(Path.GetTempPath(), "aio-tools-missing", "folder");

            Assert.Throws<ExceptionInvalidFolderPath>(() => FileOperator.ValidateSaveFilePathAndName(missing, "scan", 3));
        }

        [Fact]
        public void AReadOnlyFolderIsRefusedAndAWritableOneTakesAShortName()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aio-tools-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Assert.True(FileOperator.ValidateSaveFilePathAndName(folder, "scan", 3));
                Assert.Throws<ExceptionFullPathTooLong>(() => FileOperator.ValidateSaveFilePathAndName(folder, new string('a', 260), 3));
                new DirectoryInfo(folder).Attributes |= FileAttributes.ReadOnly;
                Assert.Throws<ExceptionFolderIsReadonly>(() => FileOperator.ValidateSaveFilePathAndName(folder, "scan", 3));
            }
            finally
            {
                new DirectoryInfo(folder).Attributes &= ~FileAttributes.ReadOnly;
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void ANameWithAnInvalidCharacterOrOnlyBlanksIsRefused()
        {
            Assert.False(FileOperator.IsValidFileName("scan" + Path.GetInvalidFileNameChars()[0] + "1"));
            Assert.False(FileOperator.IsValidFileName("   "));
            Assert.True(FileOperator.IsValidFileName("scan 1"));
        }
    }
}
