/*
 * Supplies app-specific hooks to the shared favorites logic. The permission and firmware version
 * are read live from the session context on each access. Loading shows a progress popup, and
 * applying a favorite broadcasts a reset message.
 */
using SnackBarResources = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.Teldabex.App.Views.Popup;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.Domain.Data;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems
{
    public class SpecificFavoritesBehaviors : ISpecificFavoritesBehaviors
    {
        public bool CanCreatePreset => AppSessionContext.CanCreatePreset;
        public ushort CurrentFirmwareVersion => AppSessionContext.CurrentFirmwareVersion;

        /// <summary>
        /// Shows the popup and returns immediately without waiting for it to close.
        /// </summary>
        public Task ShowLoadingPopup()
        {
            PopupGenerator.Show<string>(new DumpProgressionPopup(SnackBarResources.FAVORITES_CREATE_NEW_TITLE));
            return Task.CompletedTask;
        }
        public Task AfterApplyingFavorite(bool success)
        {
            // Sent whether or not the favorite was applied. Every registered recipient of
            // ResetDataMessage receives it.
            WeakReferenceMessenger.Default.Send(new ResetDataMessage(true));
            return Task.CompletedTask;
        }
    }
}
