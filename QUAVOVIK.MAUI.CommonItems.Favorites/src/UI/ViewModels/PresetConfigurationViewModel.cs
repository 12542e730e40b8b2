/*
 * Lists the online presets and lets the user create new ones when the app-specific behaviors allow
 * it. LoadData needs internet. Offline, it clears the current list and shows the no-internet
 * message. Otherwise it fetches the presets and builds rows newest first. On a failed fetch it
 * shows an error snack bar and keeps the previous list. CreatePresetCommandAction asks for a name,
 * creates the preset online and reloads after success.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.GUI.Common.EditParameterPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using MauiPopup.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;

internal class PresetConfigurationViewModel : SharedFavoriteViewModelBase
{
    private bool _loadingInProgress;
    private ObservableRangeCollection<FavoriteModel> _appData;
    private bool _createPresetVisible;

    /// <summary>
    /// Bound to the create button; runs CreatePresetCommandAction.
    /// </summary>
    public AsyncCommand CreatePresetCommand
    {
        get; set;
    }

    public bool LoadingInProgress
    {
        get => _loadingInProgress;
        set => SetProperty(ref _loadingInProgress, value);
    }

    public ObservableRangeCollection<FavoriteModel> AppData
    {
        get => _appData;
        set => SetProperty(ref _appData, value);
    }

    public bool CreatePresetVisible
    {
        get => _createPresetVisible;
        set => SetProperty(ref _createPresetVisible, value);
    }

    public PresetConfigurationViewModel(
        ISpecificFavoritesBehaviors specificFavoritesBehaviors,
        ILocalFavoriteManager localFavoriteManager,
        IEcosystemFavoriteManager ecosystemFavoriteManager,
        IEcosystemDataCollector ecosystemDataCollector
        ) : base(specificFavoritesBehaviors, ecosystemFavoriteManager, localFavoriteManager, ecosystemDataCollector)
    {
        CreatePresetCommand = new AsyncCommand(CreatePresetCommandAction);
    }

    public override async Task LoadData()
    {
        LoadingInProgress = true;
        //Internet is required for presets.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            // AppData stays null until the first successful load, hence the null check before
            // clearing it.
            if (AppData != null)
            {
                AppData.Clear();
            }

            IsNoInternetMessageVisible = true;
            LoadingInProgress = false;
            return;
        }

        IsNoInternetMessageVisible = false;

        ObservableRangeCollection<FavoriteModel> data = [];

        Ecosystem.Common.Domain.Report.CalvinixReportWithData<List<Ecosystem.Common.Domain.Favorite.Favorite>> response = await EcosystemFavoriteManager.GetPresets();
        // On failure the previous AppData and no-configuration message are left as they were; only
        // the loading flag is reset.
        if (response.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            LoadingInProgress = false;
            return;
        }

        foreach (Ecosystem.Common.Domain.Favorite.Favorite configuration in response.Data.OrderByDescending(x => x.CreatedAt))
        {
            // Preset rows carry no creation date or creator name and are never marked new.
            data.Add(new FavoriteModel
            {
                Name = configuration.Name,
                CreationDate = null,
                CreatorName = null,
                Favorite = configuration,
                IsNew = false
            });
        }

        AppData = data;
        IsNoConfigMessageVisible = !AppData.Any();
        // Visibility of the create action is refreshed only on a successful load, so offline or
        // after a failed fetch it keeps its previous value.
        CreatePresetVisible = SpecificFavoritesBehaviors.CanCreatePreset;
        LoadingInProgress = false;
    }

    private async Task CreatePresetCommandAction()
    {
        //Retrieve name.
        string newPresetName = await PopupGenerator.Show<string>(
            new EditParameterPopup(
                CommonResources.FAVORITES_CHOOSE_NAME,
                "",
                CommonResources.GENERAL_CONFIRM,
                CommonResources.GENERAL_CANCEL,
                maxLength: 30,
                parameterName: CommonResources.FAVORITES_CONFIGURATION_NAME));

        if (string.IsNullOrWhiteSpace(newPresetName))
        {
            return;
        }

        // After a 150 ms pause the app-specific loading popup is shown, then the preset is created
        // online.
        await Task.Delay(150);
        await SpecificFavoritesBehaviors.ShowLoadingPopup();
        bool success = await EcosystemFavoriteManager.CreateNewPreset(newPresetName);
        // Failure shows an error snack bar without reloading; success shows a success snack bar
        // and waits for the reload.
        if (!success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
        await LoadData();
    }
}
