/*
 * Holds the version-check parameters and turns them into a URL with a query string.
 */
using System.Net;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class ApplicationVersionCheckRequest : DomainBase
{
    public string AppVersion { get; set; }
    public string? Email { get; set; }
    public bool NotifyGivenEmail { get; set; } = true;
    public string Platform { get; set; }

    /// <summary>
    /// Each string is URL-encoded, a null Email becomes "email=", and the flag prints as True or
    /// False. For example, baseUrl +
    /// "?platform=ios&amp;appVersion=1.2&amp;email=&amp;notifyGivenEmail=True".
    /// </summary>
    public string ToUri(string baseUrl)
    {
        var uriArguments = $"platform={WebUtility.UrlEncode(Platform)}" +
            $"&appVersion={WebUtility.UrlEncode(AppVersion)}" +
            $"&email={WebUtility.UrlEncode(Email)}" +
            $"&notifyGivenEmail={NotifyGivenEmail}";

        return baseUrl + "?" + uriArguments;
    }
}
