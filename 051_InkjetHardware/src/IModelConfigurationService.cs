/*
 * Contract for registering model and family map elements, looking each up by name, exposing both
 * registered lists and holding a settable DefaultModle string.
 */
using System.Collections.Generic;
using Inkjet.Configuration.AiO;

namespace Inkjet.Hardware
{
    public  interface IModelConfigurationService
    {
        void Register(ModelMapElement element);
        void RegisterFamily(FamilyMapElement element);
        IList<ModelMapElement> MapElementList { get; }
        IList<FamilyMapElement> FamilyMapElementList { get; }
        ModelMapElement GetModelElement(string modelName);
        FamilyMapElement GetFamilyElement(string familyName);
        string DefaultModle
        {
            get;
            set;
        }

    }
}
