using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// 주어진 메모리내 object 들을 파일에 임시 저장한다. Repository 내용은 Dispose 하면 저장되었던 내용도 삭제된다.
    /// </summary>
    public class ImageRepository : IImageRepository, IDisposable
    {
        /// <summary>
        /// Every file in this folder is deleted on Dispose, whether or not this instance wrote it.
        /// </summary>
        private readonly string CacheDirectory;

        /// <summary>
        /// Keyed by image Path, so a path can be cached only once at a time; saving a second image
        /// with the same Path makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, RepositoryItem> m_RepositoryMapping = new Dictionary<string, RepositoryItem>(10);

        public ImageRepository()
        {
            CacheDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sollavo", "Print Manager", "Data");
            Directory.CreateDirectory(CacheDirectory);
        }

        /// <summary>
        /// 주어진 이미지의 bitmap 을 저장하면서 이미지의 bitmap 이 소멸되게 한다. handler를 사용해서 이미지를 복원할 수 있다.
        /// </summary>
        /// <param name="element"></param>
        public void Save(Image element)
        {
            // Images without a bitmap are left alone, so saving an image that is already cached
            // does nothing.
            if (element.Bitmap != null)
            {
                // The file must be written before the bitmap is dropped; the handler then reloads
                // it from that file on the first request.
                Register(element);
                element.Bitmap = null;
                element.BitmapRequesting += new EventHandler(Image_BitmapRequesting);
            }
        }

        /// <summary>
        /// element 가 이미 skipping 되어 임시파일로 저장되었는지를 판단한다.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool Contains(Image element)
        {
            // True from Save until a successful restore; any image with the same Path counts.
            return m_RepositoryMapping.ContainsKey(element.Path);
        }

        /// <summary>
        /// 임시파일로 저장된 bitmap 을 복원한다
        /// </summary>
        /// <param name="element"></param>
        public void Restore(Image element)
        {
            DoRestore(element);
        }

        void Image_BitmapRequesting(object sender, EventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                DoRestore(image);
            }
        }

        /// <summary>
        /// 이미지를 Cache 용 파일에 복제한다
        /// </summary>
        /// <param name="image"></param>
        private void Register(Image image)
        {
            // A fresh GUID name keeps images that share a file name from overwriting each other's
            // cache file.
            string destFileName = Path.Combine(CacheDirectory, Guid.NewGuid().ToString());
            Directory.CreateDirectory(CacheDirectory);
            image.Bitmap.Save(destFileName);
            // The creation time is kept so DoRestore can tell the file is still the one written
            // here.
            DateTime createTime = File.GetCreationTime(destFileName);
            m_RepositoryMapping.Add(image.Path, new RepositoryItem(destFileName, createTime));
        }

        /// <summary>
        /// 이미지 캐슁에 관련된 모든 이벤트와 등록정보등을 해제한다.
        /// <br/> 이미지가 더 이상 캐슁될 수 없다면 이미지 캐쉬파일도 함께 삭제하여 자원을 확보한다.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="item"></param>
        private void UnRegister(Image image, RepositoryItem item)
        {
            try
            {
                // Failures here are swallowed; an undeleted cache file stays until Dispose clears
                // the folder.
                m_RepositoryMapping.Remove(image.Path);
                image.BitmapRequesting -= new EventHandler(Image_BitmapRequesting);
                File.Delete(item.Path);
            }
            catch (Exception)
            {
                // 이미지 캐슁이 삭제된 경우 파일을 삭제하려다 실패하는 경우 파일은 무시한다
            }
        }

        /// <summary>
        /// 이미지 파일로부터 Bitmap 을 로드한다.
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        private Bitmap BitmapFromFile(string fullName)
        {
            // The stream is left open: the bitmap reads from it for as long as it lives.
            MemoryStream stream = new MemoryStream(File.ReadAllBytes(fullName));
            Bitmap bitmap = System.Drawing.Image.FromStream(stream, false, false) as Bitmap;
            return bitmap;
        }

        public class RepositoryItem
        {
            public string Path;
            public DateTime CreationTime;

            public RepositoryItem(string path, DateTime createTime)
            {
                Path = path;
                CreationTime = createTime;

            }
        }

        /// <summary>
        /// Image에 설정된 bitmap 을 원래대로 돌려 놓는다. 이미 설정되어있는 경우 아무일도 하지 않는다.
        /// </summary>
        /// <param name="image">bitmap 을 설정할 이미지</param>
        private void DoRestore(Image image)
        {
            if (m_RepositoryMapping.ContainsKey(image.Path))
            {
                RepositoryItem item = m_RepositoryMapping[image.Path];

                // If the file is gone or its creation time differs, nothing is restored and the
                // entry stays registered.
                if (File.Exists(item.Path) && File.GetCreationTime(item.Path) == item.CreationTime)
                {
                    Bitmap origin = BitmapFromFile(item.Path);
                    // Unregistered only after the bitmap has loaded, so a failed load leaves the
                    // cache file and entry in place, and before the bitmap is handed back, since
                    // the image's setter asks for its bitmap again.
                    UnRegister(image, item);
                    image.Bitmap = origin;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The mapping is cleared first; each file delete may fail and is then skipped.
            m_RepositoryMapping.Clear();

            // Cache 가 소멸되므로 Cache 로 사용되는 파일들도 삭제한다
            if (!Directory.Exists(CacheDirectory))
            {
                return;
            }
            string[] files = Directory.GetFiles(CacheDirectory);
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    // 파일이 지워지지 않는 건 문제가 없으므로 무시한다
                }
            }
        }

        /// <summary>
        /// The finalizer also deletes the folder's files if Dispose was never called.
        /// </summary>
        ~ImageRepository()
        {
            Dispose(false);
        }
    }
}
