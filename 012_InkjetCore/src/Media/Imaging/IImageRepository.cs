namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// Keeps images' bitmaps on disk so they can be released from memory and restored later.
    /// </summary>
    public interface IImageRepository
    {
        void Save(Image element);

        bool Contains(Image element);

        void Restore(Image element);
    }
}
