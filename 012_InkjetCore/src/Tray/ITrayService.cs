using System.Collections.Generic;
using Inkjet.Core.Media;

namespace Inkjet.Core.Tray
{
    /// <summary>
    /// This is the interface tray service which defines basic operation of tray module.
    /// </summary>
    public interface ITrayService
    {
        /// <summary>
        /// Add the specified media element into the collection
        /// </summary>
        /// <param name="element">the media element.</param>
        void Add(MediaElement element);

        /// <summary>
        /// Add a list of media element into the collection.
        /// </summary>
        /// <param name="elements">the media element collection will be added into the 
        /// current collection.</param>
        void AddRange(IEnumerable<MediaElement> elements);

        /// <summary>
        /// Remove the specified media element from the collection.
        /// </summary>
        /// <param name="element">the media element.</param>
        void Remove(MediaElement element);

        /// <summary>
        /// Remove a list of media element from the collection.
        /// </summary>
        /// <param name="elements">element collection to remove.</param>
        void RemoveRange(IEnumerable<MediaElement> elements);

        /// <summary>
        /// Remove the media element with the specified path from the collection.
        /// </summary>
        /// <param name="path">the media element path.</param>
        void Remove(string path);

        /// <summary>
        /// Remove a list of media element with specified paths from the collection.
        /// </summary>
        /// <param name="paths">path list for the removed element.</param>
        void RemoveRange(IEnumerable<string> paths);

        /// <summary>
        /// Remove all media elements from the collection.
        /// </summary>
        void RemoveAll();

        /// <summary>
        /// Check whether the collection contains the element the specified path.
        /// </summary>
        /// <param name="path">the media element path.</param>
        /// <returns>true if there is such media element with the specified path.</returns>
        bool ContainsWithPath(string path);

        /// <summary>
        /// Get the media element with the specified path from the collection.
        /// If there is no such element, null is returned;
        /// </summary>
        /// <param name="path">the media element path.</param>
        /// <returns>the media element with the specified path; or null if not exisitng.</returns>
        MediaElement GetWithPath(string path);

        /// <summary>
        /// Check whether the tray is empty.
        /// </summary>
        bool IsTrayEmpty();

        /// <summary>
        /// Identifies the tray. Elements are also looked up by path, and GetWithPath returns null
        /// when no element has that path, so check the result before use.
        /// </summary>
        string TrayName { get; set; }
    }
}
