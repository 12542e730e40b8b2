/*
 * Behaviors supplied from outside the shared favorites code: preset permission, firmware version,
 * loading popup and post-apply callback.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites.Logic;

public interface ISpecificFavoritesBehaviors
{
    bool CanCreatePreset { get; }

    ushort CurrentFirmwareVersion { get; }
    
    Task ShowLoadingPopup();
    Task AfterApplyingFavorite(bool success);
}
