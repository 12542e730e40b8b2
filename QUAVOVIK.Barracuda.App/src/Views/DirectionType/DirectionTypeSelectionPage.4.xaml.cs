/*
 * Builds the page for a given view model. It colors the eight direction icons once from that view
 * model, using white when the view model is null, then makes it the binding context and keeps a
 * reference to it.
 */
using QUAVOVIK.Barracuda.App.ViewModels;

namespace QUAVOVIK.Barracuda.App.Views.DirectionType;

public partial class DirectionTypeSelectionPage : ContentPage
{
    public DirectionTypeSelectionPage(DirectionTypeSelectionViewModel viewModel)
    {
        InitializeComponent();
        
        // These are plain assignments, not bindings, so later color changes on the view model do
        // not reach these icons.
        IconUp.TextColor = viewModel?.ArrowToUpColor ?? Colors.White;
        IconUpRight.TextColor = viewModel?.ArrowToUpRightColor ?? Colors.White;
        IconRight.TextColor = viewModel?.ArrowToRightColor ?? Colors.White;
        IconDownRight.TextColor = viewModel?.ArrowToDownRightColor ?? Colors.White;
        IconDown.TextColor = viewModel?.ArrowToDownColor ?? Colors.White;
        IconDownLeft.TextColor = viewModel?.ArrowToDownLeftColor ?? Colors.White;
        IconLeft.TextColor = viewModel?.ArrowToLeftColor ?? Colors.White;
        IconUpLeft.TextColor = viewModel?.ArrowToUpLeftColor ?? Colors.White;
        
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitStartAngle();
    }
}
