/*
 * Serves as the root of the loaded data: running it runs only CurrentProduct, which must be set
 * first, and the Elements list is held but not walked by Snowplow. Add ignores its input and
 * Remove reports nothing removed.
 */
using System;
using System.Collections.Generic;

using Evdelix.Runtime;

namespace Evdelix.Snowplow.Data
{
    public class Manifest : Element
    {

        string _version;
        Product _product;
        List<Element> _elements;

        public Manifest()
        {
            this._elements = new List<Evdelix.Snowplow.Data.Element>();
        }

        public string Version
        {
            set { this._version = value; }
            get { return this._version; }
        }

        public List<Element> Elements
        {
            set { _elements = value; }
            get { return _elements; }
        }

        public Product CurrentProduct
        {
            get { return _product; }
            set { _product = value; }
        }

        public override SNErrcode Snowplow()
        {
            SNErrcode ret = SNErrcode.None;
            // Whatever CurrentProduct returns, Abort included, becomes the manifest's result.
            ret = CurrentProduct.Snowplow();

            return ret;
        }

        public override void Add(Element ele)
        {

        }

        public override bool Remove(Element ele)
        {
            return false;
        }
    }
}
