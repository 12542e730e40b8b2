/*
 * Resolves its view model, feeds loop data into it through Init, raises Tapped with the view
 * model's current loop when tapped, and toggles a bindable ShowLoop flag along with an eye icon.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.Viewer;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.Viewer;

public partial class ViewerPageLoopDetailsView : ContentView
{
    private readonly ViewerPageLoopDetailsViewModel _viewModel;

    /// <summary>
    /// Defaults to true and binds two-way, so each toggle made inside the view also reaches a bound
    /// source.
    /// </summary>
    public static readonly BindableProperty ShowLoopProperty = BindableProperty.Create(
        nameof(ShowLoop), typeof(bool), typeof(ViewerPageLoopDetailsView), true, BindingMode.TwoWay);

    public event EventHandler<LoopData> Tapped;
    
    public ViewerPageLoopDetailsView()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<ViewerPageLoopDetailsViewModel>();
        BindingContext = _viewModel;
    }

    public bool ShowLoop
    {
        get => (bool)GetValue(ShowLoopProperty);
        set => SetValue(ShowLoopProperty, value);
    }

    public void Init(LoopData loopData)
    {
        // Null input is ignored, so the view model keeps any loop it was given before.
        if (loopData == null)
        {
            return;
        }

        _viewModel.Init(loopData);
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        // Listeners receive whatever loop the view model returns at the moment of the tap.
        Tapped?.Invoke(this, _viewModel.GetLoop());
    }

    private void UpdateLoopVisibility(object sender, TappedEventArgs e)
    {
        if(ShowLoop)
        {
            // The icon is set to match the new state, so hiding the loop shows the hidden-eye
            // image.
            EyeIconImage.Source = "hidden_eye";
            ShowLoop = false;
        }
        else
        {
            EyeIconImage.Source = "show_eye";
            ShowLoop = true;
        }
    }
}
