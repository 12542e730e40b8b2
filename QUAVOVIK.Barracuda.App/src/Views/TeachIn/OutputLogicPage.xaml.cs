/*
 * Connects the output logic page to a view model from the dependency container, initializes it
 * once on first load and passes tapped list items to it.
 */
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

public partial class OutputLogicPage : ContentPage
{
    readonly OutputLogicViewModel _viewModel;
    /// <summary>
    /// Records whether the page has loaded once, so Init runs only on the first Loaded event.
    /// </summary>
    private bool _loaded;

    /**********************************************************************************/

    public OutputLogicPage()
	{
		InitializeComponent ();

        _viewModel = DependencyResolver.Resolve<OutputLogicViewModel>();
		BindingContext = _viewModel;
    }

    /**********************************************************************************/

    private async void OutputLogicPage_OnLoaded(object? sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }
        // Set before awaiting, so a Loaded event that arrives while Init is still running is
        // skipped too.
        _loaded = true;

        await _viewModel.Init();
    }

    /**********************************************************************************/

    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs e)
    {
        // Taps without an item are ignored, so the view model never receives null.
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.HandleSelectedSettingAction(e.Item);
    }

    /**********************************************************************************/
}
