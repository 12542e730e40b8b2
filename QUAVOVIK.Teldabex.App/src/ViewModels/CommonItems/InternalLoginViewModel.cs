/*
 * After a successful login, copies the user's token and permission flags into app-wide state and
 * switches four resource sets to the user's language. It then navigates to the main page. The menu
 * action opens the navigation page in user-not-connected mode.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.Teldabex.App.Initialization;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Views;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Logic.User;
using System.Globalization;
using QUAVOVIKResources = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems
{
    public class InternalLoginViewModel : LoginViewModel
    {
        public override async Task AfterSuccessfulLogin(UserInfo user)
        {
            EcosystemInitializer.SetUserToken(user.Token);
            AppSessionContext.AdminUser = user.IsAdmin;
            AppSessionContext.CanCreatePreset = user.CanCreatePreset;
            // new CultureInfo throws if user.Language is null or not a known culture name, which
            // would stop the login before navigation.
            AppResources.Culture = new CultureInfo(user.Language);
            QUAVOVIKResources.CommonResources.Culture = new CultureInfo(user.Language);
            Teldabex.Diagnostics.Language.DiagnosticsResources.Culture = new CultureInfo(user.Language);
            MAUI.CommonItems.Diagnostics.Resources.Languages.CommonDiagnosticsResources.Culture = new CultureInfo(user.Language);

            // Culture is set before navigating so the main page is built with the user's language.
            await Shell.Current.GoToAsync(nameof(MainPage));
        }

        public override async Task OpenNavigationMenuAction()
        {
            // The opening mode is passed as a navigation parameter, not as part of the route
            // string.
            var parameters = new Dictionary<string, object> { { "OpeningMode", NavigationMenuOpeningMode.UserNotConnected } };
            await Shell.Current.GoToAsync($"{nameof(NavigationMenuPage)}", parameters);
        }
    }
}
