using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

namespace QUAVOVIK.MAUI.CommonItems.LanguageSupport;

public abstract class LanguageAggregatorHelper
{
    /// <summary>
    /// Manages the language based on the language in the ecosystem and what is available in the resource file. This salt and pepper merge, with the first step only being applied in the start up routine. 
    /// </summary>
    /// <param name="ecosystemLanguages">Languages as they are created outside the currently active app in the ecosystem</param>
    public abstract List<Language> ManageLanguageBetweenEcosystemAndResx(List<Language> ecosystemLanguages);



    /// <summary>
    /// When a source code language (referred to the MAUI application code) was loaded from Ecosystem or any other inoput routine, a full match 
    /// might not be possible. The strategy is to first look for a full match. If this fails we search based on the first two charcaters of the code
    /// as passted if available.
    /// </summary>
    /// <param name="code">String code coming from the Ecosystem or any other database as source rotine for languages. To be found one time as Datasource items are not unique in our use cases</param>
    /// <param name="languages">Our language container with the items handled in the applicationspace</param>
    public Language FindClosestLanguageMatch(string code, List<Language> languages)
    {
        // First, try to find an exact match
        var exactMatch = languages.FirstOrDefault(language => language.Code.Equals(code, StringComparison.CurrentCultureIgnoreCase));
        if (exactMatch != null)
        {
            return exactMatch;
        }

        // If no exact match, try to find a match based on the first two characters
        string prefix = code.Substring(0, Math.Min(2, code.Length));

        // Second, try to find a match based on the first two characters
        return languages.FirstOrDefault(language => language.Code.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase));
    }
}
