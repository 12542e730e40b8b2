/*
 * Narrows the ecosystem's language list to the languages that all four resx resource managers
 * report as available, overriding the base helper's method. A language survives only if every
 * resource set has it.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.Teldabex.Diagnostics.Language;
using Languages = QUAVOVIK.Teldabex.App.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.Helpers
{
    public class LanguageAggregatorHelperManager : LanguageAggregatorHelper
    {

        public override List<Language> ManageLanguageBetweenEcosystemAndResx(List<Language> ecosystemLanguages)
        {
            // Note: this is a temporary solution in order to avoid crashes when some resx file is not properly translated.

            var resxLanguages = new HashSet<string>();

            // The set starts with the common resources' languages; each following IntersectWith
            // keeps only codes also found in the next resource manager, so a language missing from
            // any one of them is dropped.
            resxLanguages.UnionWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.ResourceManager));
            resxLanguages.IntersectWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(Languages.AppResources.ResourceManager));
            resxLanguages.IntersectWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(MAUI.CommonItems.Diagnostics.Resources.Languages.CommonDiagnosticsResources.ResourceManager));
            resxLanguages.IntersectWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(DiagnosticsResources.ResourceManager));

            // Keeps the order of ecosystemLanguages and matches Code with the HashSet's default
            // case-sensitive comparison; e.g. codes en, fr, de against a set of en, de give en,
            // de, and an empty set gives an empty list.
            return ecosystemLanguages.Where(language => resxLanguages.Contains(language.Code)).ToList();
        }
    }
}
