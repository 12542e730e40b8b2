/*
 * Lists favorite presets through a view model taken from the dependency container, and offers
 * per-favorite actions in a bottom sheet. The first Loaded event and each pull-to-refresh call
 * LoadData. Tapping a favorite's image button shows import, import-and-apply and apply entries,
 * plus delete when allowed. The chosen entry is routed to the matching view model method. The
 * device connection flag given at construction decides each entry's icon and enabled state.
 */
using CommunityToolkit.Maui.Views;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views
{
    public partial class PresetConfigurationView : ContentView
    {
        /// <summary>
        /// Also the BindingContext, so XAML bindings and this code-behind work on the same
        /// instance.
        /// </summary>
        private readonly PresetConfigurationViewModel _viewModel;

        /// <summary>
        /// Stops later Loaded events from reloading; reloads after the first go through
        /// Refresher_OnRefreshing instead.
        /// </summary>
        private bool _isLoaded;

        public PresetConfigurationView()
        {
            InitializeComponent();

            _viewModel = DependencyResolver.Resolve<PresetConfigurationViewModel>();
            BindingContext = _viewModel;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the view model exists before the
        /// connection flag is written to it.
        /// </summary>
        public PresetConfigurationView(bool isDeviceConnected) : this()
        {
            _viewModel.IsDeviceConnected = isDeviceConnected;
        }

        private async void PresetConfigurationView_OnLoaded(object? sender, EventArgs e)
        {
            if (_isLoaded)
            {
                return;
            }

            // Set before the await, so a Loaded event raised while loading is still running also
            // returns early.
            _isLoaded = true;

            await _viewModel.LoadData();
        }

        private async void ImageButton_OnClicked(object? sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // The casts assume the handler is wired only to ImageButtons whose CommandParameter is
            // a FavoriteModel; any other sender or parameter throws.
            var b = (ImageButton) sender;
            var currentFavorite = (FavoriteModel)b.CommandParameter;

            // Every entry gets its IsDisabled value from the same check on internet availability
            // and the device connection flag.
            var configList = new List<ConfigurationListItem>
            {
                new()
                {
                    Parameter = new FavoriteActionModel{ ActionType = FavoritesActionType.Import },
                    Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Import, _viewModel.IsDeviceConnected), 
                    Text = CommonResources.GENERAL_IMPORT,
                    IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected)
                },
                new()
                {
                    Parameter = new FavoriteActionModel{ ActionType = FavoritesActionType.ImportApply },
                    Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.ImportApply, _viewModel.IsDeviceConnected),
                    Text = CommonResources.GENERAL_IMPORT_APPLY,
                    IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected)
                },
                new()
                {
                    Parameter = new FavoriteActionModel{ ActionType = FavoritesActionType.Apply },
                    Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Apply, _viewModel.IsDeviceConnected),
                    Text = CommonResources.GENERAL_APPLY,
                    IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected)
                }
            };

            // Delete is offered only when the specific behaviors allow creating presets, so the
            // sheet holds three or four entries.
            if (_viewModel.SpecificFavoritesBehaviors.CanCreatePreset)
            {
                configList.Add(new ConfigurationListItem
                {
                    Parameter = new FavoriteActionModel { ActionType = FavoritesActionType.Delete },
                    Icon = FavoriteActionHelper.GetActionIcon(FavoritesActionType.Delete, _viewModel.IsDeviceConnected),
                    Text = CommonResources.GENERAL_DELETE,
                    IsDisabled = !FavoriteActionHelper.IsActionEnabled(ConnectivityHandler.IsInternetAvailable(), _viewModel.IsDeviceConnected)
                });
            }

            // A dismissed sheet, or a result that is not a ConfigurationListItem, becomes null
            // through the as cast and ends the handler.
            var result = (await Application.Current.MainPage.ShowPopupAsync(new ListBottomSheet(configList))) as ConfigurationListItem;

            if (result == null)
            {
                return;
            }

            // Disabled entries can still be chosen; choosing one shows an internet-required error
            // instead of running the action.
            if (result.IsDisabled)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GLOBAL_ERROR_INTERNET_REQUIRED, 2);
                return;
            }

            // The cast holds because every entry built above carries a FavoriteActionModel.
            switch (((FavoriteActionModel)result.Parameter).ActionType)
            {
                case FavoritesActionType.Import:
                    await _viewModel.Import(currentFavorite.Favorite.Id, true);
                    break;
                case FavoritesActionType.ImportApply:
                    // Import-and-apply and plain apply call the same method and differ only in the
                    // third argument.
                    await _viewModel.Apply(currentFavorite.Favorite, true, true);
                    break;
                case FavoritesActionType.Apply:
                    await _viewModel.Apply(currentFavorite.Favorite, true, false);
                    break;
                case FavoritesActionType.Delete:
                    await _viewModel.Delete(currentFavorite.Favorite, true);
                    break;
            }
        }

        private async void Refresher_OnRefreshing(object sender, EventArgs e)
        {
            await _viewModel.LoadData();

            // Stops the refresh indicator once loading has finished.
            Refresher.IsRefreshing = false;
        }
    }
}
