using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using QUAVOVIK.MAUI.Common.SensorSettings.UI.ViewModels;
using QUAVOVIK.MAUI.Common.SensorSettings.UI.Views;

namespace QUAVOVIK.MAUI.Common.SensorSettings
{
    /// <summary>
    /// Initializes all services and data that is needed to work for SensorSettings.
    /// </summary>
    public static class SensorSettingsInitializer
    {
        /// <summary>
        /// Registers transients for dependency injection of the SensorSettings module.
        /// </summary>
        public static void RegisterDependencyInjection(MauiAppBuilder mauiAppBuilder)
        {
            mauiAppBuilder.Services.AddTransient<SettingSelectionPage>();
            mauiAppBuilder.Services.AddTransient<SettingSelectionViewModel>();
        }

        /// <summary>
        /// Register routes for shell navigation.
        /// </summary>
        public static void InitializeShellRouting()
        {
            Routing.RegisterRoute("SettingSelectionPage", typeof(SettingSelectionPage));
        }
    }
}
