/*
 * Static entry point for sending messages and exceptions to Sentry, gated by one process-wide flag
 * that Initialize sets. Info, Warning, Error and Fatal only pick a level and pass through
 * SendMessage; Exception follows the same pattern on its own. A valid tag is set inside a
 * per-event scope callback, so it applies to that one event without changing the shared scope. A
 * null or invalid tag is ignored, and the event is still sent.
 */
using System;

namespace QUAVOVIK.MAUI.Logging.Sentry
{
    public static class SentryLogger
    {
        /// <summary>
        /// Starts false, so captures made before Enable(true) are dropped, not queued.
        /// </summary>
        private static bool _isEnabled;
        
        public static void Enable(bool enable)
        {
            _isEnabled = enable;
        }

        public static bool IsEnabled() => _isEnabled;

        public static void Info(string message, SentryTag tag = null)
        {
            SendMessage(global::Sentry.SentryLevel.Info, message, tag);
        }

        public static void Warning(string message, SentryTag tag = null)
        {
            SendMessage(global::Sentry.SentryLevel.Warning, message, tag);
        }

        public static void Error(string message, SentryTag tag = null)
        {
            SendMessage(global::Sentry.SentryLevel.Error, message, tag);
        }

        public static void Fatal(string message, SentryTag tag = null)
        {
            SendMessage(global::Sentry.SentryLevel.Fatal, message, tag);
        }

        public static void Exception(Exception ex, SentryTag tag = null)
        {
            if (!_isEnabled)
                return;

            if (tag is not null && tag.IsValid())
                global::Sentry.SentrySdk.CaptureException(ex, scope => scope.SetTag(tag.Key, tag.Value));
            else
                global::Sentry.SentrySdk.CaptureException(ex);
        }

        private static void SendMessage(global::Sentry.SentryLevel level, string message, SentryTag tag = null)
        {
            if (!_isEnabled)
                return;

            if (tag is not null && tag.IsValid())
                global::Sentry.SentrySdk.CaptureMessage(message, scope =>
                {
                    scope.SetTag(tag.Key, tag.Value);
                    scope.Level = level;
                });
            else
                global::Sentry.SentrySdk.CaptureMessage(message, level);
        }
    }
}
