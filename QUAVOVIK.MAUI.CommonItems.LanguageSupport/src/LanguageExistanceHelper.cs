/*
 * Probes a ResourceManager with every culture .NET knows, skipping the invariant culture, and
 * appends each culture name whose probe returns a resource set after two fixed seed names.
 */
using System.Globalization;
using System.Resources;

namespace QUAVOVIK.MAUI.CommonItems.LanguageSupport
{
    public static class LanguageExistanceHelper
    {
        public static IEnumerable<string> GetAvailableLanguagesByResourceManager(ResourceManager resourceManager)
        {
            List<string> availableCultures = new List<string>();
            // Seed names are not checked against the resources and can appear twice if also found
            // below.
            availableCultures.Add("en-GB");
            availableCultures.Add("zh-CN");
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                try
                {
                    if (culture.Equals(CultureInfo.InvariantCulture)) continue; // Skip the invariant culture

                    // With tryParents true, a culture without its own resources may still get a
                    // set through a parent culture.
                    var resourceSet = resourceManager.GetResourceSet(culture, true, false);
                    if (resourceSet != null)
                    {
                        availableCultures.Add(culture.Name);
                    }
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return availableCultures;
        }
    }
}
