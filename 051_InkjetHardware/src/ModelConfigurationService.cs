/*
 * Holds registries of model and family configuration elements for the whole process behind one
 * shared instance. Both lists are static, so every caller of Instance reads and adds to the same
 * data. Register and RegisterFamily fill the lists, and the lookups scan them for a matching name.
 * Nothing is loaded here, so lookups return null until registration has run.
 */
namespace Inkjet.Hardware
{
    using System.Collections.Generic;
    using Inkjet.Configuration.AiO;
    using Inkjet.Utilities;
    using Inkjet.Diagnostics;

    public class ModelConfigurationService : IModelConfigurationService
    {
        private ModelConfigurationService()
        {
        }

        public static IModelConfigurationService Instance
        {
            get { return m_Instance; }
        }

        private static readonly IModelConfigurationService m_Instance = new ModelConfigurationService();

        private static IList<ModelMapElement> m_ModelMapList = new List<ModelMapElement>();

        private static IList<FamilyMapElement> m_FamilyMapList = new List<FamilyMapElement>();

        #region IModelConfigurationService 成员

        public void Register(ModelMapElement element)
        {
            // Contains uses the element's equality check, so registering an element that is
            // already present leaves the list unchanged.
            if (!m_ModelMapList.Contains(element))
            {
                m_ModelMapList.Add(element);                
            }
        }

        public void RegisterFamily(FamilyMapElement element)
        {
            if (!m_FamilyMapList.Contains(element))
            {
                m_FamilyMapList.Add(element);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it affect every later
        /// lookup.
        /// </summary>
        public IList<ModelMapElement> MapElementList
        {
            get { return m_ModelMapList; }
        }

        public IList<FamilyMapElement> FamilyMapElementList
        {
            get { return m_FamilyMapList; }
        }

        public ModelMapElement GetModelElement(string modelName)
        {
            foreach (ModelMapElement item in m_ModelMapList)
            {
                // string.Equals here is ordinal and case-sensitive, and the first registered match
                // is returned; for example, "X1" does not match an element named "x1".
                if (item.Name.Equals(modelName))
                {
                    return item;
                }
            }
            return null;
        }

        public FamilyMapElement GetFamilyElement(string familyName)
        {
            foreach (FamilyMapElement item in m_FamilyMapList)
            {
                if (item.Name.Equals(familyName))
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

        public string DefaultModle
        {
            get; set;
        }
    }
}
