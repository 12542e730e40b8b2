/*
 * Resolves the view model through DependencyResolver, makes it the binding context, and forwards
 * search, load-on-demand, switch and tap events to it through the dispatcher. The view model's
 * Init runs once after the page loads, with an earlier check on appearing. After filtering or
 * loading more items, the scroll view is re-measured.
 */
using QUAVOVIK.MAUI.Common.SensorSettings.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;
using Telerik.Maui;

namespace QUAVOVIK.MAUI.Common.SensorSettings.UI.Views;

public partial class SettingSelectionPage : ContentPage
{
    public SettingSelectionViewModel? _viewModel { get; set; }
    
    /// <summary>
    /// Set only by the Loaded handler, so its delayed Init runs once; OnAppearing schedules its
    /// check only while this is false.
    /// </summary>
    private bool _isLoaded;
    
    public SettingSelectionPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<SettingSelectionViewModel>();

        BindingContext = _viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (!_isLoaded)
        {
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(100), () =>
            {
                // Init runs here only when source Items exist but ItemList is still empty, so a
                // list that is already filled is not rebuilt.
                if (_viewModel?.Items != null && _viewModel.Items.Count > 0 && _viewModel.ItemList.Count == 0)
                {
                    _viewModel.Init();
                }
            });
        }
    }

    //Sticky button visibility and scroll performance => https://github.com/dotnet/maui/issues/7891 & https://github.com/dotnet/maui/issues/2284
    #region SearchBar Events
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // The text is read before dispatching, so the filter uses the value from the time of the
        // event.
        var filter = SearchEntry.Text;
    
        Dispatcher.Dispatch(() => 
        {            
            _viewModel?.FilterValue(filter);
            // Load on demand is turned off while a filter is active, and turned back on when the
            // text is null or empty.
            SettingSelectionListView.IsLoadOnDemandEnabled = string.IsNullOrEmpty(filter);
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(50), () =>
            {
                // The scroll view is re-measured 50 ms later, so its size follows the changed
                // list.
                MainScrollView?.InvalidateMeasure();
            });
        });
    }
    #endregion
    
    private void SettingSelectionListView_LoadOnDemand(object? sender, EventArgs e)
    {
        Dispatcher.Dispatch(() =>
        {
            _viewModel?.LoadItemsOnDemand();
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(50), () =>
            {
                MainScrollView?.InvalidateMeasure();
            });
        });
    }

    private void Switch_OnToggled(object? sender, ToggledEventArgs e)
    {
        // Toggles matter only in multi-selection mode; single selection goes through the tap
        // handler.
        if (_viewModel?.IsMultiSelection is not true)
            return;
        
        Dispatcher.Dispatch(() => 
        {            
            _viewModel.CheckItemSelection();
            
            // Show Confirm button 
            if (!ConfirmStickyButton.IsVisible && _viewModel.CheckSelectionChanged())
               ConfirmStickyButton.Show();
        });
    }
    
    private void SettingSelectionListView_OnItemTapped(object? sender, RadTappedEventArgs<object?> e)
    {
        if (e?.Data == null)
            return;
        
        Dispatcher.Dispatch(() => 
        {            
            // The tapped data must be a ListPickerItemModel; any other type throws
            // InvalidCastException.
            _viewModel!.SelectedSectionItem = (QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel)e.Data!;
            _viewModel.UpdateSelection();
        });
    }

    private void SettingSelectionPage_OnLoaded(object? sender, EventArgs e)
    {
        if (_isLoaded)
            return;
        
        _isLoaded = true;

        Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(250), () =>
        {
            _viewModel?.Init();
        });
    }
}
