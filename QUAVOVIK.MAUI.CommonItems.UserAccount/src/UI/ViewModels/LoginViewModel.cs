/*
 * Abstract base for login screens: subclasses decide what happens after a successful login and how
 * the navigation menu opens. The view calls InitUI to reset password masking and prefill stored
 * credentials, and assigns _dataForm so Login can validate. Login validates, tags Sentry with the
 * address, shows a loader, calls LogonUser, and turns each failure status into a snackbar, popup
 * or navigation. On success it stores the token, loads the user profile, builds and saves a
 * UserInfo, then hands it to AfterSuccessfulLogin. A finally block closes the loader unless a
 * failure path already closed it.
 */
using System.ComponentModel.DataAnnotations;

using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

using Microsoft.Maui.ApplicationModel;

using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;

public abstract class LoginViewModel : NotifyPropertyChangedBase
{
    readonly IEcosystemUserManager _ecosystemUserManager;

    UserInfo _userInfo;

    /// <summary>
    /// Read once in the constructor; AppVersionText formats it on every read, and since it never
    /// changes no change notification is raised.
    /// </summary>
    readonly string _appVersion;


    /// <summary>
    /// Set by the view; Login calls ValidateChanges on it, so it must be assigned before the
    /// command runs.
    /// </summary>
    public RadDataForm _dataForm { get; set; }

