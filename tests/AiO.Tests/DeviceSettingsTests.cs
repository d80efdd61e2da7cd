using System;
using System.IO;
using Inkjet.DeviceSettings;
using Inkjet.Utilities;
using Xunit;

namespace AiO.Tests
{
    /// <summary>Scan-to-file settings XML (041) as the scan settings page writes and reads it.</summary>
    public class DeviceSettingsTests : IDisposable
    {
        private readonly string m_Folder;
        private readonly string m_File;

        public DeviceSettingsTests()
        {
            // Each instance works on its own copy of the shipped file, so changes never reach
            // bin/Data.
            m_Folder = Path.Combine(Path.GetTempPath(), "aio-devicesettings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Folder);
            m_File = Path.Combine(m_Folder, "ScanData.en-US.xml");
            // The shipped data file, as the build copies it to bin/Data.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ScanData.en-US.xml"), m_File);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void ScanSettingsAreWrittenAndReadBack()
        {
            // The copied file is the untouched shipped data, whose picture base name is "Picture".
            ScanSettingsToFile settings = DeviceSettings.GetScanSettings(m_File);
            Assert.Equal("Picture", settings.PictureBaseName);

            settings.PictureBaseName = "Holiday";
            settings.PictureLocation = m_Folder;
            settings.PictureResolution = 600;
            settings.PictureFileType = FileFormatPicEnum.TIFF;
            settings.DocumentScanAs = ScanAs.GrayscaleDocument;
            settings.DocumentSaveInNewFolder = true;
            DeviceSettings.SetScanSettings(settings, m_File);

            ScanSettingsToFile read = DeviceSettings.GetScanSettings(m_File);
            Assert.Equal("Holiday", read.PictureBaseName);
            Assert.Equal(m_Folder, read.PictureLocation);
            Assert.Equal(600, read.PictureResolution);
            Assert.Equal(FileFormatPicEnum.TIFF, read.PictureFileType);
            Assert.Equal(ScanAs.GrayscaleDocument, read.DocumentScanAs);
            Assert.True(read.DocumentSaveInNewFolder);
            Assert.Contains("<PictureBaseName>Holiday</PictureBaseName>", File.ReadAllText(m_File));
        }

        [Fact]
        public void ScanSettingsSavedWhileAnotherProgramHoldsTheFileLeaveItAsItWas()
        {
            ScanSettingsToFile settings = DeviceSettings.GetScanSettings(m_File);
            string text = File.ReadAllText(m_File);
            settings.PictureBaseName = "Holiday";
            // FileShare.Read lets others read but not write, so SetScanSettings cannot write. It
            // must return without throwing and leave the file byte for byte as it was.
            using (File.Open(m_File, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                DeviceSettings.SetScanSettings(settings, m_File);
            }
            Assert.Equal(text, File.ReadAllText(m_File));
        }

        [Fact]
        public void WithoutOcrADocumentPdfChoiceReadsAsJpegWithoutOcr()
        {
            // This precondition matters: with OCR installed, the PDF choice would not be changed
            // on reading.
            Assert.False(Installed.Ocr());

            ScanSettingsToFile settings = DeviceSettings.GetScanSettings(m_File);

            // Reading maps the stored PDF choice to JPEG with no OCR, but does not write that
            // change back to the file.
            Assert.Equal(FileFormatDocEnum.JPEG, settings.DocumentFileType);
            Assert.Equal(OCRType.NONE, settings.DocumentOcrType);
            // The file keeps the choice: the OCR state did not change since it was written.
            Assert.Contains("<DocumentFileType>PDF</DocumentFileType>", File.ReadAllText(m_File));
        }
    }
}
