/*
 * Drives loop selection during teach-in: the constructor resolves and binds the view model, then
 * subscribes to the multi-loop viewer's ready event and the tap events of three loop detail views.
 * On first load the view model loads its data. When the viewer reports loops, each detail view
 * gets the loop with its identification, or an error panel appears if there are none. Taps on a
 * loop or a configuration type are handed to the view model, and retry hides the error and
 * requests a viewer data update.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Telerik.Maui;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

public partial class LoopTeachInPage : ContentPage
{
    /// <summary>
    /// Makes a repeated Loaded event skip reloading the view model.
    /// </summary>
    private bool _isLoaded;
    private readonly LoopTeachInViewModel _viewModel;

    public LoopTeachInPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<LoopTeachInViewModel>();
        BindingContext = _viewModel;

        MultiLoopViewer.ViewerReady += MultiLoopViewerOnViewerReady;

        Loop1DetailsView.Tapped += LoopDetailsViewOnTapped;
        Loop2DetailsView.Tapped += LoopDetailsViewOnTapped;
        Loop3DetailsView.Tapped += LoopDetailsViewOnTapped;
    }

    private async void LoopTeachInPage_OnLoaded(object sender, EventArgs e)
    {
        if (_isLoaded)
        {
            return;
        }

        // Set before the await, so a Loaded event raised during loading also returns early.
        _isLoaded = true;

        await _viewModel.Load();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page stays open.
        return true;
    }

    private void MultiLoopViewerOnViewerReady(object sender, List<LoopData> loops)
    {
        if (loops == null || !loops.Any())
        {
            _viewModel.LoopSelectionVisible = false;
            LoopSelectionErrorStackLayout.IsVisible = true;
            
            return;
        }
        
        // SingleOrDefault gives null when no loop has this identification and throws if two loops
        // share it.
        Loop1DetailsView.Init(loops.SingleOrDefault(x => x.Identification == LoopIdentification.Id1));
        Loop2DetailsView.Init(loops.SingleOrDefault(x => x.Identification == LoopIdentification.Id2));
        Loop3DetailsView.Init(loops.SingleOrDefault(x => x.Identification == LoopIdentification.Id3));
        
        LoopSelectionErrorStackLayout.IsVisible = false;
        _viewModel.ShowSelectedLoopStackLayout();
    }

    /// <summary>
    /// All three detail views share this handler and pass the tapped loop as the argument.
    /// </summary>
    private async void LoopDetailsViewOnTapped(object sender, LoopData loop)
    {
        _viewModel.SelectedLoop = loop;

        await _viewModel.ProcessSelectedLoopActions();
    }

    private async void LoopTypeSelectionLV_ItemTapped(object sender, RadTappedEventArgs<object> e)
    {
        if (e?.Data == null)
        {
            return;
        }

        // The cast throws InvalidCastException if the tapped item is not a
        // LoopConfigurationTypeListItem.
        _viewModel.SelectedLoopConfigurationType = (LoopConfigurationTypeListItem)e.Data;

        await _viewModel.ProcessSelectedTypeLoopActions();
    }

    private void RetryLoadLoops_OnClicked(object sender, EventArgs e)
    {
        LoopSelectionErrorStackLayout.IsVisible = false;

        Components.Viewer.MessengerMessage.MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.General);
    }
}
