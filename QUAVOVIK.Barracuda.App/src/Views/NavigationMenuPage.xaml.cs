using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class NavigationMenuPage : ContentView
{
    #region bindable properties

    /// <summary>
    /// Defines the navigation opening mode received while receiving parameter.
    /// </summary>
    public static readonly BindableProperty ReceivedOpeningModeProperty =
        BindableProperty.Create(nameof(ReceivedOpeningMode),
            typeof(NavigationOpeningModeStatus),
            typeof(NavigationMenuPage),
            NavigationOpeningModeStatus.Unknown,
            BindingMode.OneWay, propertyChanged: OnReceivedOpeningModeChanged);

    /// <summary>
    /// Defines the navigation opening mode received while receiving parameter.
    /// </summary>
    public NavigationOpeningModeStatus ReceivedOpeningMode
    {
        get => (NavigationOpeningModeStatus) GetValue(ReceivedOpeningModeProperty);
        set => SetValue(ReceivedOpeningModeProperty, value);
    }

    #endregion // end of bindable properties

    readonly NavigationMenuViewModel _viewModel;

    public NavigationMenuPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<NavigationMenuViewModel>();
        BindingContext = _viewModel;
    }

    void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        ((NavigationMenuViewModel) BindingContext).HandleSelectedItemAction(e.Item);
    }

    /// <summary>
    /// Instantly updates the received mode.
    /// </summary>
    /// <param name="bindable">Param not used.</param>
    /// <param name="oldValue">Param not used.</param>
    /// <param name="newValue">The new opening mode status.</param>
    static void OnReceivedOpeningModeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is NavigationMenuPage view)
        {
            view._viewModel.OpeningMode = (NavigationOpeningModeStatus) newValue;
        }
    }
}
