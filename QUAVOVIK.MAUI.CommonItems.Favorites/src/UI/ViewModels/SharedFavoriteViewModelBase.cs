/*
 * Shared view-model logic for favorite screens that import, apply and delete favorites through an
 * ecosystem manager and a local manager. Apply chains the other steps. It needs a connected device
 * and user confirmation, can import the favorite first through Import, and checks safety
 * parameters. It then applies either the stored copy or freshly fetched details, and once applying
 * starts it ends with the AfterApplyingFavorite callback. Delete and DeleteSharing ask for
 * confirmation, call the ecosystem manager, then reload through the abstract LoadData. Failures
 * show error snackbars and successes show success snackbars.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;

internal abstract class SharedFavoriteViewModelBase : FavoriteCommonViewModelBase
{
    protected readonly IEcosystemFavoriteManager EcosystemFavoriteManager;
    protected readonly ILocalFavoriteManager LocalFavoriteManager;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    
    /// <summary>
    /// Set from outside without change notification; Apply refuses to run while it is false.
    /// </summary>
    public bool IsDeviceConnected { get; set; }
    
    private bool _isNoConfigMessageVisible;
    private bool _isNoInternetMessageVisible;
    
    /// <summary>
    /// Both flags are set through SetProperty so bound views receive change notification.
    /// </summary>
    public bool IsNoConfigMessageVisible { get => _isNoConfigMessageVisible; set => SetProperty(ref _isNoConfigMessageVisible, value); }
    public bool IsNoInternetMessageVisible { get => _isNoInternetMessageVisible; set => SetProperty(ref _isNoInternetMessageVisible, value); }
    

    protected SharedFavoriteViewModelBase(ISpecificFavoritesBehaviors specificFavoritesBehaviors, IEcosystemFavoriteManager ecosystemFavoriteManager, ILocalFavoriteManager localFavoriteManager, IEcosystemDataCollector ecosystemDataCollector) : base(specificFavoritesBehaviors)
    {
        EcosystemFavoriteManager = ecosystemFavoriteManager;
        LocalFavoriteManager = localFavoriteManager;
        _ecosystemDataCollector = ecosystemDataCollector;
    }
    
    /// <summary>
    /// Copies a favorite into the user's own favorites. It fetches the details, saves them through
    /// the ecosystem manager and local storage, then broadcasts a refresh message. It returns false
    /// with an error snackbar only when the details fetch is not Ok. The success snackbar can be
    /// turned off with showSuccess.
    /// </summary>
    public async Task<bool> Import(long favoriteId, bool preset, bool showSuccess = true)
    {
        var favRep = await EcosystemFavoriteManager.FavoriteDetailsAsync(favoriteId);
        if (favRep.Status != CalvinixReportStatus.Ok)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return false;
        }
        
        // The stored copy is stamped with the local import time, replacing the fetched creation
        // time.
        favRep.Data.CreatedAt = DateTime.Now;
        await EcosystemFavoriteManager.CreateFavoriteAsync(favRep.Data);
        LocalFavoriteManager.AddFavorite(favRep.Data);
            
        // Listeners receive true only after the local store already holds the new favorite.
        WeakReferenceMessenger.Default.Send(new UpdateLocalFavoritesMessage(true));

        if (showSuccess)
        {
            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
        }

        return true;
    }

    public async Task Apply(Favorite favorite, bool preset, bool importInLocal = true)
    {
        // Checked before the confirmation popup, so a disconnected device never prompts the user.
        if (!IsDeviceConnected)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GLOBAL_ERROR_DEVICE_CONNECTION_REQUIRED);
            return;
        }

        var apply = await PopupGenerator.Show(new MessagePopup(string.Format(CommonResources.FAVORITES_APPLY_CONFIRMATION, favorite.Name), EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_CONFIRM,
            CommonResources.GENERAL_CANCEL, CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
        if (!apply)
        {
            return;
        }

        if (importInLocal)
        {
            // Import shows its own success snackbar here, because showSuccess keeps its default.
            var imported = await Import(favorite.Id, preset);
            
            // Usage collection runs only when online and happens before the import result is
            // checked, so a failed import is still recorded.
            if(ConnectivityHandler.IsInternetAvailable())
            {
                _ecosystemDataCollector.Collect("favorite_applied_id", favorite.Id, DataCollectingType.Action);
            }

            if (!imported)
            {
                return;
            }
        }

        // A false result ends Apply without calling AfterApplyingFavorite.
        var isValidated = await LocalFavoriteManager.SafetyParamsInFavoriteValidated(favorite);
        if (!isValidated)
        {
            return;
        }
        
        // Starts with Success false, so an early return or an exception reaches the finally block
        // as a failure.
        var report = new ApplyFavoriteReport();
        try
        {
            if (importInLocal)
            {
                // Show the popup only before sending the entire favorite
                PopupGenerator.Show<string>(new ApplyFavoritePopup(CommonResources.FAVORITES_APPLY_IN_PROGRESS));
                // The popup call above is not awaited, so applying proceeds while the popup is
                // open. The favorite is applied by id from local storage, which Import has just
                // filled.
                report = await LocalFavoriteManager.ApplyLocalFavorite(favorite.Id);
            }
            else
            {
                // Without a local import, the details are fetched fresh and applied directly,
                // leaving local storage unchanged.
                var favRep = await EcosystemFavoriteManager.FavoriteDetailsAsync(favorite.Id);
                if (favRep.Status != CalvinixReportStatus.Ok)
                {
                    SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                    // This return still runs the finally block, which calls AfterApplyingFavorite
                    // with false.
                    return;
                }
                
                PopupGenerator.Show<string>(new ApplyFavoritePopup(CommonResources.FAVORITES_APPLY_IN_PROGRESS));
                report = await LocalFavoriteManager.ApplyFavorite(favRep.Data);
            }
        }
        catch
        {
            // Any exception counts as failure. The progress message marks the run as completed
            // with a generic error for its listeners.
            report.Success = false;
            WeakReferenceMessenger.Default.Send(new ApplyFavoriteProgressMessage(new ApplyFavoriteProgressionData { Completed = true, Errors = [CommonResources.GENERAL_OPERATION_FAILED] }));
        }
        finally
        {
            // Runs after either apply branch, after the catch, and after the early return above,
            // passing the final Success flag.
            await SpecificFavoritesBehaviors.AfterApplyingFavorite(report.Success);
        }
    }
    
    /// <summary>
    /// Removes a favorite's sharing link after confirmation. A favorite without IdSharingFavorite
    /// is left untouched, with no message.
    /// </summary>
    public async Task DeleteSharing(Favorite favorite)
    {
        var delete = await PopupGenerator.Show(new MessagePopup(string.Format(CommonResources.FAVORITES_DELETE_CONFIRMATION, favorite.Name), EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_CONFIRM,
            CommonResources.GENERAL_CANCEL, CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
        if (!delete || favorite.IdSharingFavorite == null)
        {
            return;
        }

        var removeSharingfavoriteRep = await EcosystemFavoriteManager.RemoveSharingAsync(favorite.IdSharingFavorite.Value);
        if (removeSharingfavoriteRep.Status != CalvinixReportStatus.Ok)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        // The list is reloaded before the success snackbar appears.
        await LoadData();
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
    }
    
    /// <summary>
    /// Deletes a favorite, or a preset when preset is true, through the ecosystem manager only;
    /// LocalFavoriteManager is not called.
    /// </summary>
    public async Task Delete(Favorite favorite, bool preset)
    {
        var delete = await PopupGenerator.Show(new MessagePopup(string.Format(CommonResources.FAVORITES_DELETE_CONFIRMATION, favorite.Name), EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_CONFIRM,
            CommonResources.GENERAL_CANCEL, CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
        if (!delete)
        {
            return;
        }

        var deleteRep = await EcosystemFavoriteManager.DeleteFavoriteOrPresetAsync(favorite.Id, preset);
        if (deleteRep.Status != CalvinixReportStatus.Ok)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        await LoadData();
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
    }

    /// <summary>
    /// Derived screens refresh their favorite lists here; both delete paths call it after a
    /// successful ecosystem call.
    /// </summary>
    public abstract Task LoadData();
}
