/*
 * Sends Sentry messages with a "[DIGIT]" prefix: Log sends info under a global tag, and LogError
 * sends a warning tagged with the error's name.
 */
using QUAVOVIK.MAUI.Logging.Sentry;

namespace QUAVOVIK.Teldabex.Logic.Logger;

public static class DigitalLogger
{
    public static void Log(string message)
    {
        SentryLogger.Info("[DIGIT] " + message, new SentryTag("DIGIT-Global","Info"));
    }
    
    public static void LogError(DigitalError error, string? message = null)
    {
        var str = "[DIGIT] An error happened";
        if (message != null)
            str += " : " + message;
        // With message "timeout" the text reads "[DIGIT] An error happened : timeout - " followed
        // by the error's name.
        str += $" - {error}";
        SentryLogger.Warning(str, new SentryTag("DIGIT-ErrorManagement", error.ToString()));
    }
}   
