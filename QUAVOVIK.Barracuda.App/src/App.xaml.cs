using AndroidSpecific = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;

namespace QUAVOVIK.Barracuda.App
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();

            // Always set light mode for Barracuda.
            UserAppTheme = AppTheme.Light;

            // MetroLog needs to have an initial page, since the initialization happens so early in the boot process.
            // The Application object must be created for the App UI to show
            MetroLog.Maui.LogController.InitializeNavigation(page => MainPage.Navigation.PushModalAsync(page), () => MainPage.Navigation.PopModalAsync());

            AndroidSpecific.Application.UseWindowSoftInputModeAdjust(On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }
    }
}
