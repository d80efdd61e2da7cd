namespace Inkjet.Hardware
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using Inkjet.Configuration.AiO;

    /// <summary>
    /// Looks up the model and family map: the models registered with ModelConfigurationService,
    /// then those of the program's ProductSkuConfiguration section.
    /// </summary>
    public static class ModelConfigurationHelper
    {
        private const string ProductSkuSectionName = "ProductSkuConfiguration";

        /// <summary>
        /// Service models come first and win: a section entry is added only when no model of the
        /// same name is already listed. That name check is case-sensitive, while the lookups below
        /// ignore case and return the earliest match.
        /// </summary>
        public static IList<ModelMapElement> GetModelConfigurations()
        {
            // This copies the service list into a new list, so the additions below never change
            // the service's own list.
            List<ModelMapElement> models = new List<ModelMapElement>(ModelConfigurationService.Instance.MapElementList);
            // A missing section, or one of another type, gives null here and leaves only the
            // service models.
            ProductSkuConfigurationSection section = ConfigurationManager.GetSection(ProductSkuSectionName) as ProductSkuConfigurationSection;
            if (section != null && section.ModelMap != null)
            {
                foreach (ModelMapElement model in section.ModelMap)
                {
                    if (!models.Exists(m => m.Name == model.Name))
                    {
                        models.Add(model);
                    }
                }
            }
            return models;
        }

        public static IList<FamilyMapElement> GetFamilyConfigurations()
        {
            List<FamilyMapElement> families = new List<FamilyMapElement>(ModelConfigurationService.Instance.FamilyMapElementList);
            ProductSkuConfigurationSection section = ConfigurationManager.GetSection(ProductSkuSectionName) as ProductSkuConfigurationSection;
            if (section != null && section.FamilyMap != null)
            {
                foreach (FamilyMapElement family in section.FamilyMap)
                {
                    if (!families.Exists(f => f.Name == family.Name))
                    {
                        families.Add(family);
                    }
                }
            }
            return families;
        }

        public static ModelMapElement GetModelConfiguration(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
            {
                return null;
            }
            foreach (ModelMapElement model in GetModelConfigurations())
            {
                if (string.Equals(model.Name, modelName, StringComparison.OrdinalIgnoreCase))
                {
                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// When several models share a driver name, the first in merged order wins, so a service
        /// model beats a section model.
        /// </summary>
        public static ModelMapElement GetModelConfigurationByDriverName(string driverName)
        {
            if (string.IsNullOrEmpty(driverName))
            {
                return null;
            }
            foreach (ModelMapElement model in GetModelConfigurations())
            {
                if (string.Equals(model.DriverName, driverName, StringComparison.OrdinalIgnoreCase))
                {
                    return model;
                }
            }
            return null;
        }

        public static FamilyMapElement GetFamilyConfiguration(string familyName)
        {
            if (string.IsNullOrEmpty(familyName))
            {
                return null;
            }
            foreach (FamilyMapElement family in GetFamilyConfigurations())
            {
                if (string.Equals(family.Name, familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return family;
                }
            }
            return null;
        }

        /// <summary>
        /// This returns null when the name is empty, the model is unknown, or its Family matches no
        /// family.
        /// </summary>
        public static FamilyMapElement GetFamilyConfigurationByModelName(string modelName)
        {
            ModelMapElement model = GetModelConfiguration(modelName);
            return model == null ? null : GetFamilyConfiguration(model.Family);
        }
    }
}
