/*
 * Defines the product SKU configuration section along with the family and brand map types it
 * holds. The section reads its scalar attributes straight from the configuration system and
 * exposes keyed collections of model, family and brand entries. Each collection passes its child
 * element name to the shared map base and keys its entries by Name, so an entry can be found by
 * name or by position. Family and brand entries have only optional attributes, so a missing
 * attribute reads as the property type's default instead of failing the load.
 */
namespace Inkjet.Configuration.AiO
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Every scalar attribute of this section is IsRequired, so loading the section throws a
    /// ConfigurationErrorsException when any of them is absent from the element.
    /// </summary>
    public class ProductSkuConfigurationSection : ConfigurationSection
    {
        public ProductSkuConfigurationSection()
        {
        }

        /// <summary>
        /// There is no setter, so this value can come only from the configuration file.
        /// </summary>
        [ConfigurationProperty("version", IsRequired = true)]
        public string Version
        {
            get
            {
                return (string)base["version"];
            }
        }

        /// <summary>
        /// The setters here and below change only the in-memory section; nothing is written back
        /// unless the owning Configuration object is saved.
        /// </summary>
        [ConfigurationProperty("applicationName", IsRequired = true)]
        public string ApplicationName
        {
            get
            {
                return (string)base["applicationName"];
            }
            set
            {
                base["applicationName"] = value;
            }
        }

        [ConfigurationProperty("defaultModel", IsRequired = true)]
        public string DefaultModel
        {
            get
            {
                return (string)base["defaultModel"];
            }
            set
            {
                base["defaultModel"] = value;
            }
        }

        [ConfigurationProperty("defaultFamily", IsRequired = true)]
        public string DefaultFamily
        {
            get
            {
                return (string)base["defaultFamily"];
            }
            set
            {
                base["defaultFamily"] = value;
            }
        }

        [ConfigurationProperty("defaultBrand", IsRequired = true)]
        public string DefaultBrand
        {
            get
            {
                return (string)base["defaultBrand"];
            }
            set
            {
                base["defaultBrand"] = value;
            }
        }

        /// <summary>
        /// The configuration system converts the attribute text to int when the section loads, so
        /// non-numeric text fails the load and never reaches this getter.
        /// </summary>
        [ConfigurationProperty("skuCount", IsRequired = true)]
        public int SkuCount
        {
            get
            {
                return (int)base["skuCount"];
            }
            set
            {
                base["skuCount"] = value;
            }
        }

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get
            {
                return (string)base["value"];
            }
            set
            {
                base["value"] = value;
            }
        }

        /// <summary>
        /// Also parsed as an int on load; unlike the family and brand Code attributes, this one
        /// must be present.
        /// </summary>
        [ConfigurationProperty("code", IsRequired = true)]
        public int Code
        {
            get
            {
                return (int)base["code"];
            }
            set
            {
                base["code"] = value;
            }
        }

        /// <summary>
        /// The configuration system creates element-typed properties itself, so this getter returns
        /// a collection object rather than null even when the config has no ModelMap element; the
        /// cast only narrows the stored value to its concrete type.
        /// </summary>
        [ConfigurationProperty("ModelMap", IsDefaultCollection = true)]

        public ModelMapConfigurationElementCollection ModelMap
        {
            get
            {
                return (ModelMapConfigurationElementCollection)base["ModelMap"];
            }
        }

        /// <summary>
        /// Holds FamilyMapElement entries, which are looked up through the base collection by Name
        /// or by index.
        /// </summary>
        [ConfigurationProperty("FamilyMap", IsDefaultCollection = true)]

        public FamilyMapConfigurationElementCollection FamilyMap
        {
            get
            {
                return (FamilyMapConfigurationElementCollection)base["FamilyMap"];
            }
        }

        /// <summary>
        /// Holds BrandMapElement entries under the same keyed lookup as the model and family maps.
        /// </summary>
        [ConfigurationProperty("BrandMap", IsDefaultCollection = true)]

        public BrandMapConfigurationElementCollection BrandMap
        {
            get
            {
                return (BrandMapConfigurationElementCollection)base["BrandMap"];
            }
        }
    }

    /// <summary>
    /// Passes "family" as the child element name to the map base; its entries are FamilyMapElement
    /// objects.
    /// </summary>
    public class FamilyMapConfigurationElementCollection : BasicMapConfigurationElementCollection<FamilyMapElement>
    {
        public FamilyMapConfigurationElementCollection() : base("family")
        {
        }

        /// <summary>
        /// Name is the key that BasicMapGetConfigurationElement(object key) matches against.
        /// </summary>
        protected override object GetElementKey(FamilyMapElement element)
        {
            return element.Name;
        }
    }

    /// <summary>
    /// One family entry. Every attribute is optional, so a missing one yields its type's default
    /// instead of a load error.
    /// </summary>
    public class FamilyMapElement : ConfigurationElement
    {
        public FamilyMapElement()
        {
        }

        /// <summary>
        /// Returns Name, so a list or debugger shows the family by the same value that keys it in
        /// its collection.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [ConfigurationProperty("name", IsRequired = false)]
        public string Name
        {
            get
            {
                return (string)base["name"];
            }
            set
            {
                base["name"] = value;
            }
        }

        [ConfigurationProperty("productName", IsRequired = false)]
        public string ProductName
        {
            get
            {
                return (string)base["productName"];
            }
            set
            {
                base["productName"] = value;
            }
        }

        [ConfigurationProperty("twainSource", IsRequired = false)]
        public string TwainSource
        {
            get
            {
                return (string)base["twainSource"];
            }
            set
            {
                base["twainSource"] = value;
            }
        }

        [ConfigurationProperty("aboutGraphic", IsRequired = false)]
        public string AboutGraphic
        {
            get
            {
                return (string)base["aboutGraphic"];
            }
            set
            {
                base["aboutGraphic"] = value;
            }
        }

        [ConfigurationProperty("splashGraphic", IsRequired = false)]
        public string SplashGraphic
        {
            get
            {
                return (string)base["splashGraphic"];
            }
            set
            {
                base["splashGraphic"] = value;
            }
        }

        [ConfigurationProperty("value", IsRequired = false)]
        public string Value
        {
            get
            {
                return (string)base["value"];
            }
            set
            {
                base["value"] = value;
            }
        }

        /// <summary>
        /// An absent code reads as 0, which callers cannot tell apart from an explicit 0.
        /// </summary>
        [ConfigurationProperty("code", IsRequired = false)]
        public int Code
        {
            get
            {
                return (int)base["code"];
            }
            set
            {
                base["code"] = value;
            }
        }

        [ConfigurationProperty("maintenance", IsRequired = false)]
        public string Maintenance
        {
            get
            {
                return (string)base["maintenance"];
            }
            set
            {
                base["maintenance"] = value;
            }
        }

        [ConfigurationProperty("defaultFirmwareDLLPath", IsRequired = false)]
        public string DefaultFirmwareDLLPath
        {
            get
            {
                return (string)base["defaultFirmwareDLLPath"];
            }
            set
            {
                base["defaultFirmwareDLLPath"] = value;
            }
        }

        /// <summary>
        /// An absent isLegacy reads as false; present text is parsed as a bool when the section
        /// loads.
        /// </summary>
        [ConfigurationProperty("isLegacy", IsRequired = false)]
        public bool IsLegacy
        {
            get
            {
                return (bool)base["isLegacy"];
            }
            set
            {
                base["isLegacy"] = value;
            }
        }
    }

    /// <summary>
    /// Passes "brand" as the child element name and keys BrandMapElement entries by Name, as the
    /// family collection does.
    /// </summary>
    public class BrandMapConfigurationElementCollection : BasicMapConfigurationElementCollection<BrandMapElement>
    {
        public BrandMapConfigurationElementCollection() : base("brand")
        {
        }

        protected override object GetElementKey(BrandMapElement element)
        {
            return element.Name;
        }
    }

    /// <summary>
    /// One brand entry with optional attributes only; a missing attribute yields its type's default
    /// rather than a load error.
    /// </summary>
    public class BrandMapElement : ConfigurationElement
    {
        public BrandMapElement()
        {
        }

        /// <summary>
        /// Returns Name, the same value the brand collection keys on.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [ConfigurationProperty("name", IsRequired = false)]
        public string Name
        {
            get
            {
                return (string)base["name"];
            }
            set
            {
                base["name"] = value;
            }
        }

        [ConfigurationProperty("color", IsRequired = false)]
        public string Color
        {
            get
            {
                return (string)base["color"];
            }
            set
            {
                base["color"] = value;
            }
        }

        [ConfigurationProperty("background", IsRequired = false)]
        public string Background
        {
            get
            {
                return (string)base["background"];
            }
            set
            {
                base["background"] = value;
            }
        }

        [ConfigurationProperty("fontColor", IsRequired = false)]
        public string FontColor
        {
            get
            {
                return (string)base["fontColor"];
            }
            set
            {
                base["fontColor"] = value;
            }
        }

        [ConfigurationProperty("logo", IsRequired = false)]
        public string Logo
        {
            get
            {
                return (string)base["logo"];
            }
            set
            {
                base["logo"] = value;
            }
        }

        [ConfigurationProperty("value", IsRequired = false)]
        public string Value
        {
            get
            {
                return (string)base["value"];
            }
            set
            {
                base["value"] = value;
            }
        }

        /// <summary>
        /// An absent code reads as 0, the int default.
        /// </summary>
        [ConfigurationProperty("code", IsRequired = false)]
        public int Code
        {
            get
            {
                return (int)base["code"];
            }
            set
            {
                base["code"] = value;
            }
        }
    }
}
