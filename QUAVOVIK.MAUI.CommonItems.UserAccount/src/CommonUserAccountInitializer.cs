/*
 * Sets up the account module inside the host app. It registers the backend managers and
 * account-update view models in the dependency container, maps route names to page types for Shell
 * navigation, and stores the legal-document links and sign-out callback in static configuration.
 * Each step is a separate static call, so the host must call each one at startup, and the routes
 * must be registered before navigating to any of these names.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountCreation;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;
using QUAVOVIK.MAUI.Tools.Utilities;
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount;

public static class CommonUserAccountInitializer
{
    public static void RegisterDependencyInjection(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        // Each manager is a singleton built by a factory lambda so it can receive the API base
        // URL; one instance is shared for the app's whole lifetime.
        mauiAppBuilder.Services.AddSingleton<IEcosystemUserManager>(_ => new EcosystemUserManager(calvinixApiUrl));
        mauiAppBuilder.Services.AddSingleton<IEcosystemOptionManager>(_ => new EcosystemOptionManager(calvinixApiUrl));
        mauiAppBuilder.Services.AddSingleton<IEcosystemSupportZoneManager>(_ => new EcosystemSupportZoneManager(calvinixApiUrl));
            
        // Account update
        mauiAppBuilder.Services.AddTransient<UserProfileViewModel>();
        mauiAppBuilder.Services.AddTransient<EditPasswordViewModel>();
            
        ToolsUtilitiesDependencyRecorder.Register(mauiAppBuilder);
    }
    
    /// <summary>
    /// The route strings here are the names navigation must use; a page is reachable by name only
    /// after this has run.
    /// </summary>
    public static void InitializeShellRouting()
    {
        // Connection
        Routing.RegisterRoute("LoginPage", typeof(LoginPage));
            
        // Account creation
        Routing.RegisterRoute("NewAccountIdentityPage", typeof(NewAccountIdentityPage));
        Routing.RegisterRoute("NewAccountPreferences", typeof(NewAccountPreferences));
        Routing.RegisterRoute("NewAccountContactPage", typeof(NewAccountContactPage));
        Routing.RegisterRoute("PhoneCodeSelectionPage", typeof(PhoneCodeSelectionPage));
        Routing.RegisterRoute("NewAccountPasswordPage", typeof(NewAccountPasswordPage));
        Routing.RegisterRoute("NewAccountConfirmationPage", typeof(NewAccountConfirmationPage));
            
        Routing.RegisterRoute("NewAccountLanguagePickerPage", typeof(NewAccountLanguagePickerPage));
            
        Routing.RegisterRoute("AccountResetPasswordPage", typeof(AccountResetPasswordPage));
        Routing.RegisterRoute("CaptchaPage", typeof(CaptchaPage));
            
        // Account update
        Routing.RegisterRoute("UserProfilePage", typeof(UserProfilePage));
        Routing.RegisterRoute("EditDataPage", typeof(EditDataPage));
        Routing.RegisterRoute("EditMailPage", typeof(EditMailPage));
        Routing.RegisterRoute("EditPhonePage", typeof(EditPhonePage));
        Routing.RegisterRoute("EditPasswordPage", typeof(EditPasswordPage));
        Routing.RegisterRoute("AccountSettingSelectionPage", typeof(AccountSettingSelectionPage));
    }
    
    /// <summary>
    /// Stored in static properties, so a later call replaces both links for the whole app.
    /// </summary>
    public static void InitializeUrls(string conditionsOfUseUrl, string privacyPolicyUrl)
    {
        ConfigurationHelper.ConditionsOfUseUrl = conditionsOfUseUrl;
        ConfigurationHelper.PrivacyPolicyUrl = privacyPolicyUrl;
    }
    
    /// <summary>
    /// Only one sign-out action is kept; each call replaces the previous one.
    /// </summary>
    public static void InitializeDisconnectionAction(Func<Task> disconnectionAction) {
        ConfigurationHelper.DisconnectionAction = disconnectionAction;
    }
}
