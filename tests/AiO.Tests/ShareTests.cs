using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Regions;
using Inkjet.Core.Tray;
using Inkjet.Destination.IO;
using Microsoft.Win32;
using Xunit;
using Image = Inkjet.Core.Media.Image;

namespace AiO.Tests
{
    /// <summary>
    /// Send to the online gallery (043, against stubs/GalleryServer), the online documents (056,
    /// against the GData documents stand-in) and the photo organizer (018, against the
    /// ZenviTro.EasyShare stand-in), each wired as its package wires it.
    /// </summary>
    [Collection("ProductConfig")]
    public class ShareTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "aio-share-" + Guid.NewGuid().ToString("N"));

        public ShareTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_Folder, true); } catch (IOException) { }
        }

        private Image Picture(string name, Color color)
        {
            string path = Path.Combine(m_Folder, name + ".png");
            using (Bitmap bitmap = new Bitmap(60, 40))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(color); }
                bitmap.Save(path, ImageFormat.Png);
            }
            return new Image(name, path);
        }

        /// <summary>A running shell whose tray holds the pictures, with the regions the send-to
        /// packages add their panels to.</summary>
        private static CoreShell Shell(params Image[] pictures)
        {
            var shell = new CoreShell();
            shell.Run();
            var regions = ServiceLocator.Current.GetService<IRegionManager>();
            foreach (string name in new[] { "DestinationMethodRegion", "HCSettingsRegion" })
            {
                var panel = new SinglePanel();
                shell.Form.Controls.Add(panel);
                regions.CreateRegion(panel, name);
            }
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            tray.AddRange(pictures);
            tray.SelectAll();
            return shell;
        }

        private static ApplicationSettingsBase Settings(Type packageType)
        {
            Type type = packageType.Assembly.GetType(packageType.Namespace + ".Properties.Settings");
            return (ApplicationSettingsBase)type.GetProperty("Default", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void GalleryBrowsesTheSavedAccountsAlbumsAndSendsTheTrayToANewAlbum()
        {
            string root = Path.Combine(m_Folder, "gallery");
            Directory.CreateDirectory(Path.Combine(root, "ann", "Trips"));
            using (Bitmap trip = new Bitmap(300, 200))
            {
                using (Graphics g = Graphics.FromImage(trip)) { g.Clear(Color.Green); }
                trip.Save(Path.Combine(root, "ann", "Trips", "lake.jpg"), ImageFormat.Jpeg);
            }
            using (var server = new Stubs.GalleryServer.GalleryServer("http://127.0.0.1:8766/", root))
            {
                server.Start();
                var settings = Settings(typeof(Inkjet.FenriRel.FenriRelPackage));
                settings["FenriRelUserId"] = "ann";
                settings["FenriRelPassword"] = Inkjet.Utilities.EncryptUtility.Encrypt("secret");
                settings["FenriRelConfigured"] = true;
                CoreShell shell = Shell(Picture("red", Color.Red), Picture("blue", Color.Blue));
                new Inkjet.FenriRel.FenriRelPackage().SetUp(ServiceLocator.Current.GetService<IAiOContainer>());

                MediaSource source = ServiceLocator.Current.GetService<MediaCenter>().Sources.OfType<Inkjet.FenriRel.FenriRelMediaSource>().Single();
                MediaFolder albums = source.Libraries[0].Root;
                Assert.True(albums.RefreshSubFolders());
                Assert.Equal(new[] { "Trips" }, albums.SubFolders.Select(f => f.Name));
                MediaFolder trips = albums.SubFolders[0];
                trips.BrowseMedias();
                MediaFile lake = trips.MediaFiles.Last();
                double zoom;
                lake.Thumbnail = lake.CreateThumbnail(MediaFile.ThumbnailSize, out zoom);
                Assert.NotNull(lake.Thumbnail);
                MediaElement download = lake.CreateMediaElement();
                download.ElementSource.Transfer(download);
                using (Bitmap photo = download.ElementSource.GetBitmap(download))
                    Assert.Equal(new Size(300, 200), photo.Size);

                var images = ServiceLocator.Current.GetService<IMediaElementTray>().SelectedMediaElements.OfType<Image>().ToList();
                // As the panel's Send does: the progress dialog closes itself when the (fast) upload ends.
                Type managerType = typeof(Inkjet.FenriRel.FenriRelPackage).Assembly.GetType("Inkjet.FenriRel.FenriRelManager");
                object manager = managerType.GetField("Instance").GetValue(null);
                object[] args = { images, null, "Beach", true };
                Dictionary<Image, string> ids = null;
                UiThread.Run(() => ids = (Dictionary<Image, string>)managerType.GetMethod("SendToGallery").Invoke(manager, args));
                Assert.Equal(2, ids.Count);
                Assert.False(string.IsNullOrEmpty((string)args[1]));
                string[] sent = Directory.GetFiles(Path.Combine(root, "ann", "Beach"), "*.jpg");
                Assert.Equal(2, sent.Length);
                using (var photo = new Bitmap(sent.Single(f => Path.GetFileName(f).StartsWith("red"))))
                    Assert.True(photo.GetPixel(30, 20).R > 200);
                shell.Form.Dispose();
            }
        }

        [Fact]
        public void GallerySignInWithAnAccountTheServiceDoesNotHaveIsRefused()
        {
            using (var server = new Stubs.GalleryServer.GalleryServer("http://127.0.0.1:8766/", Path.Combine(m_Folder, "gallery")))
            {
                server.Start();
                Assert.Throws<Inkjet.FenriRel.Api.GalleryInvalidUserIdException>(() => Inkjet.FenriRel.FenriRelService.Default.Login("nobody", "secret"));
            }
        }

        [Fact]
        public void GalleryDefaultCountryOfACanadianUserIsTheTwoLetterCode()
        {
            // The GetUserGeoID stand-in takes the nation from the POSIX locale.
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            Environment.SetEnvironmentVariable("LC_ALL", "en_CA.UTF-8");
            try
            {
                Type managerType = typeof(Inkjet.FenriRel.FenriRelPackage).Assembly.GetType("Inkjet.FenriRel.FenriRelManager");
                object manager = managerType.GetField("Instance").GetValue(null);
                Assert.Equal("CA", managerType.GetMethod("GetDefaultCountry", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", locale);
            }
        }

        [Fact]
        public void DocumentsUploadTheTrayIntoANewFolderAndRefuseAFileOver2MB()
        {
            string webPhotos = Environment.GetEnvironmentVariable("AIO_WEB_PHOTOS");
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", Path.Combine(m_Folder, "web"));
            CoreShell shell = Shell(Picture("red", Color.Red), Picture("blue", Color.Blue));
            var package = new Inkjet.GoogleDoc.GoogleDocPackage();
            ((Inkjet.Core.Packages.IPackage)package).SetUp(ServiceLocator.Current.GetService<IAiOContainer>());
            var manager = Inkjet.GoogleDoc.GoogleDocManager.Instance;
            // The manager is made once per process and takes the tray then; in the program there is
            // one tray, here an earlier test's shell may have had its own.
            typeof(Inkjet.GoogleDoc.GoogleDocManager).GetMethod("InitializeMediaTray", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(manager, null);
            manager.Login("dora@example.org", "secret");

            manager.Upload("Receipts", false);
            string folder = Path.Combine(m_Folder, "web", "GoogleDocs", "dora@example.org", "Receipts");
            Assert.Equal(new[] { "blue.jpg", "red.jpg" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(2, manager.FinishedImageCount);

            string big = Path.Combine(m_Folder, "big.jpg");
            File.WriteAllBytes(big, new byte[2200000]);
            var refused = Assert.Throws<ArgumentOutOfRangeException>(() => manager.UploadFile(big, null, "image/jpeg", true));
            Assert.Equal("FileSize", refused.ParamName);
            shell.Form.Dispose();
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", webPhotos);
        }

        [Fact]
        public void DocumentsUploadByFolderNameStopsWhenTheLoginIsCancelled()
        {
            // The session check asks for a network interface first; with none and no main window it
            // waits for one.
            if (!Inkjet.Utilities.InternetStatus.IsConnectedToInternet()) return;
            string webPhotos = Environment.GetEnvironmentVariable("AIO_WEB_PHOTOS");
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", Path.Combine(m_Folder, "web"));
            CoreShell shell = Shell(Picture("red", Color.Red));
            var manager = Inkjet.GoogleDoc.GoogleDocManager.Instance;
            typeof(Inkjet.GoogleDoc.GoogleDocManager).GetMethod("InitializeMediaTray", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            manager.ApplicationName = "AiO.Tests";
            // Signed out: no credentials.
            manager.Logout();
            // The login is answered by a cancel alone: a send panel an earlier test left would show
            // its login dialog and wait.
            FieldInfo loginNeeded = typeof(Inkjet.GoogleDoc.GoogleDocManager).GetField("LoginNeededInEdit", BindingFlags.Instance | BindingFlags.NonPublic);
            object panelsLogin = loginNeeded.GetValue(manager);
            loginNeeded.SetValue(manager, new EventHandler((s, e) => { throw new Exception("Cancel login"); }));
            int started = 0;
            EventHandler<Inkjet.GoogleDoc.SendToGoogleDocProgressChangedEventArgs> folderStarted = (s, e) => started++;
            manager.UploadStarted += folderStarted;
            try
            {
                Assert.Throws<Google.GData.Client.AuthenticationException>(() => manager.Upload("Receipts", false));
                Assert.Equal(0, started);
            }
            finally
            {
                loginNeeded.SetValue(manager, panelsLogin);
                manager.UploadStarted -= folderStarted;
                shell.Form.Dispose();
                Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", webPhotos);
            }
        }

        [Fact]
        public void DocumentsSignedOutNoLongerListTheAccountsFolders()
        {
            string webPhotos = Environment.GetEnvironmentVariable("AIO_WEB_PHOTOS");
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", Path.Combine(m_Folder, "web"));
            var manager = Inkjet.GoogleDoc.GoogleDocManager.Instance;
            manager.ApplicationName = "AiO.Tests";
            manager.Login("dora@example.org", "secret");
            manager.Logout();
            Directory.CreateDirectory(Path.Combine(m_Folder, "web", "GoogleDocs", "dora@example.org", "Taxes"));

            manager.UpdateDocList();
            Assert.DoesNotContain(manager.AllFolders, folder => folder.Title == "Taxes");
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", webPhotos);
        }

        [Fact]
        public void OrganizerListsItsAlbumsAsASourceSendsToANewAlbumAndRefusesThatNameAgain()
        {
            string albums = Path.Combine(m_Folder, "easyshare");
            Directory.CreateDirectory(Path.Combine(albums, "Family"));
            string easyShareAlbums = Environment.GetEnvironmentVariable("AIO_EASYSHARE_ALBUMS");
            Environment.SetEnvironmentVariable("AIO_EASYSHARE_ALBUMS", albums);
            File.WriteAllText(Path.Combine(m_Folder, "EasyShare.exe"), string.Empty);
            const string key = @"SOFTWARE\Velneto\Velneto EasyShare software";
            using (RegistryKey installed = Registry.LocalMachine.CreateSubKey(key))
            {
                installed.SetValue("InstallDir", m_Folder);
                installed.SetValue("Exe", "EasyShare.exe");
                installed.SetValue("ProductVersion", "7.0");
            }
            try
            {
                CoreShell shell = Shell(Picture("red", Color.Red), Picture("blue", Color.Blue));
                new Inkjet.EasyShare.EasySharePackage().SetUp(ServiceLocator.Current.GetService<IAiOContainer>());
                Assert.True(Inkjet.EasyShare.EasySharePlatform.Instance.Initialized);
                MediaSource source = ServiceLocator.Current.GetService<MediaCenter>().Sources.OfType<Inkjet.EasyShare.EasyShareMediaSource>().Single();
                MediaFolder root = source.Libraries[0].Root;
                Assert.True(root.RefreshSubFolders());
                Assert.Equal(new[] { "Family" }, root.SubFolders.Select(f => f.Name));

                var images = ServiceLocator.Current.GetService<IMediaElementTray>().SelectedMediaElements.OfType<Image>().ToList();
                var send = new Inkjet.EasyShare.SendToEasyShareAlbumAction
                {
                    EssPlatform = Inkjet.EasyShare.EasySharePlatform.Instance, AlbumName = "Party", CreateNewAlbum = true,
                };
                send.Execute(images);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(albums, "Party"), "*.jpg").Length);
                Assert.Throws<ExceptionAlbumAlreadyExist>(() => send.Execute(images));
                shell.Form.Dispose();
            }
            finally
            {
                try { Registry.LocalMachine.DeleteSubKey(key, false); } catch (IOException) { }
                Environment.SetEnvironmentVariable("AIO_EASYSHARE_ALBUMS", easyShareAlbums);
            }
        }

        /// <summary>Cancel on the gallery upload's progress dialog asks the upload to stop and keeps the
        /// dialog open until the upload reports the cancel (it closed at once, and the upload went on);
        /// an upload that ends well closes it with OK (under Mono, setting DialogResult raises FormClosing).</summary>
        [Fact]
        public void GalleryUploadCancelAsksTheUploadToStopAndWaitsForIt()
        {
            bool asked = false, openUntilCancelled = false;
            Func<bool, DialogResult> upload = cancel =>
            {
                DialogResult result = DialogResult.None;
                UiThread.Run(() =>
                {
                    using (var form = new Inkjet.FenriRel.SendToGalleryProgressForm())
                    {
                        form.InitializeProgress(2, false);
                        form.OperationCancelled += (s, e) => asked = true;
                        form.Shown += (s, e) =>
                        {
                            if (cancel)
                            {
                                ((Button)form.CancelButton).PerformClick();
                                Application.DoEvents();
                                openUntilCancelled = form.Visible;
                            }
                            form.OnOperationCompleted(new Inkjet.FenriRel.SendToGalleryCompletedEventArgs(null, cancel, null));
                        };
                        result = form.ShowDialog();
                    }
                });
                return result;
            };
            Assert.Equal(DialogResult.OK, upload(false));
            Assert.False(asked);
            Assert.Equal(DialogResult.Cancel, upload(true));
            Assert.True(asked);
            Assert.True(openUntilCancelled);
        }
    }
}
