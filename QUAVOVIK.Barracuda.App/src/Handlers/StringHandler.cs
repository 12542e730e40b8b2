/*
 * Checks email format: blank input is rejected first, then the whole string must match the shared
 * pattern.
 */
using System.Text.RegularExpressions;

namespace QUAVOVIK.Barracuda.App.Handlers;

public static class StringHandler
{
    public static string EmailRegexPattern = @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+$";// mettre à jour aussi dans QUAVOVIK.MAUI.Accountant\QUAVOVIK.MAUI.UserAccount\ValidationAndFormatting.cs

    public static bool IsValidEmail(string email)
    {
        if (string.IsNullOrWhiteSpace(email))
            return false;

        return Regex.IsMatch(email, EmailRegexPattern);
    }
}
