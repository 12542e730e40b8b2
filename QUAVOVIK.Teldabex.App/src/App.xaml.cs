/*
 * Sets up the application object: it loads its XAML resources, adds a list picker item template,
 * shows AppShell as the main page in light theme, routes the MetroLog log viewer through modal
 * navigation, and has Android resize for the soft keyboard. IsMockMode exposes the admin
 * simulation preference.
 */
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using static Microsoft.Maui.Controls.NavigableElement;
using static Microsoft.Maui.Controls.Page;
using static Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;
using Application = Microsoft.Maui.Controls.Application;


namespace QUAVOVIK.Teldabex.App;

public partial class App : Application
{

    private static bool? _isMockMode;
    public static bool IsMockMode
    {
        get
        {
            // The preference is read on first access only, and later reads in the same process
            // return the cached value.
            if (_isMockMode is null)
            {
                bool isMockMode = Preferences.Default.Get<bool>("Admin-SimulationModeActivated", false);
                _isMockMode = isMockMode;
                return isMockMode;
            }
            return (bool)_isMockMode;
        }
        set
        {
             Preferences.Default.Set("Admin-SimulationModeActivated", value);
        }
    }

    public App()
    {
        InitializeComponent();
        Resources["ListPickerItemTemplate"] = CreateListPickerItemTemplate();
        MainPage = new AppShell();
        UserAppTheme = AppTheme.Light;
        MetroLog.Maui.LogController.InitializeNavigation(async (page) => await MainPage.Navigation.PushModalAsync(page),
                                                        () => MainPage.Navigation.PopModalAsync());

        // With Resize, the layout shrinks when the keyboard opens instead of the keyboard covering
        // the inputs.
        this.On<global::Microsoft.Maui.Controls.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
    }
}
