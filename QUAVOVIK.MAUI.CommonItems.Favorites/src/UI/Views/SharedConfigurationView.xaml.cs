/*
 * A code-behind for a view that lists shared favorites and lets the user act on one of them
 * through a bottom-sheet menu. The view model is resolved once in the constructor and serves as
 * the binding context. Every event handler then delegates to it. Data loads on the first Loaded
 * event and again on pull-to-refresh. A tap on an item's image button builds the action menu,
 * waits for the user's choice and sends the chosen action to the view model.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

public partial class SharedConfigurationView : ContentView
{
    /// <summary>
    /// Set only in the constructor; every handler below goes through this same instance.
    /// </summary>
    private readonly SharedConfigurationViewModel _viewModel;
    /// <summary>
    /// Stays true for the life of this instance, so later Loaded events skip the load.
    /// </summary>
    private bool _isLoaded;

    public SharedConfigurationView()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<SharedConfigurationViewModel>();
        BindingContext = _viewModel;
    }

    /// <summary>
    /// The chained parameterless constructor runs first, so _viewModel already exists when this
    /// assignment runs.
    /// </summary>
    public SharedConfigurationView(bool isDeviceConnected) : this()
    {
        _viewModel.IsDeviceConnected = isDeviceConnected;
    }

    private async void SharedConfigurationView_OnLoaded(object sender, EventArgs e)
    {
        if (_isLoaded)
        {
            return;
        }

        // Set before the await so that a Loaded event arriving while LoadData is still pending
        // also returns early.
        _isLoaded = true;
        await _viewModel.LoadData();
    }

    private async void ImageButton_OnClicked(object? sender, EventArgs e)
    {
        if (sender == null)
        {
            return;
        }

        // Assumes the sender is an ImageButton whose CommandParameter holds a FavoriteModel;
        // anything else throws InvalidCastException.
        var imageButton = (ImageButton)sender;
        var currentFavorite = (FavoriteModel)imageButton.CommandParameter;

        // All four entries compute IsDisabled from the same two inputs, so they are either all
        // enabled or all disabled. Internet availability is read at the moment of the tap.
        var configurations = new List<ConfigurationListItem>
        {
            new()
            {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Import },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Import, _viewModel.IsDeviceConnected),
                Text = CommonResources.GENERAL_IMPORT,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected),
            },
            new()
            {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.ImportApply },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.ImportApply, _viewModel.IsDeviceConnected),
                Text = CommonResources.GENERAL_IMPORT_APPLY,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected),
            },
            new()
            {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Apply },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Apply, _viewModel.IsDeviceConnected),
                Text = CommonResources.GENERAL_APPLY,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected),
            },
            new()
            {
                Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Delete },
                Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Delete, _viewModel.IsDeviceConnected),
                Text = CommonResources.GENERAL_DELETE,
                IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected),
            },
        };

        // A dismissed sheet yields a result that is not a ConfigurationListItem, so the pattern
        // check ends the handler with no action.
        if (await Application.Current.MainPage.ShowPopupAsync(new ListBottomSheet(configurations)) is not ConfigurationListItem selection)
        {
            return;
        }

        // Disabled entries can still be picked in the sheet, so the choice is checked here and
        // rejected with an error notice.
        if (selection.IsDisabled)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GLOBAL_ERROR_INTERNET_REQUIRED, 2);
            return;
        }

        var selectedFavorite = (FavoriteActionModel)selection.Parameter;
        // Import passes only the favorite's Id. ImportApply and Apply call the same method and
        // differ only in the third argument. Any other action type does nothing.
        switch (selectedFavorite.ActionType)
        {
            case FavoritesActionType.Import:
                await _viewModel.Import(currentFavorite.Favorite.Id, false);
                break;
            case FavoritesActionType.ImportApply:
                await _viewModel.Apply(currentFavorite.Favorite, false, true);
                break;
            case FavoritesActionType.Apply:
                await _viewModel.Apply(currentFavorite.Favorite, false, false);
                break;
            case FavoritesActionType.Delete:
                await _viewModel.DeleteSharing(currentFavorite.Favorite);
                break;
        }
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        await _viewModel.LoadData();
        // Reached only after LoadData completes, so the refresh indicator stays visible for the
        // whole load. It is not reset if LoadData throws.
        Refresher.IsRefreshing = false;
    }
}
