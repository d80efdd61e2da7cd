/*
 * Declares one Visit overload per media element kind; an element's Visit calls back the overload
 * matching its own type.
 */
using Inkjet.Core.Media.Imaging;


namespace Inkjet.Core.Media
{
    public abstract class MediaVisitor
    {
        public abstract void Visit(MediaElement element);
        public abstract void Visit(CompositeMediaElement element);
        public abstract void Visit(Image element); 
        public abstract void Visit(TextBoxInfo element);
        public abstract void Visit(NorderixImage element);
    }
}