    string _email;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [RegularExpression(@"^[\p{L}\w\.\-]+@([\p{L}\w-]+\.)+[\p{L}\w]{2,}$", ErrorMessageResourceType = typeof(CommonResources),
        ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
    [Display(Name = nameof(CommonResources.ACCOUNT_EMAIL_ADDRESS), ResourceType = typeof(CommonResources))]
    public string EMail
    {
        get => _email;
        set => UpdateValue(ref _email, value);
    }

    string _password;
    /// <summary>
    /// Only presence is checked; the value is sent as typed to LogonUser and also stored in
    /// UserInfo and passed to the confirmation page.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [Display(Name = nameof(CommonResources.ACCOUNT_PASSWORD), ResourceType = typeof(CommonResources))]
    public string Password
    {
        get => _password;
        set => UpdateValue(ref _password, value);
    }

    /// <summary>
    /// These three flags move together: ShowPassword and HidePassword keep the entry type and the
    /// two icons in step, with exactly one icon visible.
    /// </summary>
    bool _isPasswordEntryPasswordType;
    public bool IsPasswordEntryPasswordType
    {
        get => _isPasswordEntryPasswordType;
        set => UpdateValue(ref _isPasswordEntryPasswordType, value);
    }

    bool _isVisiblePasswordIconVisible;
    public bool IsVisiblePasswordIconVisible
    {
        get => _isVisiblePasswordIconVisible;
        set => UpdateValue(ref _isVisiblePasswordIconVisible, value);
    }

    bool _isHiddenPasswordIconVisible;
    public bool IsHiddenPasswordIconVisible
    {
        get => _isHiddenPasswordIconVisible;
        set => UpdateValue(ref _isHiddenPasswordIconVisible, value);
    }

    public string AppVersionText => string.Format(CommonResources.DEVICE_LIST_APP_VERSION, _appVersion);

    public AsyncCommand ForgotPasswordCommand { get; set; }
    public AsyncCommand LoginCommand { get; set; }
    public AsyncCommand CreateAccountCommand { get; set; }
    public Command ShowPasswordCommand { get; set; }
    public Command HidePasswordCommand { get; set; }
    public AsyncCommand OpenNavigationMenuCommand { get; set; }

    public LoginViewModel()
    {
        _ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
        _appVersion = AppInfo.Current.VersionString;

        // Init commands
        ForgotPasswordCommand = new AsyncCommand(ForgotPassword);
        LoginCommand = new AsyncCommand(Login);
        CreateAccountCommand = new AsyncCommand(CreateAccount);
        ShowPasswordCommand = new Command(ShowPassword);
        HidePasswordCommand = new Command(HidePassword);
        OpenNavigationMenuCommand = new AsyncCommand(OpenNavigationMenu);
    }

    /// <summary>
    /// Always resets to a masked entry with the show icon; when no user info is stored it returns
    /// early and leaves EMail and Password unchanged.
    /// </summary>
    public void InitUI()
    {
        IsPasswordEntryPasswordType = true;
        IsVisiblePasswordIconVisible = true;
        IsHiddenPasswordIconVisible = false;

        var userInfo = CommonUserManager.GetUserInfo();
        if (userInfo == null)
        {
            return;
        }

        EMail = userInfo.Email;
        Password = userInfo.Password;
    }

    async Task ForgotPassword()
    {
        // The dictionary key matches the QueryProperty on AccountResetPasswordViewModel, so the
        // address typed here carries over to the reset form.
        await Shell.Current.GoToAsync("AccountResetPasswordPage", new Dictionary<string, object>
        {
            [nameof(AccountResetPasswordViewModel.EMail)] = EMail
        });
    }

    async Task OpenNavigationMenu()
    {
        await OpenNavigationMenuAction();
    }

    async Task Login()
    {
        if (!_dataForm.ValidateChanges())
        {
            return;
        }
        // The tag is added before the logon call, so any event recorded during the attempt carries
        // the address.
        DefaultSentryInitializer.AddTag(new SentryTag("DIGIT-User", EMail));

        // Lets the finally block skip a second Close when a failure path has already closed the
        // loader.
        var loaderAlreadyClosed = false;
        var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
        // Not awaited because the toolkit's ShowPopupAsync completes only when the popup closes,
        // which would block the logon until then.
        Shell.Current.ShowPopupAsync(loader);

        try
        {
            var result = await _ecosystemUserManager.LogonUser(EMail, Password);

            if (result.Status != QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK)
            {
                // Kept when the status is Redirection with neither NeedToken nor
                // NeedGoogleAuthenticatorChallenge, or Precondition_Failed with a LogonStatus the
                // inner switch does not handle.
                var localizedError = "Unknown error";
                // Closed before any popup, snackbar or navigation so the loader does not cover
                // them.
                loader.Close();
                loaderAlreadyClosed = true;

                if (result.Status == QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.Redirection)
                {
                    if (result.Data.Status == LogonStatus.NeedToken)
                    {
                        // An account that still needs its confirmation token goes to the
                        // confirmation page with both credentials instead of showing an error.
                        await Shell.Current.GoToAsync("NewAccountConfirmationPage", new Dictionary<string, object>
                        {
                            ["EmailUserAccount"] = EMail,
                            ["PasswordUserAccount"] = Password
                        });
                        return;
                    }
                    else if (result.Data.Status == LogonStatus.NeedGoogleAuthenticatorChallenge)
                    {
                        localizedError = CommonResources.LOGIN_FAILED_REQUEST_TWO_FACTORS_CONFIRMATION;
                    }
                }
                else
                {
                    switch (result.Status)
                    {
                        case QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.Precondition_Failed:
                            switch (result.Data.Status)
                            {
                                case LogonStatus.NotAccepted:

                                    // Remaining attempts are MaxLogonAllowed minus FailedCount:
                                    // with 5 and 3 the result is 2, giving the plain failure
                                    // snackbar; with 5 and 5 it is 0, giving the warning popup
                                    // instead and no snackbar.
                                    if (result.Data.MaxLogonAllowed - result.Data.FailedCount > 0)
                                    {
                                        localizedError = CommonResources.LOGIN_FAILED;
                                    }
                                    else
                                    {
                                        // The popup is not awaited, so the method returns and the
                                        // finally block runs while it is still on screen.
                                        PopupGenerator.Show(new MessagePopup(CommonResources.LOGIN_FAILED_WARNING_BEFORE_LOCK_ACCOUNT,
                                                EnumAlertLevel.Error.ToString(), isIconVisible: false, CommonResources.GENERAL_UNDERSTAND, title: CommonResources.LOGIN_FAILED_POPUP_TITLE));
                                        return;
                                    }
                                    break;
                                case LogonStatus.Lock:
                                    PopupGenerator.Show(new MessagePopup(CommonResources.LOGIN_FAILED_CREDENTIALS_LOCK_ACCOUNT,
                                            EnumAlertLevel.Warning.ToString(), isIconVisible: false, CommonResources.GENERAL_UNDERSTAND, title: CommonResources.LOGIN_FAILED_POPUP_TITLE));
                                    return;
                                case LogonStatus.LockByAdmin:
                                case LogonStatus.LockByUser:
                                case LogonStatus.LockBySystem:
                                    PopupGenerator.Show(new MessagePopup(CommonResources.LOGIN_FAILED_LOCKED_ACCOUNT,
                                            EnumAlertLevel.Warning.ToString(), isIconVisible: false, CommonResources.GENERAL_UNDERSTAND, title: CommonResources.LOGIN_FAILED_POPUP_TITLE));
                                    return;
                            }
                            break;

                        case QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.NO_CONTENT:
                            localizedError = CommonResources.LOGIN_UNKNOWN_USER;
                            break;

                        case QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.NO_INTERNET:
                            localizedError = CommonResources.NO_INTERNET_CONNECTION;
                            break;
                        default:
                            localizedError = CommonResources.GENERAL_OPERATION_FAILED;
                            break;
                    }
                }

                // Every failure path that did not return earlier ends here with one snackbar.
                SnackBarNotifier.Notify(SnackBarType.ERROR, localizedError, 3.0);

                return;
            }

            // The logon token is handed to the manager before the profile lookup that follows.
            _ecosystemUserManager.SetUserToken(result.Data.WebToken);
            var user = await _ecosystemUserManager.GetUser(EMail);

            if (user.Status != QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK)
            {
                SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED, 3.0);
                return;
            }

            var isAdmin = false;
            // Admin only when a USERLEVEL parameter exists with the exact value "3"; a null list
            // or missing parameter leaves it false.
            var param = user.Data.Parameters?.FirstOrDefault(x => x.Name == "USERLEVEL");
            if (param != null)
            {
                isAdmin = param.Value == "3";
            }

            var newUserInfo = new UserInfo
            {
                Firstname = user.Data.Firstname,
                Email = EMail,
                Password = Password,
                IsAdmin = isAdmin,
                Language = user.Data.Language?.Code ?? DefaultConfiguration.DefaultLanguage,
                CountryIsoCode = user.Data.CountryIsoCode,
                CanCreatePreset = user.Data.Roles?.Any(x => x.Code == "ADD_PRESET") ?? false,
                Token = result.Data.WebToken,
                UserUnitsSystem = System.Enum.TryParse(typeof(UserUnitsSystem), user.Data.UnitSystem.Name, true, out var r) ? (UserUnitsSystem)r : UserUnitsSystem.Metric,
                TokenMaxValidityDate = DateTimeOffset.FromUnixTimeSeconds(result.Data.ValidityDate).Date,
                SupportZoneInfo = user.Data.SupportZoneInfo
            };

            // If saving fails the user sees an error and AfterSuccessfulLogin is not called.
            if (!CommonUserManager.SaveUserInfo(newUserInfo))
            {
                SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED, 3.0);
                return;
            }
            // Runs inside the try, so the loader stays open until the subclass hook finishes.
            await AfterSuccessfulLogin(newUserInfo);
        }
        finally
        {
            // Covers success, every early return and any exception from the calls above.
            if (!loaderAlreadyClosed)
            {
                loader.Close();
            }
        }
    }

