/*
 * Sends DIGIT-prefixed messages to Sentry, with routine messages logged as Info and errors logged
 * as Warning.
 */
using QUAVOVIK.MAUI.Logging.Sentry;

namespace QUAVOVIK.Barracuda.Logic.Logger
{
    public static class DigitalLogger
    {
        #region DIGIT

        public static void Log(string message)
        {
            SentryLogger.Info("[DIGIT] " + message, new SentryTag("DIGIT-Global", "Info"));
        }

        /// <summary>
        /// With message "timeout", the text becomes "[DIGIT] An error happened : timeout - "
        /// followed by the error's string form, which also becomes the value of the Sentry tag.
        /// </summary>
        public static void LogError(DigitalError error, string? message = null)
        {
            string digitMessage = "[DIGIT] An error happened";
            if (message != null)
            {
                digitMessage += " : " + message;
            }

            digitMessage += $" - {error}";

            SentryLogger.Warning(digitMessage ?? "", new SentryTag("DIGIT-ErrorManagement", error.ToString()));
        }

        #endregion
    }
}
