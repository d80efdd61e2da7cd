using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Localization;
using Inkjet.Printing;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// This class shares the "ProductConfig" collection, so xUnit never runs it in parallel with
    /// other tests that load the shipped configuration or change process-wide state.
    /// </summary>
    [Collection("ProductConfig")]
    public class LocalizationTests
    {
        public LocalizationTests()
        {
            ShippedConfig.Load();
        }

        [Fact]
        public void ResourceReferencesResolveThroughTheRegisteredManagers()
        {
            // A known <<name>> is replaced. An unknown one is left exactly as written, without
            // being dropped and without an exception.
            string title = ProductResourceService.Instance.ResolveString("<<VELNETOAiOHomeCenter>> - <<NoSuchResource>>");

            Assert.Equal("Velneto AiO Home Center - <<NoSuchResource>>", title);
        }

        [Fact]
        public void MonitoredControlsAreLocalizedAndStayLocalized()
        {
            using (Form form = new Form())
            {
                Label label = new Label { Text = "<<PhotoTransferTitle>> ([BrandName])" };
                form.Controls.Add(label);

                UILocalizationService.Instance.Monitor(form);
                Assert.Equal("Photo Transfer (Velneto)", label.Text);

                // This label is added and the first one is changed only after Monitor. That proves
                // the monitor handles controls added later and Text set later.
                Label added = new Label { Text = "<<ProductName>>" };
                form.Controls.Add(added);
                label.Text = "<<OtherPrograms>>";

                Assert.Equal("Home Center", added.Text);
                Assert.Equal("Other Programs", label.Text);
            }
        }

        [Fact]
        public void EnumMembersGetTheirDisplayNamesForTheCulture()
        {
            // CurrentUICulture belongs to the thread and outlives the test, so the finally block
            // always puts the old value back.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");

                Item item = LocalizeTypes.GetItem(typeof(PaperTray), PaperTray.Bottom);

                Assert.Equal("Bottom Tray", item.FriendlyName);
                Assert.Equal(PaperTray.Bottom, item.Value);
                Assert.Equal(2, LocalizeTypes.GetItemsFromXml(typeof(PaperTray)).Count);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
