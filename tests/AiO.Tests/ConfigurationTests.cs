using System;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. These tests swap the global
    /// ProductConfigService and ConfigurationManager.ExePath.
    /// </summary>
    [Collection("ProductConfig")]
    public class ConfigurationTests
    {
        [Fact]
        public void ShippedValueExpandsPropertyReferencesAndEnvironmentVariables()
        {
            // Other tests re-initialise the singleton, so the shipped configuration is reloaded
            // first.
            ShippedConfig.Load();

            string folder = ProductConfigService.Instance.GetStringValue("DefaultLogFolder", string.Empty);

            Assert.Equal(Environment.GetEnvironmentVariable("HOME") + "/.local/share/Velneto AiO/Logs", folder);
        }

        [Fact]
        public void CircularReferencesResolveToTheDefault()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A and B refer to each other. C refers to a property and an environment variable
                // that are both undefined.
                File.WriteAllText(file, "<config><property name='A'>x[B]</property><property name='B'>[A]</property>" +
                                        "<property name='C'>[Missing]-%NO_SUCH_VARIABLE_AIO%</property></config>");
                ProductConfigService.Instance.Initialize(file, typeof(ConfigurationTests).Assembly, "none");

                // A cycle yields the caller's default, not a partly expanded string.
                Assert.Equal("fallback", ProductConfigService.Instance.GetStringValue("A", "fallback"));
                // Unresolved references stay as written rather than being emptied.
                Assert.Equal("[Missing]-%NO_SUCH_VARIABLE_AIO%", ProductConfigService.Instance.GetStringValue("C", null));
            }
            finally
            {
                File.Delete(file);
                // Later tests in the collection expect the shipped configuration.
                ShippedConfig.Load();
            }
        }

        [Fact]
        public void ExePathReadsTheSkuSectionOfAnotherAssemblysConfig()
        {
            try
            {
                // Sections are then read from AiO.dll's configuration instead of the test host's.
                ConfigurationManager.ExePath = Path.Combine(ShippedConfig.BinDir, "AiO.dll");

                ProductSkuConfigurationSection sku = ConfigurationManager.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection;

                Assert.NotNull(sku);
                // The default model must map to the default family, and that family and the
                // default brand must each have an entry.
                ModelMapElement model = (ModelMapElement)sku.ModelMap.BasicMapGetConfigurationElement(sku.DefaultModel);
                Assert.Equal(sku.DefaultFamily, model.Family);
                Assert.NotNull(sku.FamilyMap.BasicMapGetConfigurationElement(model.Family));
                Assert.NotNull(sku.BrandMap.BasicMapGetConfigurationElement(sku.DefaultBrand));
            }
            finally
            {
                // Null goes back to the process's own configuration.
                ConfigurationManager.ExePath = null;
            }
        }
    }
}
