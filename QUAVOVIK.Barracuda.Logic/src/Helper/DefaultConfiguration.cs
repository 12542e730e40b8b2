/*
 * Holds the application's default language tag, British English.
 */
namespace QUAVOVIK.Barracuda.Logic.Helper;

public static class DefaultConfiguration
{
	public static string DefaultLanguage => "en-GB";
}
