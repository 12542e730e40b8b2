/*
 * Supplies the app's fallback language, the British English culture tag.
 */
namespace QUAVOVIK.Teldabex.Logic.Configuration;

public static class DefaultConfiguration
{
    public static string DefaultLanguage => "en-GB";
}
