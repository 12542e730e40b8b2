/*
 * Builds the onboarding page from its XAML, then binds it to an OnBoardingViewModel obtained from
 * the dependency resolver.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.Main;

namespace QUAVOVIK.Teldabex.App.Views.Main;

public partial class OnBoardingPage : ContentPage
{
  public OnBoardingPage()
  {
    InitializeComponent();
    BindingContext = DependencyResolver.Resolve<OnBoardingViewModel>();
  }
}
