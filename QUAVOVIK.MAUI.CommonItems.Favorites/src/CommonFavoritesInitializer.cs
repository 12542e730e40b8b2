/*
 * Registers the favorites view models in the MAUI service collection and maps two page names to
 * their page types for Shell navigation.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

namespace QUAVOVIK.MAUI.CommonItems.Favorites;

public class CommonFavoritesInitializer
{
    public static void RegisterDependencyInjection(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        // Transient means each resolution builds a new view model, so no state carries over
        // between page visits.
        mauiAppBuilder.Services.AddTransient<MyFavoritesViewModel>();
        mauiAppBuilder.Services.AddTransient<SharedConfigurationViewModel>();
        mauiAppBuilder.Services.AddTransient<PresetConfigurationViewModel>();
    }

    public static void InitializeShellRouting()
    {
        // Shell navigation must use these exact strings to reach the pages.
        Routing.RegisterRoute("MyConfigurationsPage", typeof(MyConfigurationsPage));
        Routing.RegisterRoute("ShareConfigurationPage", typeof(ShareConfigurationPage));
    }
}
