/*
 * Sets up the application at startup: after loading its XAML it connects the account popup event
 * to the notification popup, registers and starts the shared language support, and then sets the
 * theme from saved user settings. Dark is the default whenever the settings are missing or
 * unreadable.
 */
using System.Globalization;
using QUAVOVIK.MAUI.CommonItems.UserAccount.DataStore.Services;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Services;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Utilities.Location;
using Microsoft.Maui.Devices;
using CommunityToolkit.Maui;
using NativeMedia;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Language;
using QUAVOVIK.MAUI.Tools.Utilities.FileManagement;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.Localization;
using Microsoft.Maui.Storage;

namespace QUAVOVIK.Barracuda.App;

public partial class App : Application
{
	public App()
    {
        InitializeComponent();

        InitializeLanguageInfrastructure();

        ApplyThemeFromUserSettings();
    }

    private void ApplyThemeFromUserSettings()
    {
        bool isDark = true;
        try
        {
            // Test mode reads a separate stored settings entry, so its theme choice does not touch
            // the normal one.
            string key = ConfigHelper.IsTestMode
                ? StorageKeys.User.UserSettingsTest
                : StorageKeys.User.UserSettings;
            string settingsString = Preferences.Default.Get(key, string.Empty);
            if (!string.IsNullOrEmpty(settingsString))
            {
                var settings = Newtonsoft.Json.JsonConvert
                    .DeserializeObject<MAUI.CommonItems.UserAccount.Models.Settings>(settingsString);
                // Only the exact value "White" gives light; "Dark", any other value or null
                // settings stay dark.
                isDark = settings?.Theme != "White";
            }
        }
        catch
        {
            // Unreadable settings — default to the dark theme.
        }

        // This runs even after an exception, so the dark default still applies.
        UserAppTheme = isDark ? AppTheme.Dark : AppTheme.Light;
    }

    private void InitializeLanguageInfrastructure()
    {
        MAUI.CommonItems.UserAccount.UI.Helpers.PopupHelper.NotifierDataPopUp += EcosystemNotificationsPopup.Notify;

        MAUI.CommonItems.LanguageSupport.CommonLanguageInitializer.RegisterLanguageFiles();

        // Shared and app-specific language objects both start with the en-US culture.
        MAUI.CommonItems.LanguageSupport.CommonLanguageInitializer.InitializeLanguageManager(new CultureInfo("en-US"));

        App.Language = new BarracudaLanguage(new CultureInfo("en-US"));
    }
}
