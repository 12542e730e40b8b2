// Stand-in for CountryData.Standard's CountryHelper and Country (package CountryData.Standard, not served here):
// the countries are the regions of .NET's specific cultures; a flag is the regional-indicator emoji of the code.
using System.Globalization;

namespace CountryData.Standard;

public class Country
{
    public string CountryShortCode { get; init; }

    public string CountryFlag { get; init; }
}

public class CountryHelper
{
    public IEnumerable<Country> GetCountryData() =>
        CultureInfo.GetCultures(CultureTypes.SpecificCultures)
            .Select(culture => culture.Name.Split('-').Last())
            .Where(code => code.Length == 2 && code.All(char.IsAsciiLetterUpper))
            .Distinct()
            .OrderBy(code => code, StringComparer.Ordinal)
            .Select(code => new Country { CountryShortCode = code, CountryFlag = Flag(code) })
            .ToList();

    private static string Flag(string code) =>
        string.Concat(code.Select(letter => char.ConvertFromUtf32(0x1F1E6 + (letter - 'A'))));
}
