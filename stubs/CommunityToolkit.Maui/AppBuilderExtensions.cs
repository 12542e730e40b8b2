// Stand-in for CommunityToolkit.Maui: the UseMauiCommunityToolkit() registration call on the app builder.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    // Popups, alerts and behaviors of the stand-in are built from MAUI pages and gestures: nothing to register.
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
