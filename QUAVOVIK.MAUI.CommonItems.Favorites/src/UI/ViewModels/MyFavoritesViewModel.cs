/*
 * Shows the user's saved device configurations as a list and lets the user create, rename, delete
 * and apply them. When internet is reachable, the locally stored favorites are merged with the
 * online list. LoadData builds the displayed rows newest first. It re-runs when an
 * UpdateLocalFavoritesMessage with a true value arrives, or after HandleResult sees a create,
 * rename or delete succeed. Rename and delete go to the online manager first and touch the local
 * store only after the remote call reports Success. Applying needs a connected device, a
 * confirmation and passing safety checks, and ends in the app-specific AfterApplyingFavorite
 * callback.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.EditParameterPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;

internal class MyFavoritesViewModel : FavoriteCommonViewModelBase
{
    /// <summary>
    /// The local store supplies the offline list and is the target of create, rename, delete and
    /// apply; the ecosystem manager handles the online list and synchronization.
    /// </summary>
    private readonly ILocalFavoriteManager _localFavoriteManager;
    private readonly IEcosystemFavoriteManager _ecosystemFavoriteManager;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    /// <summary>
    /// Backing fields for bound properties; setters that go through SetProperty notify the view
    /// when the value changes.
    /// </summary>
    private bool _loadingInProgress;
    private bool _isNoConfigMessageVisible;
    private ObservableRangeCollection<FavoriteModel> _appData;
    private bool _isDeviceConnected;
    private bool _isSaveConfigurationEnabled;

    public bool LoadingInProgress
    {
        get => _loadingInProgress;
        set => SetProperty(ref _loadingInProgress, value);
    }

    public bool IsNoConfigMessageVisible
    {
        get => _isNoConfigMessageVisible;
        set => SetProperty(ref _isNoConfigMessageVisible, value);
    }

    public ObservableRangeCollection<FavoriteModel> AppData
    {
        get => _appData;
        set => SetProperty(ref _appData, value);
    }

    public bool IsDeviceConnected
    {
        get => _isDeviceConnected;
        // Mirrors the value into IsSaveConfigurationEnabled, so saving a new configuration is
        // enabled exactly when a device is connected; this field itself is assigned directly,
        // without SetProperty.
        set
        {
            _isDeviceConnected = value;
            IsSaveConfigurationEnabled = value;
        }
    }

    public bool IsSaveConfigurationEnabled
    {
        get => _isSaveConfigurationEnabled;
        set => SetProperty(ref _isSaveConfigurationEnabled, value);
    }

    public AsyncCommand SaveConfigCommand { get; set; }

    public MyFavoritesViewModel(
        ISpecificFavoritesBehaviors specificFavoritesBehaviors,
        ILocalFavoriteManager favoriteManager,
        IEcosystemFavoriteManager ecosystemFavoriteManager,
        IEcosystemDataCollector ecosystemDataCollector)
        : base(specificFavoritesBehaviors)
    {
        _localFavoriteManager = favoriteManager;
        _ecosystemFavoriteManager = ecosystemFavoriteManager;
        _ecosystemDataCollector = ecosystemDataCollector;
        SaveConfigCommand = new AsyncCommand(SaveConfig);

        // Messages whose Value is false are ignored; a true value starts LoadData without awaiting
        // it, so the handler returns before the reload finishes.
        WeakReferenceMessenger.Default.Register<UpdateLocalFavoritesMessage>(
            this,
            (_, message) =>
            {
                if (!message.Value)
                {
                    return;
                }

                LoadData();
            });
    }

    /// <summary>
    /// Load local and online data if available.
    /// </summary>
    public async Task LoadData()
    {
        LoadingInProgress = true;
        // The local list is read first because it is both the offline result and the input to
        // synchronization.
        List<Ecosystem.Common.Domain.Favorite.Favorite> offlineFavorites = _localFavoriteManager.GetLocalFavorites();

        List<Ecosystem.Common.Domain.Favorite.Favorite> favorites = [];
        if (ConnectivityHandler.IsInternetAvailable())
        {
            //Synchronize local database with remote database.
            CalvinixReportWithData<List<Ecosystem.Common.Domain.Favorite.Favorite>> response = await _ecosystemFavoriteManager.ListFavoritesAsync();
            // Only local entries with a negative Id, or whose owner's email matches the current
            // user, are passed with the remote list to synchronization. For example, local entries
            // with Id -1 and Id 12 owned by another email send only the -1 entry. response.Data is
            // passed whatever the response status.
            favorites = await _ecosystemFavoriteManager.SynchronizeLocalAndOnlineFavorite(
                offlineFavorites
                    .Where(
                        x => x.Id < 0
                    || x.RegisteredUser?.Email == CommonUserManager.GetUserInfo().Email).ToList(), response.Data);
        }
        else
        {
            favorites = offlineFavorites;
        }

        ObservableRangeCollection<FavoriteModel> data = [];
        // Rows are ordered newest first by CreatedAt; a missing owner gives the creator name
        // "Unknown User", and a missing last name alone gives e.g. "Ann User".
        foreach (Ecosystem.Common.Domain.Favorite.Favorite favorite in favorites.OrderByDescending(x => x.CreatedAt))
        {
            data.Add(new FavoriteModel
            {
                CreationDate = favorite.CreatedAt,
                Name = favorite.Name,
                CreatorName = (favorite.RegisteredUser?.FirstName ?? "Unknown") + " " + (favorite.RegisteredUser?.LastName ?? "User"),
                Favorite = favorite
            });
        }

        // AppData is replaced by a new collection instead of being filled in place, so the view is
        // notified through the property change; an empty result shows the no-configuration
        // message.
        AppData = data;
        IsNoConfigMessageVisible = !AppData.Any();
        LoadingInProgress = false;
    }

    public async Task SaveConfig()
    {
        //Retrieve name.
        string newFavoriteName = "";
        // The popup starts empty and accepts at most 30 characters; a null, empty or
        // whitespace-only result stops here with nothing created.
        newFavoriteName = await PopupGenerator.Show<string>(
            new EditParameterPopup(
                CommonResources.FAVORITES_CHOOSE_NAME,
                newFavoriteName,
                CommonResources.GENERAL_CONFIRM,
                CommonResources.GENERAL_CANCEL,
                maxLength: 30,
                parameterName: CommonResources.FAVORITES_CONFIGURATION_NAME));

        if (string.IsNullOrWhiteSpace(newFavoriteName))
        {
            return;
        }

        // After a 150 ms pause the app-specific loading popup is shown and the favorite is created
        // in the local store only; no success snack bar is shown, and success is visible through
        // the reload HandleResult starts.
        await Task.Delay(150);
        await SpecificFavoritesBehaviors.ShowLoadingPopup();
        bool success = await _localFavoriteManager.CreateNewLocalFavorite(newFavoriteName);
        HandleResult(success, showSuccessSnackBar: false);
    }

    public async Task UpdateFavoriteName(Ecosystem.Common.Domain.Favorite.Favorite favorite)
    {
        // Same name popup as SaveConfig, but prefilled with the current name.
        string newName = await PopupGenerator.Show<string>(
            new EditParameterPopup(
                CommonResources.FAVORITES_EDIT_CONFIG_NAME,
                favorite.Name,
                CommonResources.GENERAL_CONFIRM,
                CommonResources.GENERAL_CANCEL,
                maxLength: 30,
                parameterName: CommonResources.FAVORITES_CONFIGURATION_NAME));

        if (string.IsNullOrWhiteSpace(newName))
        {
            return;
        }

        LoadingInProgress = true;
        // The passed favorite carries the new name from here on, whatever the outcome of the
        // remote update.
        favorite.Name = newName;
        bool localRenameSuccess = false;
        // The local rename is attempted only after remote Success, and the overall result needs
        // both: remote Success with a local failure still gives the error snack bar and no reload.
        CalvinixReportWithData<Ecosystem.Common.Domain.Favorite.Favorite> remoteRenameSuccess = await _ecosystemFavoriteManager.UpdateFavoriteAsync(favorite);
        if (remoteRenameSuccess.Status == CalvinixReportStatus.Success)
        {
            localRenameSuccess = _localFavoriteManager.UpdateLocalFavoriteName(favorite.Id, newName);
        }

        LoadingInProgress = false;
        HandleResult(localRenameSuccess && remoteRenameSuccess.Status == CalvinixReportStatus.Success, showSuccessSnackBar: true);
    }

    public async Task DeleteFavorite(Ecosystem.Common.Domain.Favorite.Favorite favorite)
    {
        // The confirmation text is formatted with the favorite's name; declining returns before
        // anything is deleted.
        if (!await PopupGenerator.Show(new MessagePopup(
            string.Format(CommonResources.FAVORITES_DELETE_CONFIRMATION, favorite.Name),
            EnumAlertLevel.Error.ToString(),
            true,
            CommonResources.GENERAL_CONFIRM,
            CommonResources.GENERAL_CANCEL,
            CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
        {
            return;
        }

        LoadingInProgress = true;
        bool localDeleteSuccess = false;
        // Remote delete first, local delete only after remote Success; HandleResult uses its
        // default, so a success snack bar is shown before the reload.
        CalvinixReport deleteSuccess = await _ecosystemFavoriteManager.DeleteFavoriteOrPresetAsync(favorite.Id, false);

        if (deleteSuccess.Status == CalvinixReportStatus.Success)
        {
            localDeleteSuccess = _localFavoriteManager.DeleteLocalFavorite(favorite.Id);
        }

        LoadingInProgress = false;
        HandleResult(localDeleteSuccess && deleteSuccess.Status == CalvinixReportStatus.Success);
    }

    public async Task ApplyFavorite(Ecosystem.Common.Domain.Favorite.Favorite favorite)
    {
        // Applying requires a connected device; otherwise an error snack bar is shown and nothing
        // else happens.
        if (!IsDeviceConnected)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GLOBAL_ERROR_DEVICE_CONNECTION_REQUIRED);
            return;
        }

        string message = CommonResources.FAVORITES_APPLY_CONFIRMATION;

        // The stored firmware version string is compared with the text form of the current
        // firmware version; on mismatch the warning is prepended to the confirmation text, which
        // is then formatted with the name.
        if(favorite.FirmwareVersion != SpecificFavoritesBehaviors.CurrentFirmwareVersion.ToString())
        {
            message = CommonResources.FAVORITES_WARNING_FIRMWARE_VERSION + " " + CommonResources.FAVORITES_APPLY_CONFIRMATION;
        }

        if (!await PopupGenerator.Show(new MessagePopup(
            string.Format(message, favorite.Name),
            EnumAlertLevel.Error.ToString(),
            true,
            CommonResources.GENERAL_CONFIRM,
            CommonResources.GENERAL_CANCEL,
            CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
        {
            return;
        }

        // A false result from the safety check stops here, before any popup or apply step.
        if(!await _localFavoriteManager.SafetyParamsInFavoriteValidated(favorite))
        {
            return;
        }

        // Created before the try block so the finally block still has a report to read if
        // ApplyLocalFavorite throws.
        ApplyFavoriteReport report = new ApplyFavoriteReport();

        try
        {
            // The progress popup is not awaited, so applying starts while it is displayed.
            PopupGenerator.Show<string>(new ApplyFavoritePopup(CommonResources.FAVORITES_APPLY_IN_PROGRESS));
            report = await _localFavoriteManager.ApplyLocalFavorite(favorite.Id);
            if (ConnectivityHandler.IsInternetAvailable())
            {
                // The usage event with the favorite's id is recorded only when internet is
                // available.
                _ecosystemDataCollector.Collect("favorite_applied_id", favorite.Id, DataCollectingType.Other);
            }
        }
        finally
        {
            // Runs whether applying succeeded, failed or threw, passing report.Success; an
            // exception still propagates after this call.
            await SpecificFavoritesBehaviors.AfterApplyingFavorite(report.Success);
        }
    }

    /// <summary>
    /// Check function result.
    /// </summary>
    /// <param name="success">Function successful or not.</param>
    /// <param name="showSuccessSnackBar">Show snack bar on success or not.</param>
    private void HandleResult(bool success, bool showSuccessSnackBar = true)
    {
        // Failure shows the error snack bar and skips the reload; success shows an optional snack
        // bar, then starts LoadData without awaiting it.
        if (!success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        if (showSuccessSnackBar)
        {
            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
        }
        _ = LoadData();
    }
}
