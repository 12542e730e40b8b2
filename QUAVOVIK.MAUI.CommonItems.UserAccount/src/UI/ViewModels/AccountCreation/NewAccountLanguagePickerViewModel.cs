/*
 * Shows the languages to choose from at the start of account creation and starts a new
 * AccountModel that carries the chosen one. The constructor resolves the option manager and the
 * language helper, then starts InitUI without awaiting it, so the list fills in later while
 * LanguageLoading is true. InitUI fetches the languages, merges them through the helper, and
 * preselects the closest match to the current culture, then DefaultConfiguration.DefaultLanguage,
 * then the first item. UpdateSelection keeps the IsSelected flags in step with SelectedItem. Next
 * looks up the Language whose code matches the selected Value and navigates to
 * "NewAccountIdentityPage" with the model under the key "UserAccount".
 */
using System.Globalization;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;

internal class NewAccountLanguagePickerViewModel : NotifyPropertyChangedBase
{
    #region Properties

    private readonly IEcosystemOptionManager _optionManager;
    private readonly LanguageAggregatorHelper _languageAggregatorHelper;
    /// <summary>
    /// Holds the merged list that the picker items were built from, so Next can map a selected code
    /// back to a full Language object.
    /// </summary>
    private List<Ecosystem.Common.Domain.App.Language> _languages;

    private AccountModel _userAccount;
    private ObservableRangeCollection<ListPickerItemModel> _itemList;
    public ObservableRangeCollection<ListPickerItemModel> ItemList
    {
        get => _itemList;
        set => UpdateValue(ref _itemList, value);
    }

    private ListPickerItemModel _selectedItem;

    public ListPickerItemModel SelectedItem
    {
        get => _selectedItem;
        set => UpdateValue(ref _selectedItem, value);
    }

    private bool _languageLoading;
    public bool LanguageLoading
    {
        get => _languageLoading;
        set => UpdateValue(ref _languageLoading, value);
    }
    private bool _nextButtonEnabled;
    public bool NextButtonEnabled
    {
        get => _nextButtonEnabled;
        set => UpdateValue(ref _nextButtonEnabled, value);
    }

    public AsyncCommand NextCommand { get; set; }

    #endregion

    #region Constructor

    public NewAccountLanguagePickerViewModel()
    {
        _optionManager = DependencyResolver.Resolve<IEcosystemOptionManager>();
        _languageAggregatorHelper = DependencyResolver.Resolve<LanguageAggregatorHelper>();

        NextCommand = new AsyncCommand(Next);

        InitUI();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Because this method is async void, the constructor returns before the languages load.
    /// NextButtonEnabled becomes true only at the end of the successful path and stays false when
    /// the request fails.
    /// </summary>
    public async void InitUI()
    {
        LanguageLoading = true;

        CalvinixReportWithData<List<Ecosystem.Common.Domain.App.Language>> languageReport = await _optionManager.GetLanguages();

        if (languageReport.Status != CalvinixReportStatus.RequestSuccess)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, "Can't retrieve languages, please retry");

            LanguageLoading = false;
            return;
        }

        List<Ecosystem.Common.Domain.App.Language> modifiedLanguages = _languageAggregatorHelper.ManageLanguageBetweenEcosystemAndResx(languageReport.Data);

        // The match is made against the merged list, not the raw report data, so it only picks a
        // language that the picker will show.
        var closestMatch = _languageAggregatorHelper.FindClosestLanguageMatch(CultureInfo.CurrentCulture.Name, modifiedLanguages);

        _languages = modifiedLanguages;
        var collection = new ObservableRangeCollection<ListPickerItemModel>();

        foreach (var language in _languages)
        {
            // The codes are compared without regard to case, so a match coded "fr-FR" selects an
            // item coded "fr-fr". When closestMatch is null, no item is selected here.
            collection.Add(new ListPickerItemModel()
            {
                Name = language.Name,
                Value = language.Code,
                IsSelected = closestMatch is not null && string.Equals(closestMatch.Code, language.Code, StringComparison.CurrentCultureIgnoreCase)
            });
        }

        // Fallback when nothing matched the culture: select the item whose Value equals the
        // default language code, or the first item when there is none.
        if (!collection.Any(x => x.IsSelected))
        {
            // SingleOrDefault throws if two items carry the default code.
            var selectedLanguage = collection.SingleOrDefault(x => (string)x.Value == DefaultConfiguration.DefaultLanguage);

            if (selectedLanguage is null)
            {
                collection[0].IsSelected = true;

            }
            else
            {
                selectedLanguage.IsSelected = true;

            }
        }


        ItemList = collection;
        // Single expects exactly one selected item, so two languages that share the matched code
        // would make it throw.
        SelectedItem = collection.Single(x => x.IsSelected);

        LanguageLoading = false;
        NextButtonEnabled = true;
    }

    private async Task Next()
    {
        try
        {
            // The nested initializer "User = { ... }" sets Language on the User object that
            // AccountModel already holds; it does not create a new User.
            _userAccount = new AccountModel
            {
                User =
                {
                    Language = _languages.Single(x => x.Code.ToLower() == SelectedItem.Value.ToString()?.ToLower())
                }
            };

            IDictionary<string, object> parameters = new Dictionary<string, object> { { nameof(UserAccount), _userAccount } };

            await Shell.Current.GoToAsync("NewAccountIdentityPage", parameters);
        }
        catch (Exception)
        {
            // Every exception lands here, including one raised by navigation, and the page stays
            // where it is.
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
        }
    }

    /// <summary>
    /// Items are matched by Name, not by Value. The matching item is set to selected, and any other
    /// item that is still selected is cleared, so only one stays selected when names are unique.
    /// </summary>
    public void UpdateSelection()
    {
        foreach (var item in ItemList)
        {
            if (item.Name == SelectedItem.Name)
            {
                item.IsSelected = true;
            }
            else
            {
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                }
            }
        }
    }
    
    #endregion
}
