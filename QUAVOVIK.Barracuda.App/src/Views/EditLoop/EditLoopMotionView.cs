/*
 * Edits the motion settings of one loop through a view model resolved from the dependency
 * container and used as the binding context. On its first load the view initializes the view model
 * with the loop, raises IsReady, and only then subscribes to the target-type combo box and the
 * hold-time slider. Each later change in either control broadcasts a loop modification message
 * that is flagged as in progress. The host can unsubscribe the view model's events or close the
 * dropdown through the public methods.
 */
namespace QUAVOVIK.Barracuda.App.Views.EditLoop;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Telerik.Maui.Controls;

public partial class EditLoopMotionView : ContentView
{
    /// <summary>
    /// Set on the first Loaded event so that later Loaded events neither rerun Init nor attach the
    /// change handlers a second time.
    /// </summary>
    public bool _loaded;
    private readonly EditLoopMotionViewModel _viewModel;
    private readonly LoopIdentification _loop;

    public event EventHandler IsReady;

    private readonly MetroLog.ILogger _logger = MetroLog.LoggerFactory.GetLogger("EditLoopMotionView");

    public EditLoopMotionView(LoopIdentification loop)
    {
        InitializeComponent();
        _loop = loop;
        _viewModel = DependencyResolver.Resolve<EditLoopMotionViewModel>();
        BindingContext = _viewModel;
    }

    private async void EditLoopMotionView_OnLoaded(object sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        _loaded = true;
        await _viewModel.Init(_loop);
        IsReady?.Invoke(this, EventArgs.Empty);
        // These handlers are attached only after Init has finished, so values set while the view
        // is being populated send no modification message.
        MotionTargetTypeRadComboBox.SelectionChanged += MotionTargetTypeRadComboBox_OnSelectionChanged_2;
        HoldTimeSlider.ValueChangedEvent += Sliders_OnValueChanged;
    }

    private void RemoveSelectedTargetType_Tapped(object sender, TappedEventArgs e)
    {
        // A null result, when no sibling image matched, leaves the selection unchanged.
        ListPickerItemModel item = TapGestureRecognizer_Tapped(sender, e);
        if (item != null)
        {
            ((ObservableCollection<object>)MotionTargetTypeRadComboBox.SelectedItems).Remove(item);
        }
    }

    /// <summary>
    /// The sender must be a Grid whose parent is a StackLayout, or the casts throw. Each sibling
    /// image with a file source is passed to DeleteSelectedTargetType, and the result from the last
    /// such image is returned.
    /// </summary>
    private ListPickerItemModel TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        ListPickerItemModel item = null;
        foreach (var child in ((StackLayout)((Grid)sender).Parent).Children)
        {
            if (child is Image image && image.Source is FileImageSource fileImageSource)
            {
                item = _viewModel.DeleteSelectedTargetType(fileImageSource.File);
            }
        }

        return item;
    }

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.HandleSelectedSettingAction(e.Item);
    }

    private void MotionTargetTypeRadComboBox_OnSelectionChanged(object sender, ComboBoxSelectionChangedEventArgs e)
    {
        _viewModel.UpdateAllTargetTypeVisible();
    }

    private void MotionTargetTypeRadComboBox_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (MotionTargetTypeRadComboBox == null || _viewModel == null)
        {
            return;
        }

        // While the dropdown is open the visibility of every target type is refreshed; once it
        // closes, the delete icons are hidden.
        if (MotionTargetTypeRadComboBox.IsDropDownOpen)
        {
            _viewModel.UpdateAllTargetTypeVisible();
            return;
        }

        _viewModel.TargetTypeDeleteIconVisible = false;
    }

    private void MotionTargetTypeRadComboBox_OnSelectionChanged_2(object sender, ComboBoxSelectionChangedEventArgs e)
    {
        SendModificationEvent();
    }

    private void Sliders_OnValueChanged(object sender, EventArgs e)
    {
        SendModificationEvent();
    }

    private void SendModificationEvent()
    {
        // The message carries this view's loop, so receivers can tell which loop is being edited.
        WeakReferenceMessenger.Default.Send(new LoopModificationMessage
        {
            LoopIdentification = _loop,
            UpdateInProgress = true
        });
    }

    public void Close()
    {
        _viewModel.UnsubscribeFromSaveEvent();
    }

    public void CloseEventsFromTabChange()
    {
        _viewModel.UnsubscribeEventsFromTabChange();
    }

    public void CloseDropDown()
    {
        if (MotionTargetTypeRadComboBox.IsDropDownOpen)
        {
            MotionTargetTypeRadComboBox.IsDropDownOpen = false;
        }
    }
}
