/*
 * Decides where the app goes at startup, each time this page appears. A first-time user is sent to
 * the onboarding page, and nothing else runs on that pass. Otherwise the stored user's language,
 * or the thread culture, is applied to both resource sets. If a stored user's token still counts
 * as valid, the session is restored and the app moves to MainPage. Otherwise, or after an error,
 * the login page is pushed. Back presses are absorbed, so the page cannot be left that way.
 */
using System;
using System.Globalization;
using System.Threading;
using QUAVOVIK.Barracuda.App.Initialization;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Logic.Helper;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using MetroLog;
using Microsoft.Maui.Controls;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.Barracuda.Logic.Logger;
using Microsoft.Maui.Storage;

namespace QUAVOVIK.Barracuda.App.Views
{
    public partial class InitialPage
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("InitialPage");

        public InitialPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs on every appearance, not only the first, so coming back to this page repeats
        /// the whole routing.
        /// </summary>
        protected override async void OnAppearing()
        {
            await Init();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does nothing
        /// here.
        /// </summary>
        protected override Boolean OnBackButtonPressed()
        {
            return true;
        }
        
        private async System.Threading.Tasks.Task Init()
        {
            try
            {
                // False means onboarding navigation has already started, so the login push at the
                // end is skipped too.
                if (!await ProcessOnBoardingPage())
                {
                    return;
                }
                
                UserInfo userInfo = CommonUserManager.GetUserInfo();

                string language = DefaultConfiguration.DefaultLanguage;
                try
                {
                    // The stored user's language wins. With no user or no language, the current
                    // thread culture name is used, and a name CultureInfo rejects lands in the
                    // catch.
                    language = userInfo?.Language ?? Thread.CurrentThread.CurrentCulture.Name;
                    AppResources.Culture = new CultureInfo(language);
                    CommonResources.Culture = new CultureInfo(language);
                }
                catch (Exception ex)
                {
                    // Both resource sets are reset to the same default, so they never end up in
                    // different languages.
                    _logger.Error("Can't process language [" + language + "] : " + ex.Message, null);
                    AppResources.Culture = new CultureInfo(DefaultConfiguration.DefaultLanguage);
                    CommonResources.Culture = new CultureInfo(DefaultConfiguration.DefaultLanguage);
                }


                // When offline, MustLogin returns false, so a stored session is reused even if its
                // token has expired.
                if (userInfo != null && !MustLogin(userInfo.TokenMaxValidityDate))
                {
                    EcosystemInitializer.SetUserToken(userInfo.Token);
                    DefaultSentryInitializer.AddTag(new SentryTag("DIGIT-User", userInfo.Email));
                    AppSessionContext.AdminUser = userInfo.IsAdmin;
                    AppSessionContext.CanCreatePreset = userInfo.CanCreatePreset;
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await Shell.Current.GoToAsync("MainPage");
                    });
                    // This return is the only thing keeping the login push below from running.
                    return;
                }
            }
            catch (Exception ex)
            {
                DigitalLogger.LogError(DigitalError.INITIALIZATION_PROBLEM, null);
                _logger.Error("Error during init : " + ex.Message, ex);
            }

            // Reached when there is no stored user, when the token has expired while online, or
            // after a caught error.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            });
        }
        
        private async System.Threading.Tasks.Task<Boolean> ProcessOnBoardingPage()
        {
            String onBoardingKey = "OnBoardingSeen";
            // Display on boarding page only the first time
            if (Preferences.Default.Get(onBoardingKey, false) == true)
            {
                return true;
            }
            else
            {
                // The navigation is not awaited, and the flag is stored at once, so onboarding is
                // shown only once.
                Shell.Current.GoToAsync("OnBoardingPage");
                Preferences.Default.Set(onBoardingKey, true);
                return false;
            }
        }
        /// <summary>
        /// Returns true only when the internet is reachable and the validity date is before the
        /// current UTC time. A date equal to now still counts as valid.
        /// </summary>
        private Boolean MustLogin(DateTime tokenValidity)
        {
            if (!ConnectivityHandler.IsInternetAvailable())
            {
                return false;
            }

            if (tokenValidity < DateTime.UtcNow)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This calls the base OnAppearing, not the override above, so Init does not run a second
        /// time from this handler.
        /// </summary>
        private void InitialPage_OnAppearing(System.Object sender, EventArgs e)
        {
            base.OnAppearing();
        }
    }
}
