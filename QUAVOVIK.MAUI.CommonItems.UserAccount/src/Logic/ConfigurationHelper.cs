/*
 * Holds process-wide settable values: two URL strings and an async callback, each null until
 * assigned.
 */
namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

internal static class ConfigurationHelper
{
    public static string ConditionsOfUseUrl { get; set; }

    public static string PrivacyPolicyUrl { get; set; }

    public static Func<Task> DisconnectionAction { get; set; }
}
