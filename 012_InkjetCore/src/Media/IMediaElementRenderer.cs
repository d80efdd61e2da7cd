namespace Inkjet.Core.Media
{
    /// <summary>
    /// Draws a media element into a <typeparamref name="T"/>.
    /// </summary>
    public interface IMediaElementRenderer<T>
    {
        T Render(MediaElement element);

        T Render(MediaElement element, T context);
    }
}
