/*
 * Static helpers that register Sentry on a MAUI app builder, then attach user, context and tag
 * data to the current Sentry scope. Initialize has to run first: it sets the SDK options and turns
 * on SentryLogger, whose capture methods do nothing until then. The Add methods write to the
 * shared scope, so their values go with events captured after they run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.MAUI.Logging.Sentry
{
    public static class DefaultSentryInitializer
    {
        public static void Initialize(MauiAppBuilder mauiAppBuilder, string dsn, string environment = "Dev")
        {
            mauiAppBuilder.UseSentry(options =>
            {
                options.Dsn = dsn;
                options.AttachScreenshot = true;
                options.AttachStacktrace = true;
                options.StackTraceMode = global::Sentry.StackTraceMode.Enhanced;
                options.Environment = environment;
                options.Debug = false;
            });

            // Turned on once the options are registered; until then SentryLogger drops every call.
            SentryLogger.Enable(true);
        }

        public static void AddUserContext(string userEmail)
        {
            if (string.IsNullOrWhiteSpace(userEmail))
                return;

            global::Sentry.SentrySdk.ConfigureScope(scope =>
            {
                scope.User = new global::Sentry.SentryUser
                {
                    Email = userEmail
                };
            });
        }

        public static void AddContext(string contextName, Dictionary<string, object> contextData)
        {
            if (string.IsNullOrWhiteSpace(contextName))
                return;

            global::Sentry.SentrySdk.ConfigureScope(scope =>
            {
                // Assigning by name replaces any existing context that has the same name.
                scope.Contexts[contextName] = contextData;
            });
        }

        public static void AddTag(SentryTag tag)
        {
            if (tag is null || !tag.IsValid())
                return;

            global::Sentry.SentrySdk.ConfigureScope(scope =>
            {
                scope.SetTag(tag.Key, tag.Value);
            });
        }
    }
}
