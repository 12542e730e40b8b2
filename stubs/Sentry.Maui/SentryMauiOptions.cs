// Stand-in for Sentry.Maui's SentryMauiOptions (package Sentry.Maui, not served here): the core options plus the
// MAUI-only switch the apps set.
namespace Sentry.Maui;

public class SentryMauiOptions : SentryOptions
{
    public bool AttachScreenshot { get; set; }
}
