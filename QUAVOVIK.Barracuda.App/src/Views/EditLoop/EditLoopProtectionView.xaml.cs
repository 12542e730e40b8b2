/*
 * Code-behind for a view that edits one loop's protection settings: the constructor resolves its
 * view model and binds to it, and the first Loaded event initializes that view model with the
 * loop, raises IsReady, then starts listening to the hold-time slider. Each slider change
 * broadcasts a loop-modification message marked as in progress, and Close unsubscribes the view
 * model from its save event.
 */
using System;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.App.Views.EditLoop;


public partial class EditLoopProtectionView
{
    /// <summary>
    /// Set on the first Loaded event so that reloading the view does not re-run Init or subscribe
    /// the slider handler twice.
    /// </summary>
    private bool _loaded;
    private readonly EditLoopProtectionViewModel _viewModel;
    private readonly LoopIdentification _loop;

    public event EventHandler? IsReady;

    public EditLoopProtectionView(LoopIdentification loop)
    {
        InitializeComponent();
        _loop = loop;
        _viewModel = DependencyResolver.Resolve<EditLoopProtectionViewModel>();
        BindingContext = _viewModel;
    }

    private async void EditLoopProtectionView_OnLoaded(object? sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        _loaded = true;
        await _viewModel.Init(_loop);
        
        IsReady?.Invoke(this, EventArgs.Empty);
        
        // Subscribing only after Init means slider changes made during initialization send no
        // modification message.
        HoldTimeSlider.ValueChangedEvent += Sliders_OnValueChanged;
    }

    private void Sliders_OnValueChanged(object? sender, EventArgs e)
    {
        SendModificationEvent();
    }

    private void SendModificationEvent()
    {
        WeakReferenceMessenger.Default.Send(new LoopModificationMessage
        {
            LoopIdentification = _loop, UpdateInProgress = true
        });
    }
    
    public void Close()
    {
        _viewModel.UnsubscribeFromSaveEvent();
    }

    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs? e)
    {
        // Taps that carry no item are ignored.
        if (e?.Item is null)
        {
            return;
        }
        
        _viewModel.HandleSelectedSettingAction(e.Item);
    }
}
