/*
 * Builds its XAML layout, then takes its TeachInRadarViewModel from the dependency resolver as
 * binding context.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInRadarPage : ContentPage
{
    public TeachInRadarPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<TeachInRadarViewModel>();
    }
}
