/*
 * Code-behind for a profile page that binds a resolved view model and loads its data on first
 * Loaded. Any List<ListPickerItemModel> message sent through the default weak messenger enables
 * and shows a sticky apply button, which is hidden again when the view model raises
 * UpdateCompleted.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class UserProfilePage : ContentPage
{
    private readonly UserProfileViewModel _viewModel;

    private bool _isLoaded;
    private bool _isConfirmStackLayoutVisible;

    public UserProfilePage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<UserProfileViewModel>();
        BindingContext = _viewModel;
        
        WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, HandleUpdateDataResult);
    }

    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        // Loaded can fire more than once, so the flag limits InitData to the first time.
        if (_isLoaded)
        {
            return;
        }

        _isLoaded = true;
        
        await _viewModel.InitData();
        MainScrollView?.InvalidateMeasure();
    }

    private async void Refresher_Refreshing(object sender, EventArgs e)
    {
        // Stops the spinner at once, even when the refresh is refused.
        Refresher.IsRefreshing = false;

        if (!await _viewModel.CanRefresh())
        {
            return;
        }
        
        // Hidden before reloading, so it reappears only when a new message arrives.
        ApplyStickyButton.Hide();
        
        await _viewModel.InitData();
    }

    private void HandleUpdateDataResult(object recipient, List<ListPickerItemModel> message)
    {
        if (_isConfirmStackLayoutVisible)
        {
            return;
        }

        _viewModel.ApplyButtonEnabled = true;

        _viewModel.UpdateCompleted += ViewModelOnUpdateCompleted;

        ApplyStickyButton.Show();
    }

    private void ViewModelOnUpdateCompleted(object sender, EventArgs e)
    {
        ApplyStickyButton.Hide();
        // Unsubscribes so the handler runs once per subscription.
        _viewModel.UpdateCompleted -= ViewModelOnUpdateCompleted;
    }

    private async void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.SelectedSettingItem = e.Item;

        await _viewModel.HandleSelectedItemAction();
    }
}
