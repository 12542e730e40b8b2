using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using MvvmHelpers;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;

/// <summary>
/// View model base for favorites.
/// </summary>
public abstract class FavoriteCommonViewModelBase : BaseViewModel
{
    /// <summary>
    /// The app specific favorites behaviors.
    /// </summary>
    public ISpecificFavoritesBehaviors SpecificFavoritesBehaviors;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="specificFavoritesBehaviors">The app specific favorites behaviors.</param>
    protected FavoriteCommonViewModelBase(ISpecificFavoritesBehaviors specificFavoritesBehaviors)
    {
        SpecificFavoritesBehaviors = specificFavoritesBehaviors;
    }

}
