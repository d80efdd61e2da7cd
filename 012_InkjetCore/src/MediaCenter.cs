/*
 * Keeps a list of media sources and returns the root folders of their libraries, filtered by
 * library type. In the parameterless and bool overloads, SourceMedia picks the type: Image maps to
 * ImageMediaLibrary, Video maps to VideoMediaLibrary, and any other value returns null rather than
 * an empty list. The bool overloads also keep only the sources whose Enable flag matches the
 * argument.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Sources;
using Inkjet.Core.Media;

namespace Inkjet.Core
{
    public class MediaCenter
    {
        public SourceMediaType SourceMedia
        {
            get;
            set;
        }

        private readonly List<MediaSource> m_Sources = new List<MediaSource>(10);

        public MediaCenter()
        {
            SourceMedia = SourceMediaType.Image;
            // Every center starts with the shared desktop source as its first entry.
            m_Sources.Add(DesktopMediaSource.Desktop);
        }

        public IList<MediaSource> Sources
        {
            get
            {
                return m_Sources;
            }
        }

        public IList<MediaFolder> GetSources() 
        {
            IList<MediaFolder> results = null;
            switch (SourceMedia)
            {
                case SourceMediaType.Image:
                    results = GetSources<ImageMediaLibrary>();
                    break;
                case SourceMediaType.Video:
                    results = GetSources<VideoMediaLibrary>();
                    break;
                default:
                    break;
            }
            return results; 
        }

        public IList<MediaFolder> GetSources<T>()
        {
            // The capacity is only a hint: with 1 source that has 3 matching libraries, the list
            // grows from 1 to 3 entries.
            List<MediaFolder> results = new List<MediaFolder>(Sources.Count);
            
            foreach (var source in Sources)
            {
                foreach (var library in source.Libraries)
                {
                    // A library matches when it is T or derives from T, and each match adds its
                    // Root, so one source can add several folders.
                    if (library is T)
                    {
                        results.Add(library.Root);
                    }
                }
            }

            return results;
        }

        public IList<MediaFolder> GetSources(bool enabled)
        {
            IList<MediaFolder> results = null;
            switch (SourceMedia)
            {
                case SourceMediaType.Image:
                    results = GetSources<ImageMediaLibrary>(enabled);
                    break;
                case SourceMediaType.Video:
                    results = GetSources<VideoMediaLibrary>(enabled);
                    break;
                default:
                    break;
            }
            return results; 
        }

        public IList<MediaFolder> GetSources<T>(bool enabled)
        {
            List<MediaFolder> results = new List<MediaFolder>(Sources.Count);

            foreach (var source in Sources)
            {
                // The comparison is equality, so passing false returns the folders of disabled
                // sources only.
                if (source.Enable == enabled)
                {
                    foreach (var library in source.Libraries)
                    {
                        if (library is T)
                        {
                            results.Add(library.Root);
                        }
                    }
                }
            }

            return results;
        }
    }
}
