/*
 * Shows a popup whose view model is resolved from the dependency container, bound to the page, and
 * initialized with the given loop data; tapping the close control dismisses it.
 */
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.ViewModels.Viewer;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.Views.Viewer
{
    public partial class ViewerPageDetailsPopup : BasePopupPage
    {
        public ViewerPageDetailsPopup(LoopData loopData)
        {
            // The XAML controls are created first, so they exist before the binding context is
            // assigned.
            InitializeComponent();

            var viewModel = DependencyResolver.Resolve<ViewerPageDetailsPopupViewModel>();
            BindingContext = viewModel;
            viewModel.Init(loopData);
        }

        private void ClosePopup_OnTapped(object sender, TappedEventArgs e)
        {
            // The tap handler ignores its sender and event data and always closes with false.
            PopupGenerator.Close(false);
        }
    }
}
