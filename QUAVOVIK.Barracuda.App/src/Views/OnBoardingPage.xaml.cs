/*
 * Code-behind for a MAUI page that builds its XAML content and then gets its view model from a
 * dependency resolver.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Barracuda.App.ViewModels;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views
{
    public partial class OnBoardingPage : ContentPage
    {
        public OnBoardingPage()
        {
            InitializeComponent();
            // Bindings declared in this page's XAML read from the resolved view model.
            BindingContext = DependencyResolver.Resolve<OnBoardingViewModel>();
        }
    }
}
