using System.IO;
using Essentials.Package;
using Xunit;

namespace AiO.Tests
{
    /// <summary>FileOperator (016): the path checks the settings pages run before saving.</summary>
    public class ToolsTests
    {
        [Fact]
        public void AMissingFolderIsRefusedBeforeAnyOtherCheck()
        {
            string missing = Path.Combine(Path.GetTempPath(), "aio-tools-missing", "folder");

            Assert.Throws<ExceptionInvalidFolderPath>(() => FileOperator.ValidateSaveFilePathAndName(missing, "scan", 3));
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
