using System.Collections.Generic;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Barracuda.Domain.Data;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

/// <summary>
/// Page for showing the measure points. And the accuracy of the last measurement.
/// </summary>
public partial class TeachInPage : ContentPage
{
    private readonly TeachInViewModel _viewModel;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TeachInPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<TeachInViewModel>();
        BindingContext = _viewModel;

        MultiLoopViewer.ViewerReady += MultiLoopViewerOnViewerReady;
    }

    /// <inheritdoc/>
    protected override bool OnBackButtonPressed()
    {
        // Do nothing to disable back button.
        return true;
    }

    private async void MultiLoopViewerOnViewerReady(object sender, List<LoopData> loops)
    {
        await _viewModel.SetReferenceValues();
    }
}
