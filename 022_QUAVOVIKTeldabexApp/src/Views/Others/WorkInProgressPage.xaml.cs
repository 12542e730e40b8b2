namespace QUAVOVIK.Teldabex.App.Views.Others;

using App.ViewModels.Others;
using MAUI.Tools.Utilities.DependencyInjection;

public partial class WorkInProgressPage : ContentPage
{
    public WorkInProgressPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<WorkInProgressViewModel>();
    }
}
