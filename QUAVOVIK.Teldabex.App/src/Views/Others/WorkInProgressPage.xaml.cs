/*
 * Shows a page built from its XAML markup, bound to a WorkInProgressViewModel obtained from the
 * dependency resolver.
 */
namespace QUAVOVIK.Teldabex.App.Views.Others;

using QUAVOVIK.Teldabex.App.ViewModels.Others;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

public partial class WorkInProgressPage : ContentPage
{
    public WorkInProgressPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<WorkInProgressViewModel>();
    }
}
