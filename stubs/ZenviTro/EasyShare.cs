// Stand-in for the ZenviTro.EasyShare managed bridge of the photo-organizer application (its
// decompiled C++/CLI residue is 010_ATL, which can't be built), written from its callers in 018
// (EasySharePlatform, EasyShareMediaFolder, SendToEasySharePanel, SendToEasyShareAlbumAction) and
// 003 (DestinationView, DesModelSendEss). The organizer keeps its albums in a local folder:
//   <root>/<album caption>/<picture files>
// <root> = $AIO_EASYSHARE_ALBUMS, else ~/.aio-standin/easyshare. Run() connects (creates the folder
// and raises OnRun); importing copies the picture into the album folder under a free name.
// The organizer's own window (LaunchInstance) can't be shown here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace ZenviTro.EasyShare
{
    public class Platform : IDisposable
    {
        private Collection m_Collection;

        public bool AllowConnectionAction { get; set; }

        public Collection MyCollection
        {
            get
            {
                if (m_Collection == null)
                    throw new InvalidOperationException("The platform is not running.");
                return m_Collection;
            }
        }

        public void Run()
        {
            Run(null);
        }

        public void Run(string mode)
        {
            string root = Environment.GetEnvironmentVariable("AIO_EASYSHARE_ALBUMS");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".aio-standin", "easyshare");
            Directory.CreateDirectory(root);
            m_Collection = new Collection(root);
            OnRun();
        }

        protected virtual void OnRun()
        {
        }

        public void LaunchInstance(string arguments)
        {
            // The organizer's window can't be shown here; it needs a connected platform.
            if (m_Collection == null)
                throw new InvalidOperationException("The platform is not running.");
        }

        public void Dispose()
        {
            m_Collection = null;
        }
    }

    public class Collection
    {
        private const string LastAcquiredCaption = "Last Acquired";
        private readonly string m_Root;

        internal Collection(string root)
        {
            m_Root = root;
        }

        public AlbumCollection AlbumCollection
        {
            get
            {
                return new AlbumCollection(Directory.GetDirectories(m_Root)
                    .OrderBy(d => d, StringComparer.OrdinalIgnoreCase).Select(d => new Album(d)).ToList());
            }
        }

        public Album LastAcquired
        {
            get { return CreateAlbum(LastAcquiredCaption); }
        }

        public Album CreateAlbum(string caption)
        {
            if (string.IsNullOrEmpty(caption) || caption.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("Invalid album name.", "caption");
            string path = Path.Combine(m_Root, caption);
            Directory.CreateDirectory(path);
            return new Album(path);
        }
    }

    public class AlbumCollection : ReadOnlyCollection<Album>
    {
        internal AlbumCollection(IList<Album> albums) : base(albums)
        {
        }

        public Album FindAlbumByName(string caption)
        {
            return this.FirstOrDefault(a => a.Caption == caption);
        }
    }

    public class Album : IEquatable<Album>
    {
        private static readonly string[] PictureExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private readonly string m_Path;

        internal Album(string path)
        {
            m_Path = path;
        }

        public string Caption
        {
            get { return Path.GetFileName(m_Path); }
        }

        public ImageCollection ImageCollection
        {
            get
            {
                return new ImageCollection(Directory.GetFiles(m_Path)
                    .Where(f => PictureExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).Select(f => new Image(f)).ToList());
            }
        }

        public Image ImportImageFromFile(string filePath)
        {
            string name = Path.GetFileNameWithoutExtension(filePath);
            string ext = Path.GetExtension(filePath);
            string target = Path.Combine(m_Path, name + ext);
            for (int n = 2; File.Exists(target); n++)
                target = Path.Combine(m_Path, string.Format("{0} ({1}){2}", name, n, ext));
            File.Copy(filePath, target);
            return new Image(target);
        }

        public bool Equals(Album other)
        {
            return other != null && string.Equals(m_Path, other.m_Path, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Album);
        }

        public override int GetHashCode()
        {
            return m_Path.GetHashCode();
        }
    }

    public class ImageCollection : ReadOnlyCollection<Image>
    {
        internal ImageCollection(IList<Image> images) : base(images)
        {
        }
    }

    public class Image : IEquatable<Image>
    {
        internal Image(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }

        public bool Equals(Image other)
        {
            return other != null && string.Equals(Filename, other.Filename, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Image);
        }

        public override int GetHashCode()
        {
            return Filename.GetHashCode();
        }
    }
}
