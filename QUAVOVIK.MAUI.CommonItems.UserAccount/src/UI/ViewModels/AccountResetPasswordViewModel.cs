/*
 * Backs a password-reset screen that receives the e-mail address as a Shell query parameter and,
 * on Continue, asks the user manager to send a reset e-mail. Continue first checks connectivity,
 * then validates the form through the RadDataForm the view assigns to _dataForm, then calls
 * ForgetPassword. An unrecognised address offers a choice between staying here and going to
 * account creation, other failures show a snackbar, and success offers to open the mail app before
 * navigating back. The view must set _dataForm before the command runs.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;

/// <summary>
/// The query key "EMail" fills the EMail property when the page is opened, as
/// LoginViewModel.ForgotPassword does with the address typed on the login screen.
/// </summary>
[QueryProperty(nameof(EMail), nameof(EMail))]
internal class AccountResetPasswordViewModel : NotifyPropertyChangedBase
{
    private readonly IEcosystemUserManager _ecosystemUserManager;

    /// <summary>
    /// Set by the view; Continue calls ValidateChanges on it, so it must be assigned before the
    /// command runs.
    /// </summary>
    public RadDataForm _dataForm { get; set; }

    string _email;

    /// <summary>
    /// The form reads these attributes for its required and format checks; the domain part needs at
    /// least one dot-terminated label followed by two or more characters.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [RegularExpression(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,}$", ErrorMessageResourceType = typeof(CommonResources),
        ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
    [Display(Name = nameof(CommonResources.ACCOUNT_EMAIL_ADDRESS), ResourceType = typeof(CommonResources))]
    public string EMail
    {
        get => _email;
        // Goes through the base class UpdateValue so the form sees the new value.
        set => UpdateValue(ref _email, value);
    }

    public AsyncCommand ContinueCommand { get; set; }

    public AccountResetPasswordViewModel()
    {
        _ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();

        ContinueCommand = new AsyncCommand(Continue);
    }

    async Task Continue()
    {
        // Connectivity is checked before validation, so an offline user gets the popup even when
        // the field is invalid.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_NO_INTERNET_MESSAGE,
                EnumAlertLevel.Warning.ToString(), isIconVisible: false, CommonResources.GENERAL_OK, title: CommonResources.POPUP_NO_INTERNET_TITLE, icon: "no_internet_icon"));
            return;
        }

        // Invalid input ends the command without any call or message from this method.
        if (_dataForm.ValidateChanges())
        {
            var result = await _ecosystemUserManager.ForgetPassword(EMail);
            
            if (result.Status != CalvinixReportStatus.OK)
            {
                // NO_CONTENT is the only status given its own handling; every other failure falls
                // to the generic snackbar.
                if (result.Status == CalvinixReportStatus.NO_CONTENT)
                {
                    // A true result from the popup keeps the user on this page to type another
                    // address; otherwise the app goes to the account-creation language picker.
                    if (await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_EMAIL_NOT_RECOGNIZED_MESSAGE,
                        EnumAlertLevel.Warning.ToString(), isIconVisible: false, CommonResources.POPUP_EMAIL_NOT_RECOGNIZED_ENCODE_ANOTHER_MAIL, CommonResources.POPUP_EMAIL_NOT_RECOGNIZED_REGISTER, CommonResources.POPUP_EMAIL_NOT_RECOGNIZED_TITLE)))
                    {
                        return;
                    }

                    await Shell.Current.GoToAsync("../NewAccountLanguagePickerPage");
                }
                else
                {
                    SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED, 2.0);
                }

                return;
            }
            
            if (await PopupGenerator.Show(new MessagePopup(string.Format(CommonResources.POPUP_EMAIL_CHECK_MAIL_MESSAGE, EMail), EnumAlertLevel.Success.ToString(),
                    isIconVisible: false, CommonResources.POPUP_EMAIL_CHECK_MAIL_OPEN_MAILBOX, CommonResources.POPUP_EMAIL_CHECK_MAIL_BACK_SIGN_IN, CommonResources.POPUP_EMAIL_CHECK_MAIL_TITLE)))
            {
                // The mailbox is opened only on a true popup result, but the navigation below runs
                // either way.
                DependencyResolver.Resolve<IOpenManager>().OpenMail();
            }

            // Pops back to the previous page, normally the login screen.
            await Shell.Current.GoToAsync("../");
        }
    }
}
