/*
 * Resolves its view model from the dependency resolver and binds to it, then forwards the bindable
 * OpeningMode value and tapped list items to that view model.
 */
#region

using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.ViewModels;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace QUAVOVIK.Teldabex.App.Views;

public partial class NavigationMenuContentView
{
    #region P U B L I C   P R O P E R T I E S

    /// <summary>
    /// The callback runs only when the value changes, so while the default Unknown stays in place
    /// the view model keeps its own mode.
    /// </summary>
    public static readonly BindableProperty ReceivedOpeningModeProperty = BindableProperty.Create(
        nameof(OpeningMode),
        typeof(NavigationMenuOpeningMode),
        typeof(NavigationMenuContentView),
        defaultValue: NavigationMenuOpeningMode.Unknown,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: OnOpeningModeChanged);

    public NavigationMenuOpeningMode OpeningMode
    {
        get => (NavigationMenuOpeningMode) GetValue(ReceivedOpeningModeProperty);
        set => SetValue(ReceivedOpeningModeProperty, value);
    }

    #endregion

    #region P R I V A T E   F I E L D S

    private readonly NavigationMenuContentViewModel _contentViewModel;

    #endregion
    #region C O N S T R U C T O R

    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public NavigationMenuContentView()
    {
        InitializeComponent();

        _contentViewModel = DependencyResolver.Resolve<NavigationMenuContentViewModel>();

        // Set after InitializeComponent, so the bindings built from the markup resolve against
        // this view model.
        BindingContext = _contentViewModel;
    }

    #endregion

    #region P R I V A T E   M E T H O D S

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // The tapped item is passed on unchanged, and the view model decides what the selection
        // does.
        _contentViewModel.HandleSelectedItemAction(e.Item);
    }

    private static void OnOpeningModeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The static callback gets the owning instance as bindable and reaches the view model
        // through it.
        if (bindable is NavigationMenuContentView contentView)
        {
            contentView._contentViewModel.OpeningMode = (NavigationMenuOpeningMode) newValue;
        }
    }

    #endregion

}
