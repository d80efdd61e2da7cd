using System.IO;
using System.Linq;
using Evdelix.Runtime.Serializable;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// Tests for WebInstallXmlParse reading the web installer's key list from a file on disk.
    /// </summary>
    public class EvdelixRuntimeTests
    {
        [Fact]
        public void WebInstallListIsParsedFromTheFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file,
                    "<?xml version='1.0'?><WebInstallXmlParse><WebInstallKeyList>" +
                    "<WebInstallKeyItem RegName='WebInstallerLCID' PropertyName='SpecificLCID' AccessMode='All' />" +
                    "<WebInstallKeyItem RegName='WebInstallerSelOCR' PropertyName='IsOCRSelected' AccessMode='None' />" +
                    "</WebInstallKeyList></WebInstallXmlParse>");
                WebInstallXmlParse parse = new WebInstallXmlParse();

                parse.Deserialize(file);

                Assert.Equal(new[] { "SpecificLCID", "IsOCRSelected" }, parse.WebInstallKeyList.Select(i => i.PropertyName));
                // The file says 'All' and 'None', while the enum names are ReadAndWrite and NONE,
                // so the mapping between the two spellings is what these two lines check.
                Assert.Equal(WebInstallAccessMode.ReadAndWrite, parse.WebInstallKeyList[0].AccessMode);
                Assert.Equal(WebInstallAccessMode.NONE, parse.WebInstallKeyList[1].AccessMode);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BrokenFileFallsBackToTheBuiltInList()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<WebInstallXmlParse><WebInstallKeyList><WebInstallKeyItem");
                WebInstallXmlParse parse = new WebInstallXmlParse();

                parse.Deserialize(file);

                // A file that is not well-formed XML must leave the list equal to the built-in
                // default list. The lists are compared as RegName=PropertyName strings rather than
                // as item objects.
                Assert.Equal(new WebInstallItemDefaultList().DefaultList.Select(i => i.RegName + "=" + i.PropertyName),
                             parse.WebInstallKeyList.Select(i => i.RegName + "=" + i.PropertyName));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
