/*
 * Supplies the favorites module with app-specific behaviour. The preset permission and firmware
 * version come from the session context. Loading shows a progress popup, and applying a favorite
 * refreshes the loop viewers and broadcasts a loop-settings refresh. Each method returns an
 * already completed task.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.Views.Dump;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.Barracuda.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup;

namespace QUAVOVIK.Barracuda.App.Notifiers;

public class SpecificFavoritesBehaviors : ISpecificFavoritesBehaviors
{
    public bool CanCreatePreset => AppSessionContext.CanCreatePreset;

    public ushort CurrentFirmwareVersion => AppSessionContext.CurrentFirmwareVersion;

    public Task ShowLoadingPopup()
    {
        PopupGenerator.Show<string>(new DumpProgressionPopup(CommonResources.FAVORITES_CREATE_NEW_TITLE));
        return Task.CompletedTask;
    }

    /// <summary>
    /// Runs the same refresh whether success is true or false.
    /// </summary>
    public Task AfterApplyingFavorite(bool success)
    {
        // Instructions spécifiques au projet Barracuda
        MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.Refresh);
        WeakReferenceMessenger.Default.Send(new ViewModels.EditLoop.Message.RefreshLoopSettingsMessage(null));
        return Task.CompletedTask;
    }
}
