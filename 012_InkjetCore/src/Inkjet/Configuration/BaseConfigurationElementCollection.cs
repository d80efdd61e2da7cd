/*
 * Gives the framework's untyped ConfigurationElementCollection a strongly typed face, so callers
 * read, add, replace and remove elements of one concrete type. A subclass supplies only each
 * element's key; the framework's GetElementKey override casts and forwards to it, and
 * CreateNewElement builds blank elements through the parameterless constructor. The collection
 * kind and the XML element name are fixed at construction, and an empty name falls back to the
 * base name. Add, Remove and both RemoveAt overloads throw ConfigurationErrorsException when
 * IsReadOnly is true.
 */
namespace Inkjet.Configuration
{
    using System;
    using System.Collections;
    using System.Configuration;

    /// <summary>
    /// Base class of strongly typed configuration element collections.
    /// </summary>
    /// <typeparam name="ConfigurationElementType">The type of the configuration elements.</typeparam>
    public abstract class BaseConfigurationElementCollection<ConfigurationElementType> : ConfigurationElementCollection where ConfigurationElementType : ConfigurationElement, new()
    {
        private ConfigurationElementCollectionType _collectionType;
        private string _elementName;

        /// <summary>
        /// Supplies the key the framework uses to find, replace and remove elements; the key
        /// indexer's setter compares its ToString() with the key it is given.
        /// </summary>
        protected abstract Object GetElementKey(ConfigurationElementType element);

        #region Constructors

        /// <summary>
        /// Defaults to an add/remove/clear map with no custom element name, so ElementName uses the
        /// base class's value.
        /// </summary>
        public BaseConfigurationElementCollection()
            : this(ConfigurationElementCollectionType.AddRemoveClearMap, null)
        {
        }

        public BaseConfigurationElementCollection(ConfigurationElementCollectionType collectionType, string elementName)
        {
            _collectionType = collectionType;
            _elementName = elementName;
        }

        public BaseConfigurationElementCollection(ConfigurationElementCollectionType collectionType, string elementName, IComparer comparer)
            : base(comparer)
        {
            _collectionType = collectionType;
            _elementName = elementName;
        }

        #endregion

        #region ConfigurationElementCollection overrides

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return _collectionType;
            }
        }

        protected override string ElementName
        {
            get
            {
                // A null or empty configured name defers to the base class's name instead of
                // producing an empty tag.
                if (String.IsNullOrEmpty(_elementName))
                    return base.ElementName;
                else
                    return _elementName;
            }
        }

        #endregion

        #region Properties

        new public ConfigurationElementType this[int index]
        {
            get
            {
                return (ConfigurationElementType)BaseGet(index);
            }
            set
            {
                // Clears an occupied slot before inserting, so the new element takes the old one's
                // place rather than shifting it; a read-only collection skips the removal and
                // leaves the outcome to BaseAdd.
                if (!IsReadOnly() && (BaseGet(index) != null))
                {
                    BaseRemoveAt(index);
                }

                this.BaseAdd(index, value);
            }
        }

        public virtual ConfigurationElementType this[object key]
        {
            get
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }

                ConfigurationElementType element = (ConfigurationElementType)BaseGet(key);

                // A missing key throws instead of returning null, unlike the int indexer, which
                // returns BaseGet's result as it is.
                if (element == null)
                {
                    throw new System.Collections.Generic.KeyNotFoundException("ConfigKeyNotFoundInElementCollection");
                }

                return element;
            }
            set
            {
                if (IsReadOnly())
                {
                    throw new ConfigurationErrorsException("ConfigIsReadOnly");
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }

                // The key must be a string that matches the value's own key ordinally; for
                // example, key "A" with an element keyed "a" reaches the ArgumentException below.
                if (GetElementKey(value).ToString().Equals((string)key, StringComparison.Ordinal))
                {
                    // Any existing entry under the key is removed first, so Add stores the
                    // replacement instead of meeting a duplicate key.
                    if (BaseGet(key) != null)
                    {
                        BaseRemove(key);
                    }

                    Add(value);
                    return;
                }

                throw new ArgumentException("ConfigKeysDoNotMatch");
            }
        }

        #endregion

        #region Methods

        public void Add(ConfigurationElementType element)
        {
            if (IsReadOnly())
            {
                throw new ConfigurationErrorsException("ConfigIsReadOnly");
            }

            if (element == null)
                throw new ArgumentNullException("element");

            BaseAdd(element);
        }

        new public void Clear()
        {
            BaseClear();
        }

        public void CopyTo(ConfigurationElementType[] array, int start)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            // The start index must fall inside the array; for a length-5 array only 0 to 4 pass.
            if ((start < 0) || (start >= array.Length))
            {
                throw new ArgumentOutOfRangeException("start", start, String.Format("ArgumentOutOfRange_HugeArrayNotSupported:Array.Length{0}", array.Length));
            }
            base.CopyTo(array, start);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ConfigurationElementType();
        }

        /// <summary>
        /// Bridges the framework's untyped call to the subclass's typed key method; the cast throws
        /// if an element of another type is passed.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return GetElementKey((ConfigurationElementType)element);
        }

        public int IndexOf(ConfigurationElementType element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return BaseIndexOf(element);
        }

        new public void Remove(ConfigurationElementType element)
        {
            if (IsReadOnly())
            {
                throw new ConfigurationErrorsException("ConfigIsReadOnly");
            }

            if (element == null)
                throw new ArgumentNullException("element");

            // Removal goes by key, so whichever stored element shares the argument's key is
            // removed, not necessarily that instance.
            BaseRemove(GetElementKey(element));
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly())
            {
                throw new ConfigurationErrorsException("ConfigIsReadOnly");
            }

            BaseRemoveAt(index);
        }

        /// <summary>
        /// Hides the base RemoveAt(object) to add the read-only and null checks before removing by
        /// key.
        /// </summary>
        new public void RemoveAt(object key)
        {
            if (IsReadOnly())
            {
                throw new ConfigurationErrorsException("ConfigIsReadOnly");
            }

            if (key == null)
                throw new ArgumentNullException("key");

            BaseRemove(key);
        }

        #endregion
    }
}
