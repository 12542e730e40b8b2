/*
 * Supplies a fixed fallback language tag, the same culture name on every read.
 */
namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

internal static class DefaultConfiguration
{
    public static string DefaultLanguage => "en-GB";
}
