/*
 * Lists configurations shared online, with the same offline and failed-fetch handling as the
 * preset list. Without internet, the current list is cleared and the no-internet message is shown.
 * On a failed fetch, an error snack bar is shown and the previous list is kept. Rows are ordered
 * newest first, with creator names and a new flag for recent entries.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;

internal class SharedConfigurationViewModel : SharedFavoriteViewModelBase
{
    private bool _loadingInProgress;

    private ObservableRangeCollection<FavoriteModel> _appData;
    public AsyncCommand CheckSettingsCommand { get; set; }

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

    public SharedConfigurationViewModel(
        ISpecificFavoritesBehaviors specificFavoritesBehaviors,
        ILocalFavoriteManager localFavoriteManager,
        IEcosystemFavoriteManager ecosystemFavoriteManager,
        IEcosystemDataCollector ecosystemDataCollector
        ) : base(specificFavoritesBehaviors, ecosystemFavoriteManager, localFavoriteManager, ecosystemDataCollector)
    {
        CheckSettingsCommand = new AsyncCommand(CheckSettings);
    }

    public override async Task LoadData()
    {
        LoadingInProgress = true;
        //Internet is required for shared configurations.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            // AppData stays null until the first successful load, so it is cleared only when it
            // exists.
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

        Ecosystem.Common.Domain.Report.CalvinixReportWithData<List<Ecosystem.Common.Domain.Favorite.Favorite>> response = await EcosystemFavoriteManager.GetSharedFavorites();
        // On failure the previous AppData and no-configuration message are left unchanged.
        if (response.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            LoadingInProgress = false;
            return;
        }

        foreach (Ecosystem.Common.Domain.Favorite.Favorite favorite in response.Data.OrderByDescending(x => x.CreatedAt))
        {
            data.Add(new FavoriteModel
            {
                CreationDate = favorite.CreatedAt,
                Name = favorite.Name,
                CreatorName = (favorite.RegisteredUser?.FirstName ?? "Unknown") + " " + (favorite.RegisteredUser?.LastName ?? "User"),
                Favorite = favorite,
                IsNew = DateTime.UtcNow - favorite.CreatedAt < TimeSpan.FromHours(48)
            });
        }

        AppData = data;
        IsNoConfigMessageVisible = !AppData.Any();
        LoadingInProgress = false;
    }

    private async Task CheckSettings()
    {
    }
}
