/*
 * Shows the user's favorites in a MAUI view bound to a view model taken from the dependency
 * container. The data loads on the first Loaded event and again on each pull-to-refresh. Tapping a
 * favorite's image button opens a bottom-sheet popup offering Apply, Share, Rename and Delete. The
 * chosen action goes to the view model, or to Shell navigation for Share. Share, Rename and Delete
 * are marked disabled unless the helper allows them for the current internet and device state, and
 * picking a disabled one shows a warning snackbar instead.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

public partial class MyFavoritesView : ContentView
{
    #region Fields

    private readonly MyFavoritesViewModel _viewModel;

    /// <summary>
    /// Set on the first Loaded event so that later Loaded events return early; reloading after that
    /// goes only through the refresh handler.
    /// </summary>
    private bool _isLoaded;

    #endregion

    #region Constructors

    public MyFavoritesView()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<MyFavoritesViewModel>();

        BindingContext = _viewModel;
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so _viewModel already exists when
    /// IsDeviceConnected is set on it.
    /// </summary>
    public MyFavoritesView(bool isDeviceConnected) : this()
    {
        _viewModel.IsDeviceConnected = isDeviceConnected;
    }
    #endregion


    #region Methods

    private async void MyFavoritesView_OnLoaded(object sender, EventArgs e)
    {
        if (_isLoaded)
        {
            return;
        }

        // Set before the await, so a Loaded event arriving while data is still loading returns
        // early instead of starting a second load.
        _isLoaded = true;

        await _viewModel.LoadData();
    }

    private async void ImageButton_OnClicked(object sender, EventArgs e)
    {
        if (sender is null)
        {
            return;
        }

        // The button's CommandParameter must hold a FavoriteModel, otherwise this cast throws.
        var currentFavorite = (FavoriteModel)((ImageButton)sender).CommandParameter;

        // Only Apply passes true as the third icon argument and has no IsDisabled value, so it
        // stays selectable whatever the connectivity.
        var actions = new List<ConfigurationListItem> {
            new() {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Apply },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Apply, _viewModel.IsDeviceConnected, true),
                Text = CommonResources.GENERAL_APPLY
            },
            new() {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Share },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Share, _viewModel.IsDeviceConnected, false),
                Text = CommonResources.GENERAL_SHARE,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(),_viewModel.IsDeviceConnected)
            },
            new() {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Rename },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Rename, _viewModel.IsDeviceConnected, false),
                Text = CommonResources.GENERAL_RENAME,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(),_viewModel.IsDeviceConnected)
            },
            new() {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Delete },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Delete, _viewModel.IsDeviceConnected, false),
                Text = CommonResources.GENERAL_DELETE,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(),_viewModel.IsDeviceConnected)
            } };

        // The result is null when the popup closes without a choice, and the as-cast also gives
        // null for any result that is not a ConfigurationListItem.
        var selectedAction =
            await Shell.Current.ShowPopupAsync(new ListBottomSheet(actions)) as ConfigurationListItem;

        if (selectedAction is null)
        {
            return;
        }

        // Disabled items can still be picked from the sheet. They are turned away here with an
        // internet warning, though IsActionEnabled also depends on the device connection.
        if (selectedAction.IsDisabled)
        {
            SnackBarNotifier.Notify(SnackBarType.Warning, CommonResources.GLOBAL_ERROR_INTERNET_REQUIRED);
            return;
        }

        var currentActionData = (FavoriteActionModel)selectedAction.Parameter;

        switch (currentActionData.ActionType)
        {
            case FavoritesActionType.Rename:
                await _viewModel.UpdateFavoriteName(currentFavorite.Favorite);
                break;
            case FavoritesActionType.Delete:
                await _viewModel.DeleteFavorite(currentFavorite.Favorite);
                break;
            case FavoritesActionType.Apply:
                await _viewModel.ApplyFavorite(currentFavorite.Favorite);
                break;
            case FavoritesActionType.Share:

                // Hands the favorite to the ShareConfigurationPage route as a Shell navigation
                // parameter under the key FavoriteToShare.
                var navigationConfig = new Dictionary<string, object>
                {
                    {"FavoriteToShare", currentFavorite.Favorite }
                };

                await Shell.Current.GoToAsync("ShareConfigurationPage", navigationConfig);
                break;
        }
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        await _viewModel.LoadData();

        // Runs only after LoadData completes, so the refresh indicator stays visible for the whole
        // reload.
        Refresher.IsRefreshing = false;
    }
    #endregion
}
