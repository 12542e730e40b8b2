/*
 * Drives a change-password form. Init loads the signed-in user's email and stored password from
 * CommonUserManager, and the annotated properties let the attached RadDataForm check the three
 * entries. ConfirmCommand then sends the old and new password to IEcosystemUserManager. On success
 * the locally stored password is replaced and the page navigates back; on failure the user stays
 * on the page with an error snack bar. Three toggle commands each flip one entry's password-type
 * flag, and PasswordRulesInfoCommand shows the rules in a popup. Both Init and the DataForm
 * assignment must happen before ConfirmCommand runs.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Threading.Tasks;
using Telerik.Maui.Controls;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;

/// <summary>
/// Shell navigation fills NavigationTitle from the query parameter of the same name.
/// </summary>
[QueryProperty("NavigationTitle", "NavigationTitle")]
public class EditPasswordViewModel : BaseViewModel
{
    private readonly IEcosystemUserManager _ecosystemUserManager;
    private string _navigationTitle;
    /// <summary>
    /// Holds the stored password loaded by Init, which the Compare rule on OldPassword checks
    /// against.
    /// </summary>
    private string _currentPassword;
    private string _userMail;

    private string _oldPassword;
    private string _newPassword;
    private string _confirmPassword;
    private bool _isOldPasswordEntryPasswordType;
    private bool _isNewdPasswordEntryPasswordType;
    private bool _isConfirmPasswordEntryPasswordType;

    /// <summary>
    /// Assigned from outside; Confirm calls ValidateChanges on it, so it must be set before
    /// ConfirmCommand executes.
    /// </summary>
    public RadDataForm DataForm { get; set; }

    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);

    }

    public string CurrentPassword
    {
        get => _currentPassword;
        set => SetProperty(ref _currentPassword, value);
    }

    public string UserMail
    {
        get => _userMail;
        set => SetProperty(ref _userMail, value);
    }

    /// <summary>
    /// Compare makes the typed current password fail validation unless it equals CurrentPassword,
    /// so a wrong old password is rejected before any server call.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED_GENERAL))]
    [Compare(nameof(CurrentPassword), ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_PASSWORD))]
    [Display(Name = nameof(CommonResources.ACCOUNT_CURRENT_PASSWORD), ResourceType = typeof(CommonResources))]
    public string OldPassword
    {
        get => _oldPassword;
        set => SetProperty(ref _oldPassword, value);
    }

    /// <summary>
    /// The pattern needs at least one uppercase letter, one lowercase letter, one digit, one
    /// non-word character or underscore, and 8 or more characters in total: "Abcdef1!" passes,
    /// while "abcdef1!" fails for lack of an uppercase letter. RegularExpression accepts empty
    /// input, so Required is what rejects a blank field.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED_GENERAL))]
    [Display(Name = nameof(CommonResources.ACCOUNT_NEW_PASSWORD), ResourceType = typeof(CommonResources))]
    [RegularExpression("^(?=.*[A-Z])(?=.*[a-z])(?=.*\\d)(?=.*[\\W_]).{8,}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
    public string NewPassword
    {
        get => _newPassword;
        set => SetProperty(ref _newPassword, value);
    }

    /// <summary>
    /// Must equal NewPassword and also match the same pattern, so a mismatch reports
    /// VALIDATION_FIELDS_DIFFERENT even when both values are well formed.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED_GENERAL))]
    [Compare(nameof(NewPassword), ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_FIELDS_DIFFERENT))]
    [Display(Name = nameof(CommonResources.ACCOUNT_CONFIRM_PASSWORD), ResourceType = typeof(CommonResources))]
    [RegularExpression("^(?=.*[A-Z])(?=.*[a-z])(?=.*\\d)(?=.*[\\W_]).{8,}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
    public string ConfirmPassword
    {
        get => _confirmPassword;
        set => SetProperty(ref _confirmPassword, value);
    }

    /// <summary>
    /// All three flags start true in the constructor, and each Change...EntryType command inverts
    /// exactly one of them.
    /// </summary>
    public bool IsOldPasswordEntryPasswordType
    {
        get => _isOldPasswordEntryPasswordType;
        set => SetProperty(ref _isOldPasswordEntryPasswordType, value);
    }

    public bool IsNewPasswordEntryPasswordType
    {
        get => _isNewdPasswordEntryPasswordType;
        set => SetProperty(ref _isNewdPasswordEntryPasswordType, value, nameof(IsNewPasswordEntryPasswordType));
    }

    public bool IsConfirmPasswordEntryPasswordType
    {
        get => _isConfirmPasswordEntryPasswordType;
        set => SetProperty(ref _isConfirmPasswordEntryPasswordType, value);
    }

    public AsyncCommand ConfirmCommand { get; set; }
    public Command ChangeOldPasswordEntryTypeCommand { get; set; }
    public Command ChangeNewPasswordEntryTypeCommand { get; set; }
    public Command ChangeConfirmPasswordEntryTypeCommand { get; set; }
    public AsyncCommand PasswordRulesInfoCommand { get; set; }

    public EditPasswordViewModel(IEcosystemUserManager ecosystemUserManager) 
    {
        _ecosystemUserManager = ecosystemUserManager;

        IsOldPasswordEntryPasswordType = true;
        IsNewPasswordEntryPasswordType = true;
        IsConfirmPasswordEntryPasswordType = true;

        ConfirmCommand = new AsyncCommand(Confirm);
        ChangeOldPasswordEntryTypeCommand = new Command(ChangeOldPasswordEntryType);
        ChangeNewPasswordEntryTypeCommand = new Command(ChangeNewPasswordEntryType);
        ChangeConfirmPasswordEntryTypeCommand = new Command(ChangeConfirmPasswordEntryType);
        PasswordRulesInfoCommand = new AsyncCommand(PasswordRulesInfo);

    }

    /// <summary>
    /// Must run before Confirm, because it supplies the email used to identify the account and the
    /// password the OldPassword check compares against. When no user is found it only shows an
    /// error and leaves both values unset.
    /// </summary>
    public void Init()
    {
        
        //get user info
        var user = CommonUserManager.GetUserInfo();
        if(user == null)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.USER_PROFILE_USER_NOT_FOUND);
            return;
        }
        //save email. It's required for the password update
        UserMail = user.Email;

        //store user info for future confirmation
        CurrentPassword = user.Password;
    }


   
    private async Task Confirm() 
    {
        // When validation fails nothing else happens.
        var formValidation = DataForm.ValidateChanges();
        if(formValidation)
        {
            LoaderPopupPage loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // Not awaited, because the CommunityToolkit ShowPopupAsync task completes only when
            // the popup closes; awaiting it here would stall the update until loader.Close.
            Shell.Current.ShowPopupAsync(loader);

            // Any status other than OK counts as failure. On failure the loader closes and the
            // page stays open.
            var resp = await _ecosystemUserManager.UpdateUserPassword(UserMail, new UpdateUserPassword() { OldPassword = OldPassword, NewPassword = NewPassword });
            if(resp.Status != CalvinixReportStatus.OK)
            {
                loader.Close();
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            } else
            {
                // The local copy is replaced only after the server reports OK.
                CommonUserManager.UpdatePassword(NewPassword);
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);

                // The loader stays up for 1.5 s after the success notice, then closes, and ".."
                // pops back one page.
                await Task.Delay(1500);

                loader.Close();
                await Shell.Current.GoToAsync("..");

            }
        }
        
    }


    private void ChangeOldPasswordEntryType()
    {
        IsOldPasswordEntryPasswordType = !IsOldPasswordEntryPasswordType;
    }

    private void ChangeNewPasswordEntryType()
    {
        IsNewPasswordEntryPasswordType = !IsNewPasswordEntryPasswordType;
    }
    private void ChangeConfirmPasswordEntryType()
    {
        IsConfirmPasswordEntryPasswordType = !IsConfirmPasswordEntryPasswordType;
    }

    /// <summary>
    /// Lists the five rules in the same order as the constraints of the NewPassword pattern, then
    /// waits until the popup returns.
    /// </summary>
    private async Task PasswordRulesInfo()
    {
        List<string> rulesList = new List<string>() { 
            CommonResources.RULES_HEIGHT_CHARACTERS, 
            CommonResources.RULES_ONE_UPPERCASE , 
            CommonResources.RULES_ONE_LOWERCASE, 
            CommonResources.RULES_ONE_DIGIT, 
            CommonResources.RULES_ONE_SPECIAL_CHARACTER
        };
        await PopupGenerator.Show(new MessagePopup(null, GUI.CustomTools.Enums.EnumAlertLevel.Information.ToString(), true,
            CommonResources.GENERAL_UNDERSTAND, "", CommonResources.RULES_PASSWORD_TITLE, "", rulesList));
    }
}
