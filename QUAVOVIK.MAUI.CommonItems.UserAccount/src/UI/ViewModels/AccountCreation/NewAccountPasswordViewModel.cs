/*
 * Final step of account creation: takes and confirms a password, passes a captcha page, registers
 * the user and moves on to the confirmation page. Each password entry has a masking flag and a
 * pair of icon flags. The Show and Hide commands flip these through helpers that keep exactly one
 * icon of each pair visible. Next runs in order: form validation, storing the password in the
 * model, a validating loader with a delay, navigation to CaptchaPage, closing the loader, awaiting
 * the captcha, then RegisterUser behind a second loader. A failed registration status is turned
 * into a popup or a snackbar. On success, Next navigates to NewAccountConfirmationPage with the
 * email and password as parameters.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountCreation;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;
using Command = MvvmHelpers.Commands.Command;
using Enums = QUAVOVIK.MAUI.GUI.CustomTools.Enums;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;

/// <summary>
/// Shell copies the navigation parameter named "UserAccount" into UserAccount, so this page
/// receives the model built by the earlier steps.
/// </summary>
[QueryProperty(nameof(UserAccount), nameof(UserAccount))]
internal class NewAccountPasswordViewModel : NotifyPropertyChangedBase
{
    #region Properties

    private readonly IEcosystemUserManager _ecosystemUserManager;

    public RadDataForm _dataForm { get; set; }

    public AccountModel UserAccount { get; set; }

    private string _password;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    [MinLength(8, ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_MIN_LENGTH")]
    [RegularExpression(@"^(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[\W_]).{8,}$",
        ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    [Display(Name = "ACCOUNT_NEW_PASSWORD", ResourceType = typeof(CommonResources))]
    public string Password
    {
        get => _password;
        set => UpdateValue(ref _password, value);
    }
    private string _confirmPassword;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    [MinLength(8, ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_MIN_LENGTH")]
    [Compare(nameof(Password), ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_FIELDS_DIFFERENT")]
    [RegularExpression(@"^(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[\W_]).{8,}$",
        ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    [Display(Name = "ACCOUNT_CONFIRM_PASSWORD", ResourceType = typeof(CommonResources))]
    public string ConfirmPassword
    {
        get => _confirmPassword;
        set => UpdateValue(ref _confirmPassword, value);
    }

    /// <summary>
    /// True means the entry masks its text. ShowPassword sets it to false and HidePassword sets it
    /// back to true.
    /// </summary>
    private bool _isPasswordEntryPasswordType;

    public bool IsPasswordEntryPasswordType
    {
        get => _isPasswordEntryPasswordType;
        
        set => UpdateValue(ref _isPasswordEntryPasswordType, value);
    }

    private bool _isConfirmPasswordEntryPasswordType;

    public bool IsConfirmPasswordEntryPasswordType
    {
        get => _isConfirmPasswordEntryPasswordType;

        set => UpdateValue(ref _isConfirmPasswordEntryPasswordType, value);
    }

    private bool _isVisiblePasswordIconVisible;

    public bool IsVisiblePasswordIconVisible
    {
        get => _isVisiblePasswordIconVisible;
        set => UpdateValue(ref _isVisiblePasswordIconVisible, value);
    }

    private bool _isHiddenPasswordIconVisible;

    public bool IsHiddenPasswordIconVisible
    {
        get => _isHiddenPasswordIconVisible;
        set => UpdateValue(ref _isHiddenPasswordIconVisible, value);
    }

    private bool _isVisibleConfirmPasswordIconVisible;

    public bool IsVisibleConfirmPasswordIconVisible
    {
        get => _isVisibleConfirmPasswordIconVisible;
        set => UpdateValue(ref _isVisibleConfirmPasswordIconVisible, value);
    }

    private bool _isHiddenConfirmPasswordIconVisible;

    public bool IsHiddenConfirmPasswordIconVisible
    {
        get => _isHiddenConfirmPasswordIconVisible;
        set => UpdateValue(ref _isHiddenConfirmPasswordIconVisible, value);
    }

    public AsyncCommand NextCommand { get; set; }
    public Command ShowPasswordCommand { get; set; }
    public Command HidePasswordCommand { get; set; }
    public Command ShowConfirmPasswordCommand { get; set; }
    public Command HideConfirmPasswordCommand { get; set; }
    public AsyncCommand PasswordRulesInfoCommand { get; set; }

    #endregion

    #region Constructor

    public NewAccountPasswordViewModel()
    {
        _ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();

        NextCommand = new AsyncCommand(Next);
        ShowPasswordCommand = new Command(ShowPassword);
        HidePasswordCommand = new Command(HidePassword);
        ShowConfirmPasswordCommand = new Command(ShowConfirmPassword);
        HideConfirmPasswordCommand = new Command(HideConfirmPassword);
        PasswordRulesInfoCommand = new AsyncCommand(PasswordRulesInfo);

        InitUI();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Starts with both entries masked and the "visible" icons shown. The "hidden" icon flags keep
    /// their default of false.
    /// </summary>
    private void InitUI()
    {
        IsPasswordEntryPasswordType = true;
        IsConfirmPasswordEntryPasswordType = true;
        IsVisiblePasswordIconVisible = true;
        IsVisibleConfirmPasswordIconVisible = true;
    }

    private async Task Next()
    {
        // Stops before touching the model if any annotation on either password field fails.
        if (!_dataForm.ValidateChanges())
        {
            return;
        }

        UserAccount.User.Password = Password;
        
        var validatingLoader = new LoaderPopupPage(CommonResources.GENERAL_VALIDATING);
        // The popup task is discarded so that Next keeps running while the loader is displayed.
        // The loader is closed explicitly later.
        _ = Shell.Current.ShowPopupAsync(validatingLoader);

        // Small delay to mimic real validation 
        await Task.Delay(2000);

        // Move to Captcha page behind the loader
        await Shell.Current.GoToAsync(nameof(CaptchaPage));

        // The loader closes only after navigation finishes, so the captcha page is already on
        // screen underneath it.
        validatingLoader.Close();

        // Reads the top page of the navigation stack. If it is not a CaptchaPage, Next ends
        // without registering.
        var captchaPage = Shell.Current.Navigation.NavigationStack.LastOrDefault() as CaptchaPage;

        if (captchaPage is null)
        {
            return;
        }

        // Registration happens only after the captcha page reports success. A false result ends
        // Next here.
        if (!await captchaPage.IsCaptchaValidated())
        {
            return;
        }

        var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);

        _ = Shell.Current.ShowPopupAsync(loader);

        // Sends the User object that the earlier steps filled, now with the password set above.
        CalvinixReport registerUserReport = await _ecosystemUserManager.RegisterUser(UserAccount.User);

        if (registerUserReport.Status != CalvinixReportStatus.RequestSuccess)
        {
            // Maps known failure statuses to specific messages; for example,
            // FailedByDuplicatedEmail gives ACCOUNT_CREATION_ERROR_EMAIL_ALREADY_USED. Any other
            // status yields null and falls through to the generic snackbar below.
            var message = registerUserReport.Status switch
            {
                CalvinixReportStatus.ConnectionConstraint => CommonResources.ACCOUNT_CREATION_ERROR_INTERNET_ISSUE,
                CalvinixReportStatus.FailedByDuplicatedEmail => CommonResources.ACCOUNT_CREATION_ERROR_EMAIL_ALREADY_USED,
                CalvinixReportStatus.DbSchemaConstraint => CommonResources.ACCOUNT_CREATION_ERROR_INVALID_PARAMETERS,
                CalvinixReportStatus.Exception => CommonResources.GLOBAL_ERROR_API_INTERNAL_SERVER_ERROR,
                _ => null
            };

            if (message is not null)
            {
                // The loader is closed on every exit path before any feedback appears, so it never
                // covers the error popup or the snackbar.
                loader.Close();

                await PopupGenerator.Show(new MessagePopup(message, Enums.EnumAlertLevel.Error.ToString(), true,
                CommonResources.GENERAL_OK));

                return;
            }

            loader.Close();

            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);

            return;
        }

        loader.Close();

        // These keys are plain strings, so they must match the query property names of the
        // receiving page exactly.
        IDictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "EmailUserAccount", UserAccount.User.Email },
            { "PasswordUserAccount", UserAccount.User.Password }
        };

        await Shell.Current.GoToAsync(nameof(NewAccountConfirmationPage), parameters);
    }

    /// <summary>
    /// Swaps to the "hidden" icon first, then unmasks the password entry.
    /// </summary>
    private void ShowPassword()
    {
        ShowHiddenPasswordIcon();
        IsPasswordEntryPasswordType = false;
    }

    private void HidePassword()
    {
        ShowVisiblePasswordIcon();
        IsPasswordEntryPasswordType = true;
    }

    /// <summary>
    /// Same toggle as ShowPassword, applied to the confirmation entry and its own icon pair.
    /// </summary>
    private void ShowConfirmPassword()
    {
        ShowHiddenConfirmPasswordIcon();
        IsConfirmPasswordEntryPasswordType = false;
    }

    private void HideConfirmPassword()
    {
        ShowVisibleConfirmPasswordIcon();
        IsConfirmPasswordEntryPasswordType = true;
    }

    /// <summary>
    /// Builds the five rule lines and shows them as a list in an info-level popup titled
    /// RULES_PASSWORD_TITLE, with no main message.
    /// </summary>
    private async Task PasswordRulesInfo()
    {
        List<string> message = new List<string>()
        {
            CommonResources.RULES_HEIGHT_CHARACTERS,
            CommonResources.RULES_ONE_UPPERCASE,
            CommonResources.RULES_ONE_LOWERCASE,
            CommonResources.RULES_ONE_DIGIT,
            CommonResources.RULES_ONE_SPECIAL_CHARACTER
        };

        await PopupGenerator.Show(new MessagePopup(null, Enums.EnumAlertLevel.Info.ToString(), true, CommonResources.GENERAL_UNDERSTAND, "", CommonResources.RULES_PASSWORD_TITLE, "", message));
    }

    /// <summary>
    /// This helper and the three below each set one icon flag of a pair to true and the other to
    /// false, so each pair always shows exactly one icon.
    /// </summary>
    private void ShowVisiblePasswordIcon()
    {
        IsVisiblePasswordIconVisible = true;
        IsHiddenPasswordIconVisible = false;
    }

    private void ShowHiddenPasswordIcon()
    {
        IsVisiblePasswordIconVisible = false;
        IsHiddenPasswordIconVisible = true;
    }

    private void ShowVisibleConfirmPasswordIcon()
    {
        IsVisibleConfirmPasswordIconVisible = true;
        IsHiddenConfirmPasswordIconVisible = false;
    }

    private void ShowHiddenConfirmPasswordIcon()
    {
        IsVisibleConfirmPasswordIconVisible = false;
        IsHiddenConfirmPasswordIconVisible = true;
    }

    #endregion
}
