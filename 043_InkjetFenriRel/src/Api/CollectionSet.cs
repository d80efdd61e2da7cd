/*
 * Maps a collection_set XML element to an array of collection id strings, one entry per
 * collectionid child.
 */
using System;
using System.Xml.Serialization;

using Inkjet.Diagnostics;

namespace Inkjet.FenriRel.Api
{
    [Serializable]
    [XmlRoot("collection_set")]
    public class CollectionSet
    {
        [XmlElement("collectionid")]
        public string[] CollectionIds
        {
            get;
            set;
        }
    }
}
