/*
 * Checks whether a string has the shape of an email address.
 */
using System.Text.RegularExpressions;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.Handlers
{
    internal static class StringHandler
    {
        public static string EmailRegexPattern = @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$";
        public static bool IsValidEmail(string email)
        {
            // Null, empty and whitespace-only input returns false before the regex runs, since
            // Regex.IsMatch throws on a null input.
            if (string.IsNullOrWhiteSpace(email))
                return false;

            return Regex.IsMatch(email, EmailRegexPattern);
        }
    }
}
