/*
 * Narrows the ecosystem's language list to languages that have translations in all three resource
 * sets: common, app and diagnostics. The override gathers language codes from the common
 * resources, intersects them with the other two sets, then filters the incoming list by code and
 * keeps its order.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Diagnostics.Language;

namespace QUAVOVIK.Barracuda.App.Helpers;
public class LanguageAggregatorHelperManager : LanguageAggregatorHelper
{
    public override List<Language> ManageLanguageBetweenEcosystemAndResx(List<Language> ecosystemLanguages)
    {
        var resxLanguages = new HashSet<string>();
        // A code survives only if every set has it; e.g. common {en, fr, de}, app {en, fr} and
        // diagnostics {fr} leave {fr}.
        resxLanguages.UnionWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(CommonResources.ResourceManager));
        resxLanguages.IntersectWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(AppResources.ResourceManager));
        resxLanguages.IntersectWith(LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(DiagnosticsResources.ResourceManager));

        // Matching uses the default case-sensitive string comparer; duplicate entries in the input
        // are kept.
        return ecosystemLanguages.Where(language => resxLanguages.Contains(language.Code)).ToList();
    }
}