    async Task CreateAccount()
    {
        // Account creation needs the network up front, while Login reports connectivity problems
        // through the NO_INTERNET status instead.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_NO_INTERNET_ACTION_MESSAGE,
                EnumAlertLevel.Warning.ToString(), isIconVisible: false, CommonResources.GENERAL_OK, title: CommonResources.POPUP_NO_INTERNET_TITLE, icon: "no_internet_icon"));
            return;
        }

        await Shell.Current.GoToAsync("NewAccountLanguagePickerPage");
    }

    /// <summary>
    /// Shows the password in clear text and swaps to the hide icon; HidePassword below does the
    /// reverse.
    /// </summary>
    void ShowPassword()
    {
        ShowHiddenPasswordIcon();
        IsPasswordEntryPasswordType = false;
    }

    void HidePassword()
    {
        ShowVisiblePasswordIcon();
        IsPasswordEntryPasswordType = true;
    }

    void ShowVisiblePasswordIcon()
    {
        IsVisiblePasswordIconVisible = true;
        IsHiddenPasswordIconVisible = false;
    }

    void ShowHiddenPasswordIcon()
    {
        IsVisiblePasswordIconVisible = false;
        IsHiddenPasswordIconVisible = true;
    }

    /// <summary>
    /// Receives the UserInfo already saved through CommonUserManager.
    /// </summary>
    public abstract Task AfterSuccessfulLogin(UserInfo user);

    /// <summary>
    /// Called by OpenNavigationMenuCommand; each subclass supplies the menu behaviour.
    /// </summary>
    public abstract Task OpenNavigationMenuAction();
}
