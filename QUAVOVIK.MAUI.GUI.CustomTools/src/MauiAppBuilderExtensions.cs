/*
 * Registers the Community Toolkit and a bundled icon font on a MAUI app builder, returning that
 * same builder for chaining.
 */
using CommunityToolkit.Maui;
using Microsoft.Maui.Hosting;
namespace QUAVOVIK.MAUI.GUI.CustomTools;

public static class MauiAppBuilderExtensions
{
    public static MauiAppBuilder UseCustomTools(this MauiAppBuilder builder)
    {
        builder
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                // Makes the font file usable by the alias given as the second argument.
                fonts.AddFont("icomoon.ttf", "icomoon");
            });
        return builder;
    }
}
