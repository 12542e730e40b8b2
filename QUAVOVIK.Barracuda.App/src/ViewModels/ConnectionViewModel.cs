/*
 * After a successful login, copies the user's token and rights into app-wide state, switches the
 * three resource sets to the user's language, then navigates to MainPage. It also opens the
 * navigation menu, tagged as opened from the profile.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Initialization;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.Diagnostics.Language;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using System.Globalization;
using QUAVOVIK.Barracuda.App.Views;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class ConnectionViewModel : LoginViewModel
{
  public override async Task AfterSuccessfulLogin(UserInfo user)
  {
    EcosystemInitializer.SetUserToken(user.Token);
    AppSessionContext.AdminUser = user.IsAdmin;
    AppSessionContext.CanCreatePreset = user.CanCreatePreset;

    // Cultures are set before navigating so pages shown afterwards resolve their strings in
    // user.Language.
    AppResources.Culture = new CultureInfo(user.Language);
    CommonResources.Culture = new CultureInfo(user.Language);
    DiagnosticsResources.Culture = new CultureInfo(user.Language);

    await Shell.Current.GoToAsync("MainPage");
  }

  public override async Task OpenNavigationMenuAction()
  {
    await Shell.Current.GoToAsync(
      nameof(NavigationMenuContentPage),
      new Dictionary<string, object>
      {
        {"OpeningMode", NavigationOpeningModeStatus.FromProfile }
      });
  }
}
