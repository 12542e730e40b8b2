/*
 * Code-behind for a teach-in page whose tap handlers each advance the bound view model's steps.
 * Every handler follows one pattern: get the TeachInViewModel from BindingContext, call
 * UpdateStepCommand, then set EdgePositioningInProgressVisible to true only if its watched step
 * flag is active after that call. The handlers differ only in which flag they test, and pairs such
 * as TapConfirmLeft and TapConfirmLeft2 test the same one.
 */
using QUAVOVIK.Barracuda.App.Services;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.Barracuda.Domain;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;
using System;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

public partial class TeachInPage : ContentPage
{
    public TeachInPage()
    {
        // InitializeComponent builds the XAML-declared elements and hooks up the tap handlers
        // below, so it must run before any tap can reach them.
        InitializeComponent();
    }

    private void OnLabel45LabelTapped(object sender, EventArgs e)
    {
        // A null BindingContext casts to null and fails the pattern, so the tap is ignored when no
        // view model is bound.
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        
        viewModel.UpdateStepCommand();
        
        // The flag is read after UpdateStepCommand, so the indicator appears when that call leaves
        // step 1 active.
        if (viewModel.Step1Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmLeft(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();
        
        // TapConfirmLeft2 tests the same Step2Active flag, so both taps act the same.
        if(viewModel.Step2Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmLeft2(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();
        
        if(viewModel.Step2Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmBoomEnd(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();
        
        // Both boom-end handlers depend on Step3Active.
        if(viewModel.Step3Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmBoomEnd2(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();
        
        if(viewModel.Step3Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmRight(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();
        
        // Both right-side confirm handlers depend on Step4Active.
        if(viewModel.Step4Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void TapConfirmRight2(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();

        if (viewModel.Step4Active) viewModel.EdgePositioningInProgressVisible = true;
    }

    private void OnLabelRight200LabelTapped(object sender, EventArgs e)
    {
        if ((TeachInViewModel)BindingContext is not { } viewModel) return;

        viewModel.UpdateStepCommand();

        // Step5Active is the highest step flag any handler on this page tests.
        if (viewModel.Step5Active) viewModel.EdgePositioningInProgressVisible = true;
    }
}
