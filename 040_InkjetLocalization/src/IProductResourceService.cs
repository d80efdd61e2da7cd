using System;
using System.Drawing;
using System.Resources;

namespace Inkjet.Localization
{
    /// <summary>
    /// Defines an interface for product resource service.
    /// </summary>
	public interface IProductResourceService
	{
        /// <summary>
        /// Registers a resource manager to enable localization support in your assembly.
        /// </summary>
        /// <param name="resourceManager"></param>
		void Register(ResourceManager resourceManager);

        /// <summary>
        /// Gets localized string by its resource name.
        /// </summary>
        /// <param name="resourceName">Resource name.</param>
        /// <returns>Resource string.</returns>
		String GetString(String resourceName);

        /// <summary>
        /// Gets the Key having particular value from the registered resource managers
        /// </summary>
        /// <param name="value">Value of resource item</param>
        /// <returns></returns>
        String GetStringKeyByValue(string value);

        /// <summary>
        /// Gets localized bitmap by its resource name.
        /// </summary>
        /// <param name="resourceName">Resource name.</param>
        /// <returns>Bitmap.</returns>
		Bitmap GetBitmap(String resourceName);

        /// <summary>
        /// Gets localized icon by its resource name.
        /// </summary>
        /// <param name="resourceName">Resource name.</param>
        /// <returns>Icon.</returns>
		Icon GetIcon(String resourceName);

        /// <summary>
        /// Resolves a inputString containing resource references.
        /// </summary>
        /// <param name="inputString">Input string that contains references.</param>
        /// <returns></returns>
		String ResolveString(String inputString);
	}
}
