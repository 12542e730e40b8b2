/*
 * Edits a loop's presence settings through a view model resolved from the dependency container and
 * bound as the page's binding context. On the first Loaded event it initializes the view model
 * with the loop and raises IsReady. It then hooks the target-type combo box and the hold-time
 * slider so that each change broadcasts a LoopModificationMessage through the default
 * weak-reference messenger. Tap handlers remove a selected target type by passing the file name of
 * a sibling image to the view model, and the close methods hand unsubscription to the view model.
 */
using System;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.EditLoop;

public partial class EditLoopPresenceView
{
    #region Properties

    /// <summary>
    /// Loaded can fire more than once, so this flag lets Init and the two handler subscriptions run
    /// only once; without it each later load would add the handlers again and send duplicate
    /// messages.
    /// </summary>
    private bool _loaded;

    /// <summary>
    ///     View model.
    /// </summary>
    private readonly EditLoopPresenceViewModel _viewModel;

    /// <summary>
    ///     the view loop
    /// </summary>
    private readonly LoopIdentification _loop;

    /// <summary>
    ///     Event when user finish loading view.
    /// </summary>
    public event EventHandler? IsReady;

    #endregion

    #region Constructors

    /// <summary>
    ///     Initialize EditLoopPresenceView.
    /// </summary>
    /// <param name="loop">The view loop</param>
    public EditLoopPresenceView(LoopIdentification loop)
    {
        InitializeComponent();

        _loop = loop;

        _viewModel = DependencyResolver.Resolve<EditLoopPresenceViewModel>();

        BindingContext = _viewModel;
    }

    /// <summary>
    ///     Initialize the view model once and subscribe to the changes that send a LoopModificationMessage to update the preview
    /// </summary>
    private async void EditLoopPresenceView_OnLoaded(object? sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        _loaded = true;

        // Init is awaited before the handlers are attached, so changes made while the view model
        // is being populated do not send modification messages.
        await _viewModel.Init(_loop);

        IsReady?.Invoke(this, EventArgs.Empty);

        PresenceTargetTypeRadComboBox.SelectionChanged += PresenceTargetTypeRadComboBox_OnSelectionChanged_2;
        HoldTimeSlider.ValueChangedEvent += Sliders_OnValueChanged;
    }

    #endregion

    #region Methods

    /// <summary>
    ///     TapGestureRecognizer event for delete an item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RemoveSelectedTargetType_Tapped(object sender, TappedEventArgs e)
    {
        // Null means no item was found, and then the combo box selection is left unchanged.
        var deleteItemEvent = TapGestureRecognizer_Tapped(sender, e);
        if (deleteItemEvent != null)
        {
            PresenceTargetTypeRadComboBox.SelectedItems.Remove(deleteItemEvent);
        }
    }

    /// <summary>
    ///     TapGestureRecognizer event for delete an item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns>Element deleted</returns>
    private ListPickerItemModel? TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        ListPickerItemModel? deleteItemEvent = null;
        // The sender must be a Grid whose parent is a StackLayout; any other layout throws an
        // InvalidCastException.
        var stackLayout = (StackLayout)((Grid)sender).Parent;
        // Each Image with a file source overwrites the result, so the value returned comes from
        // the last such image in the layout, even if that value is null.
        foreach (var child in stackLayout.Children)
        {
            if (child is Image image)
            {
                if (image.Source is FileImageSource fileImageSource)
                {
                    deleteItemEvent = _viewModel.DeleteSelectedTargetType(fileImageSource.File);
                }
            }
        }

        return deleteItemEvent;
    }

    #endregion

    private void PresenceTargetTypeRadComboBox_OnSelectionChanged(object sender, ComboBoxSelectionChangedEventArgs e)
    {
        _viewModel.UpdateAllTargetTypeVisible();
    }

    private void PresenceTargetTypeRadComboBox_OnPropertyChanged(object sender,
        System.ComponentModel.PropertyChangedEventArgs e)
    {
        // This handler can fire during InitializeComponent, before the named control and the view
        // model are assigned.
        if (PresenceTargetTypeRadComboBox is null || _viewModel is null)
        {
            return;
        }

        // An open drop-down refreshes the delete-icon visibility, and a closed one hides the
        // icons.
        if (PresenceTargetTypeRadComboBox.IsDropDownOpen)
        {
            _viewModel.UpdateAllTargetTypeVisible();
        }
        else
        {
            _viewModel.TargetTypeDeleteIconVisible = false;
        }
    }

    private void PresenceTargetTypeRadComboBox_OnSelectionChanged_2(object sender,
        ComboBoxSelectionChangedEventArgs e)
    {
        SendModificationEvent();
    }

    private void Sliders_OnValueChanged(object? sender, EventArgs e)
    {
        SendModificationEvent();
    }

    private void SendModificationEvent()
    {
        // The loop identification lets receivers act only on messages for their own loop.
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

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // A tap with no item is ignored, so the view model always gets a non-null item.
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.HandleSelectedSettingAction(e.Item);
    }

    public void CloseDropDown()
    {
        // The property is set only when the drop-down is open, so calling this on a closed
        // drop-down does nothing.
        if (PresenceTargetTypeRadComboBox.IsDropDownOpen)
        {
            PresenceTargetTypeRadComboBox.IsDropDownOpen = false;
        }
    }
}
