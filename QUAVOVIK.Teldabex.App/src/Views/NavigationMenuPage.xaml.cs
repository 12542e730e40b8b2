/*
 * Page that creates its own view model as the binding context and, once the page has loaded,
 * copies that view model's opening mode onto the NavigationMenu element.
 */
using QUAVOVIK.Teldabex.App.ViewModels;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class NavigationMenuPage : ContentPage
{
    private readonly NavigationMenuViewModel _viewModel;
    
    public NavigationMenuPage()
    {
        InitializeComponent();
        
        _viewModel = new NavigationMenuViewModel();
        BindingContext = _viewModel;
    }

    private void NavigationMenuContentPage_OnLoaded(object sender, EventArgs e)
    {
        NavigationMenu.OpeningMode = _viewModel.OpeningMode;
    }
}
