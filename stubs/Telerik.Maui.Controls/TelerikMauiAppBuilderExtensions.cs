// Stand-in for Telerik UI for .NET MAUI: the UseTelerik() registration call on the app builder.
using Microsoft.Maui.Hosting;

namespace Telerik.Maui.Controls.Compatibility;

public static class TelerikMauiAppBuilderExtensions
{
    // The stand-in controls are built from MAUI controls, so there is no handler of their own to register.
    public static MauiAppBuilder UseTelerik(this MauiAppBuilder builder) => builder;
}
