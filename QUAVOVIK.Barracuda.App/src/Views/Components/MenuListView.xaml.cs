/*
 * Shows a two-way bindable list of ConfigurationModel items with a selected item; a tap on an item
 * stores it as SelectedItem and then raises OnItemSelected carrying that same item.
 */
using QUAVOVIK.Barracuda.App.Models;
using MvvmHelpers;
using Telerik.Maui;

namespace QUAVOVIK.Barracuda.App.Views.Components;

public partial class MenuListView : ContentView
{
    /// <summary>
    /// The default collection is created once here, so every MenuListView without a bound
    /// DataSource shares that one instance.
    /// </summary>
    public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
        nameof(DataSource),
        typeof(ObservableRangeCollection<ConfigurationModel>),
        typeof(MenuListView),
        new ObservableRangeCollection<ConfigurationModel>(),
        BindingMode.TwoWay
    );


    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
        nameof(SelectedItem),
        typeof(ConfigurationModel),
        typeof(MenuListView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay
    );
    
    public ObservableRangeCollection<ConfigurationModel>? DataSource
    {
        get => (ObservableRangeCollection<ConfigurationModel>)GetValue(DataSourceProperty);
        set => SetValue(DataSourceProperty, value);
    }

    public ConfigurationModel SelectedItem
    {
        get => (ConfigurationModel)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }


    public event EventHandler<MenuListViewSelectedItemEventArgs>? OnItemSelected;

    public MenuListView()
    {
        InitializeComponent();
    }
    private void RadCollectionView_OnItemTapped(object? sender, RadTappedEventArgs<object> e)
    {
        // A null args object or null Data ends the handler, leaving SelectedItem unchanged and
        // raising no event.
        if (e?.Data == null)
        {
            return;
        }

        // Assigning first lets the two-way binding update before listeners run; Data that is not a
        // ConfigurationModel throws here.
        SelectedItem = (ConfigurationModel)e.Data;
        // Passes on the original sender, not this view.
        OnItemSelected?.Invoke(sender, new MenuListViewSelectedItemEventArgs { SelectedItem = SelectedItem });
    }    
}

public class MenuListViewSelectedItemEventArgs : EventArgs
{
    public ConfigurationModel SelectedItem { get; set; }
}
