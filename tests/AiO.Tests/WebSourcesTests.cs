using System;
using System.Drawing;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Inkjet.Core.Media;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The four online photo sources against their stand-ins: an account folder of albums under
    /// $AIO_WEB_PHOTOS/&lt;Service&gt;, a token stored in the package's settings as a former sign-in left
    /// it; browsing the source resumes that session, lists the albums and downloads a photo.
    /// </summary>
    [Collection("ProductConfig")]
    public class WebSourcesTests : IDisposable
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "aio-web-photos-" + Guid.NewGuid().ToString("N"));

        static WebSourcesTests()
        {
            Environment.SetEnvironmentVariable("AIO_WEB_PHOTOS", Root);
        }

        public void Dispose()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        /// <summary>Makes the account's albums and a token the stand-in issued earlier.</summary>
        private static string Account(string service, string account)
        {
            string folder = Path.Combine(Root, service, account);
            foreach (var album in new[] { "Holidays", "Garden" })
            {
                Directory.CreateDirectory(Path.Combine(folder, album));
                using (var bitmap = new Bitmap(64, 48))
                {
                    using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(album == "Garden" ? Color.Green : Color.Blue); }
                    bitmap.Save(Path.Combine(folder, album, album.ToLower() + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            string token = Guid.NewGuid().ToString("N");
            File.AppendAllText(Path.Combine(Root, service, "tokens.txt"), token + "\t" + account + Environment.NewLine);
            return token;
        }

        /// <summary>The package's user settings (its Properties.Settings is internal).</summary>
        private static ApplicationSettingsBase Settings(MediaSource source)
        {
            Type type = source.GetType().Assembly.GetType(source.GetType().Namespace + ".Properties.Settings");
            return (ApplicationSettingsBase)type.GetProperty("Default", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>
        /// Lists the source's albums (below the account's base album where the service has one), shows
        /// the Garden album's thumbnail and downloads its photo through the image source.
        /// </summary>
        private static void BrowseAndDownload(MediaSource source, string baseAlbum = null)
        {
            MediaFolder root = source.Libraries[0].Root;
            Assert.True(root.RefreshSubFolders());
            if (baseAlbum != null)
            {
                root = root.SubFolders.Single(f => f.Name == baseAlbum);
                Assert.True(root.RefreshSubFolders());
            }
            Assert.Contains("Holidays", root.SubFolders.Select(f => f.Name));
            MediaFolder garden = root.SubFolders.Single(f => f.Name == "Garden");

            garden.BrowseMedias();
            MediaFile file = garden.MediaFiles.Last();
            double zoom;
            file.Thumbnail = file.CreateThumbnail(MediaFile.ThumbnailSize, out zoom);
            Assert.NotNull(file.Thumbnail);
            MediaElement element = file.CreateMediaElement();
            Assert.True(element.ElementSource.IsTransferNeeded(element));
            element.ElementSource.Transfer(element);
            Assert.False(element.ElementSource.IsTransferNeeded(element));
            using (Bitmap photo = element.ElementSource.GetBitmap(element))
            {
                Assert.Equal(new Size(64, 48), photo.Size);
                Assert.Equal(Color.Green.ToArgb(), photo.GetPixel(10, 10).ToArgb());
            }
        }

        [Fact]
        public void FlickrResumesStoredTokenListsPhotosetsAndDownloads()
        {
            var source = new Inkjet.Flickr.FlickrMediaSource();
            var settings = Settings(source);
            settings["FlickrAuthToken"] = Account("Flickr", "flickr-user");
            settings["FlickrConfigured"] = true;

            BrowseAndDownload(source);
            Assert.Equal("flickr-user", Inkjet.Flickr.FlickrApplication.Default.CurrentSession.UserId);
        }

        /// <summary>The other three sources resume their stored sign-in the same way, each through its own package.</summary>
        [Fact]
        public void FacebookPicasaAndPhotoBucketResumeStoredTokensListAlbumsAndDownload()
        {
            var facebook = new Inkjet.Facebook.FacebookMediaSource();
            var settings = Settings(facebook);
            settings["FacebookAccessToken"] = Account("Facebook", "fb-user");
            settings["FacebookUserId"] = "fb-user";
            settings["FacebookConfigured"] = true;
            BrowseAndDownload(facebook);

            var picasa = new Inkjet.Picasa.PicasaMediaSource();
            settings = Settings(picasa);
            settings["PicasaAuthToken"] = Account("Picasa", "picasa-user");
            settings["PicasaUsername"] = "picasa-user";
            settings["PicasaConfigured"] = true;
            BrowseAndDownload(picasa);

            var photoBucket = new Inkjet.PhotoBucket.PhotoBucketMediaSource();
            settings = Settings(photoBucket);
            settings["PhotoBucketToken"] = Account("PhotoBucket", "pb-user");
            settings["PhotoBucketTokenSecret"] = "secret";
            settings["PhotoBucketUsername"] = "pb-user";
            settings["PhotoBucketSubDomain"] = "local";
            settings["PhotoBucketUserHomeUrl"] = string.Empty;
            settings["PhotoBucketConfigured"] = true;
            BrowseAndDownload(photoBucket, "pb-user");
        }

        /// <summary>
        /// A Picasa sign-in that meets a captcha whose picture cannot be fetched: the dialog shows
        /// the picture box's error image and goes on.
        /// </summary>
        [Fact]
        public void PicasaCaptchaThatCannotBeFetchedShowsTheErrorImage()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Picasa"));
            File.WriteAllText(Path.Combine(Root, "Picasa", "captcha.txt"), "answer");
            Exception error = null;
            bool errorImageShown = false;
            UiThread.Run(() =>
            {
                System.Windows.Forms.Application.ThreadException += (s, e) => error = e.Exception;
                using (var form = new Inkjet.Picasa.PicasaLoginForm())
                {
                    form.Show();
                    form.Controls.Find("m_EmailTextBox", true)[0].Text = "picasa-user";
                    form.Controls.Find("m_PasswordTextBox", true)[0].Text = "secret";
                    // Mono posts a worker's completion to the first window thread of the process,
                    // which an earlier test has ended; the program has only this one.
                    System.Threading.SynchronizationContext.SetSynchronizationContext(new FormContext(form));
                    ((System.Windows.Forms.IButtonControl)form.Controls.Find("m_SignInButton", true)[0]).PerformClick();
                    var picture = (System.Windows.Forms.PictureBox)form.Controls.Find("m_CaptchaPictureBox", true)[0];
                    var loading = picture.Image;
                    DateTime end = DateTime.Now.AddSeconds(10);
                    while (picture.Image == loading && error == null && DateTime.Now < end)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    errorImageShown = picture.Image == picture.ErrorImage;
                }
            });
            Assert.Null(error);
            Assert.True(errorImageShown);
        }

        private sealed class FormContext : System.Threading.SynchronizationContext
        {
            private readonly System.Windows.Forms.Control m_Form;

            public FormContext(System.Windows.Forms.Control form) { m_Form = form; }

            public override void Post(System.Threading.SendOrPostCallback d, object state) { m_Form.BeginInvoke(d, state); }
        }
    }
}
