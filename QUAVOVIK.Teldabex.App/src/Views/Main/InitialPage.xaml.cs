/*
 * Startup page that decides where the app goes on launch: onboarding on first run, the main page
 * when a stored user session is usable, otherwise the login page. OnAppearing runs Init, which
 * first calls ProcessOnBoardingPage. Init then sets the culture of four resource sets from the
 * stored user language or the thread culture, falling back to the default language. MustLogin
 * treats a stored token as usable while offline. Any exception inside Init ends on the login page.
 */
using System;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.App.Initialization;
using QUAVOVIK.Teldabex.Logic.Configuration;
using QUAVOVIK.Teldabex.Logic.User;
using MetroLog;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Resources.Languages;
using System.Threading;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.Diagnostics.Language;

namespace QUAVOVIK.Teldabex.App.Views.Main;

public partial class InitialPage
{
    #region Variables

    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(InitialPage));

    #endregion

    #region Constructors

    public InitialPage()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    protected override async void OnAppearing()
    {
        await Init();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the user cannot back out of this
        // startup page.
        return true;
    }

    private async Task Init()
    {
        try
        {
            // False means onboarding navigation was just started, so Init stops here without
            // pushing the login page.
            bool navigate = await ProcessOnBoardingPage();
            if (!navigate)
            {
                return;
            }

            UserInfo? userInfo = CommonUserManager.GetUserInfo();
            string currentLanguage = DefaultConfiguration.DefaultLanguage;
            try
            {
                // initialize language
                currentLanguage = userInfo?.Language ?? Thread.CurrentThread.CurrentCulture.Name;
                // An unrecognised culture name makes this constructor throw, which the catch below
                // answers by applying the default language to all four resource sets.
                var culture = new System.Globalization.CultureInfo(currentLanguage);
                AppResources.Culture = culture;
                CommonResources.Culture = culture;
                DiagnosticsResources.Culture = culture;
                CommonDiagnosticsResources.Culture = culture;
            }
            catch (Exception e)
            {
                _logger.Error($"Can't process language [{currentLanguage}] : {e.Message}");
                var defaultCulture = new System.Globalization.CultureInfo(DefaultConfiguration.DefaultLanguage);
                AppResources.Culture = defaultCulture;
                CommonResources.Culture = defaultCulture;
                DiagnosticsResources.Culture = defaultCulture;
                CommonDiagnosticsResources.Culture = defaultCulture;
            }

            // For example, a stored user whose token expired yesterday still reaches MainPage
            // while offline, because MustLogin returns false without checking the date.
            if (userInfo is not null && !MustLogin(userInfo.TokenMaxValidityDate))
            {
                EcosystemInitializer.SetUserToken(userInfo.Token);
                DefaultSentryInitializer.AddTag(new SentryTag("DIGIT-User", userInfo.Email));
                AppSessionContext.AdminUser = userInfo.IsAdmin;
                AppSessionContext.CanCreatePreset = userInfo.CanCreatePreset;
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await Shell.Current.GoToAsync("MainPage");
                });
                return;
            }
        }
        catch (Exception e)
        {
            _logger.Error($"Error during init : {e.Message}", e);

        }

        // Reached when no user is stored, when the token must be renewed, or after any exception
        // above.
        await Device.InvokeOnMainThreadAsync(async () =>
        {
            await Application.Current!.MainPage.Navigation.PushAsync(new LoginPage());
        });
    }

    private async Task<bool> ProcessOnBoardingPage()
    {
        const string propertyKey = "OnBoardingSeen";

        bool onBoardingSeen = Preferences.Default.Get(propertyKey, false);
        if (onBoardingSeen)
        {
            return true;
        }

        // The flag is stored as soon as navigation starts, so onboarding shows only on the first
        // launch.
        Shell.Current.GoToAsync("OnBoardingPage");
        Preferences.Default.Set(propertyKey, true);
        return false;
    }

    /// <summary>
    /// Online, a validity time one hour before UtcNow returns true. Offline, it returns false
    /// whatever the validity time is.
    /// </summary>
    private bool MustLogin(DateTime tokenValidity)
    {
        // Check if the internet is available first
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            return false;
        }

        // If there is internet, we check if the token has expired.
        if (tokenValidity < DateTime.UtcNow)
        {
            return true;
        }

        return false;
    }

    #endregion

    private void InitialPage_OnAppearing(object sender, EventArgs e)
    {
        // Calls the base implementation directly, so Init does not run again from here.
        base.OnAppearing();
    }
}
