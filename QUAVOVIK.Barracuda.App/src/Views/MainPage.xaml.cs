/*
 * Resolves the main view model from the dependency resolver and binds it to the page, asks it to
 * initialise its greeting text when the page appears, and blocks back navigation.
 */
using System;
using Microsoft.Maui.Controls;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;


namespace QUAVOVIK.Barracuda.App.Views;

public partial class MainPage
{
    private readonly MainViewModel _viewModel;

    public MainPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<MainViewModel>();
        BindingContext = _viewModel;
    }

    /// <summary>
    /// Returning true marks the back press as handled, so the platform back button never leaves
    /// this page.
    /// </summary>
    protected override bool OnBackButtonPressed() { return true; }

    private void MainPage_OnAppearing(object sender, EventArgs e)
    {
        _viewModel.InitHiText();
    }
}
