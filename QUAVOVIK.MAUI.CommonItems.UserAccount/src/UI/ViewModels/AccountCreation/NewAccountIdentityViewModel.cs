/*
 * Collects the first name, last name and company for a new account and writes them into an
 * AccountModel that arrives through Shell navigation and is passed on again. The data annotations
 * on the three properties set the rules that the data form checks. When NextCommand runs, Next
 * asks _dataForm to validate and stops if that fails. Otherwise it copies the values into
 * UserAccount.User and navigates to "NewAccountPreferences" with the same model under the
 * "UserAccount" key. Both _dataForm and UserAccount must be set before Next runs, because Next
 * dereferences both without a null check.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;

/// <summary>
/// Shell copies the navigation parameter named "UserAccount" into the UserAccount property, so the
/// model built on the earlier page arrives here.
/// </summary>
[QueryProperty(nameof(UserAccount), nameof(UserAccount))]
internal class NewAccountIdentityViewModel : NotifyPropertyChangedBase
{
    #region Properties

    public RadDataForm _dataForm { get; set; }

    public AccountModel UserAccount { get; set; }

    private string _firstName;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    [Display(Name = "ACCOUNT_FIRST_NAME", ResourceType = typeof(CommonResources))]
    [RegularExpression(@"^[\p{L}' -]+$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    public string FirstName
    {
        get => _firstName;
        set => UpdateValue(ref _firstName, value);
    }
    
    private string _lastName;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    [Display(Name = "ACCOUNT_LAST_NAME", ResourceType = typeof(CommonResources))]
    [RegularExpression(@"^[\p{L}' -]+$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    public string LastName
    {
        get => _lastName;
        set => UpdateValue(ref _lastName, value);
    }

    private string _company;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    [Display(Name = "ACCOUNT_COMPANY", ResourceType = typeof(CommonResources))]
    public string Company
    {
        get => _company;
        set => UpdateValue(ref _company, value);
    }

    public AsyncCommand NextCommand { get; set; }

    #endregion

    #region Constructor

    public NewAccountIdentityViewModel()
    {
        NextCommand = new AsyncCommand(Next);
    }

    #endregion

    #region Methods

    private async Task Next()
    {
        // ValidateChanges returns false when any annotated rule fails, so invalid text never
        // reaches the model.
        if (!_dataForm.ValidateChanges())
        {
            return;
        }

        UserAccount.User.Firstname = FirstName;
        UserAccount.User.Lastname = LastName;
        UserAccount.User.Company = Company;

        // The key equals the property name, so a page that declares the same query property
        // receives the same model instance.
        IDictionary<string, object> parameters = new Dictionary<string, object> { { nameof(UserAccount), UserAccount } };

        await Shell.Current.GoToAsync("NewAccountPreferences", parameters);
    }

    #endregion
}
