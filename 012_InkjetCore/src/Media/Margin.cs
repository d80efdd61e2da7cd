namespace Inkjet.Core.Media
{
    /// <summary>
    /// The space around a media element.
    /// </summary>
    public class Margin
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
