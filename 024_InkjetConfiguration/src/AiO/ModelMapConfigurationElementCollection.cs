/*
 * Passes "model" as the element name to the shared map base and keys each ModelMapElement by its
 * Name.
 */
namespace Inkjet.Configuration.AiO
{
    using System.Configuration;
    
    public class ModelMapConfigurationElementCollection : BasicMapConfigurationElementCollection<ModelMapElement>
    {
        public ModelMapConfigurationElementCollection() : base("model")
        {
        }

        protected override object GetElementKey(ModelMapElement element)
        {
            return element.Name;
        }
    }
}
