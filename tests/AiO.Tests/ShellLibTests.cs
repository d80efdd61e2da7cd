using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ShellLib;
using Xunit;

namespace AiO.Tests
{
    /// <summary>030 ShellLib through the shell stand-in (stubs/native/shell32).</summary>
    public class ShellLibTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "shelllib-" + Guid.NewGuid().ToString("N"));

        public ShellLibTests()
        {
            // a9 and a10 check numeric order; ".hidden", starting with a dot, is the one the
            // listing reports as hidden.
            foreach (string sub in new[] { "b", "a10", "a9", ".hidden" })
            {
                Directory.CreateDirectory(Path.Combine(m_Dir, sub));
            }
            File.WriteAllText(Path.Combine(m_Dir, "archive.zip"), "PK");
            // note9 and note10 check numeric order among files.
            File.WriteAllText(Path.Combine(m_Dir, "note10.txt"), "x");
            File.WriteAllText(Path.Combine(m_Dir, "note9.txt"), "x");
            // A real PNG, so its Type reads "PNG File".
            using (var bmp = new Bitmap(200, 100))
            {
                bmp.Save(Path.Combine(m_Dir, "photo.png"), ImageFormat.Png);
            }
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void FolderListsItsSubFoldersAndFilesInNameOrder()
        {
            using (var folder = new ShellItem(m_Dir))
            {
                Assert.True(folder.IsFolder);
                Assert.Equal(m_Dir, folder.Path);
                Assert.Equal(Path.GetFileName(m_Dir), folder.Name);
                Assert.Equal(Path.GetDirectoryName(m_Dir), folder.Parent.Path);

                // Nothing is listed before ExpandFolders. SkipAllInvalidSubFolders also drops
                // archive.zip, leaving only the four real folders.
                folder.ExpandFolders(IntPtr.Zero, false);
                folder.SkipAllInvalidSubFolders();
                // '.' sorts first, and a9 comes before a10 because runs of digits compare by
                // value.
                Assert.Equal(new[] { ".hidden", "a9", "a10", "b" }, folder.SubFolders.Select(s => s.Name));
                Assert.True(folder.SubFolders[0].IsHidden);

                folder.ExpandFiles(IntPtr.Zero, false);
                // The zip file is a (compressed) folder item, which sorts before plain files.
                Assert.Equal(new[] { "archive.zip", "note9.txt", "note10.txt", "photo.png" }, folder.SubFiles.Select(s => s.Name));
                Assert.Equal("PNG File", folder.SubFiles[3].Type);
            }
        }

        [Fact]
        public void CompressedFoldersAreListedUntilSkipped()
        {
            using (var folder = new ShellItem(m_Dir))
            {
                folder.ExpandFolders(IntPtr.Zero, false);
                Assert.Contains(folder.SubFolders, s => s.Name == "archive.zip");
                folder.SkipCompressedSubFolders();
                Assert.DoesNotContain(folder.SubFolders, s => s.Name == "archive.zip");
            }
        }

        [Fact]
        public void DesktopSkipsRecycleBinAndControlPanel()
        {
            using (var desktop = ShellItem.GetShellItem(ShellItem.SpecialFolder.Desktop))
            {
                // The desktop is the root, so it has no parent.
                Assert.Null(desktop.Parent);
                desktop.ExpandFolders(IntPtr.Zero, false);
                // Control Panel is listed until the skip, while My Computer stays.
                Assert.Contains(desktop.SubFolders, s => s.Path == ShellItem.ControlPanelPath);
                desktop.SkipAllInvalidSubFolders();
                Assert.DoesNotContain(desktop.SubFolders, s => s.Path == ShellItem.ControlPanelPath);
                Assert.DoesNotContain(desktop.SubFolders, s => s.Equals(ShellItem.RecycleBinItem));
                Assert.Contains(desktop.SubFolders, s => s.Path == ShellItem.MyComputerPath);
            }
        }

        [Fact]
        public void ThumbnailOfAFileThatIsNoImageFails()
        {
            Assert.Throws<System.Runtime.InteropServices.COMException>(
                () => ShellItem.GetThumbnail(Path.Combine(m_Dir, "note9.txt"), new Size(64, 64)));
        }

        [Fact]
        public void MissingPathIsRejected()
        {
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => new ShellItem(Path.Combine(m_Dir, "missing")));
        }

        [Fact]
        public void FilenameComparerOrdersRunsOfDigitsByValue()
        {
            // "img", a prefix of every other name, sorts first.
            var names = new List<string> { "img10.jpg", "img9.jpg", "img010b.jpg", "img010a.jpg", "img", "img2.jpg" };
            names.Sort(new FilenameComparer());
            // Equal numbers ("010", "10") go on with the next character; '.' sorts before letters.
            Assert.Equal(new[] { "img", "img2.jpg", "img9.jpg", "img10.jpg", "img010a.jpg", "img010b.jpg" }, names);

            // true reverses the order.
            names.Sort(new FilenameComparer(true));
            Assert.Equal("img010b.jpg", names[0]);
            Assert.Equal("img", names[names.Count - 1]);
        }
    }
}
