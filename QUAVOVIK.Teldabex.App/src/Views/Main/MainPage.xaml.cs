/*
 * Resolves MainViewModel as the binding context, swallows back presses, and on each appearance
 * sets the simulation panel's visibility from App.IsMockMode and calls InitHiText.
 */
using System;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.Main;

namespace QUAVOVIK.Teldabex.App.Views.Main
{
    public partial class MainPage
    {
        #region Fields

        readonly MainViewModel _viewModel;
        #endregion

        #region Ctor.

        public MainPage()
        {
            InitializeComponent();
            _viewModel = DependencyResolver.Resolve<MainViewModel>();
            BindingContext = _viewModel;
        }

        /// <summary>
        /// Returning true marks the press as handled, so the back button never navigates away from
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //To Disable Back Button
            return true;
        }
        #endregion

        private void MainPage_OnAppearing(object sender, EventArgs e)
        {
            SimulationModePanel.IsVisible = App.IsMockMode;
            _viewModel.InitHiText();
        }
    }
}
