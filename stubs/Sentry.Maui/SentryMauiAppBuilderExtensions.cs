// Stand-in for Sentry.Maui's UseSentry extension (package Sentry.Maui, not served here): configures the options and
// starts the Sentry core SDK. A DSN that Sentry refuses (a placeholder) leaves Sentry off instead of stopping the app;
// without a network Sentry's own transport drops what it cannot send.
using Sentry;
using Sentry.Maui;

namespace Microsoft.Maui.Hosting;

public static class SentryMauiAppBuilderExtensions
{
    public static MauiAppBuilder UseSentry(this MauiAppBuilder builder, Action<SentryMauiOptions> configureOptions)
    {
        var options = new SentryMauiOptions();
        configureOptions?.Invoke(options);
        try
        {
            SentrySdk.Init(options);
        }
        catch (Exception e) when (e is ArgumentException or FormatException)
        {
            Console.Error.WriteLine($"Sentry not started: {e.Message}");
        }

        return builder;
    }
}
