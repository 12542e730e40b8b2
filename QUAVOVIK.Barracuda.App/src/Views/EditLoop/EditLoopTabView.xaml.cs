/*
 * Runs the edit tab for one loop: an activation toggle, a detection-type picker and one hosted
 * settings subview (protection, presence or motion) that matches the picked type. The constructor
 * resolves the view model, registers messenger handlers and waits for the multi-loop viewer's
 * ViewerReady event before loading data. That handler detaches itself after one call, so
 * RefreshData attaches it again. Changing the detection type tears down the current subview
 * through ResetAllLayouts and adds a new one, whose IsReady event clears the busy indicators.
 * LoopModificationMessage traffic drives the sticky apply button and UpdateTracker, and two flags
 * keep toggle changes made by the code from being handled as user actions.
 */
using System.ComponentModel;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.EditLoop;

public partial class EditLoopTabView
{
    /// <summary>
    /// Stays LoopIdentification.Unknown until the constructor assigns the loop; every message
    /// handler compares against this value.
    /// </summary>
    public static readonly BindableProperty LoopIdentificationProperty = BindableProperty.Create(
        nameof(LoopIdentification),
        typeof(LoopIdentification),
        typeof(EditLoopTabView),
        LoopIdentification.Unknown);

    public LoopIdentification LoopIdentification
    {
        get => (LoopIdentification)GetValue(LoopIdentificationProperty);
        set => SetValue(LoopIdentificationProperty, value);
    }
    
    public static readonly BindableProperty LoopNameProperty = BindableProperty.Create(
        nameof(LoopName),
        typeof(string),
        typeof(EditLoopTabView),
        string.Empty);

    public string LoopName
    {
        get => (string)GetValue(LoopNameProperty);
        set => SetValue(LoopNameProperty, value);
    }
    
    private readonly EditLoopTabViewModel _viewModel;
    /// <summary>
    /// Set just before the toggle may change without user input; Switch_OnToggled clears it and
    /// skips exactly the next Toggled event.
    /// </summary>
    private bool _ignoreLoopToggle;
    /// <summary>
    /// Lets Switch_OnToggled ignore the very first Toggled event when the loop starts enabled.
    /// </summary>
    private bool _loopStatusInitializationDone;

    public EditLoopTabView(LoopIdentification loopIdentification, string loopName)
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<EditLoopTabViewModel>();
        BindingContext = _viewModel;
        LoopIdentification = loopIdentification;
        LoopName = loopName;
        MultiLoopViewer.ViewerReady += MultiLoopViewerOnViewerReady;
        _viewModel.InitializeLoop(LoopIdentification);

        // Stays on until a subview reports ready, an error path runs, or the loop turns out to be
        // disabled.
        GlobalBusyIndicator.IsBusy = true;
        WeakReferenceMessenger.Default.Register<LoopModificationMessage>(this, LoopUpdatedAction);
        WeakReferenceMessenger.Default.Register<ResetLoopMessage>(this, ResetLoop);
        // A null Value refreshes every open tab; a non-null one refreshes only the matching loop.
        WeakReferenceMessenger.Default.Register<RefreshLoopSettingsMessage>(this, (_, message) =>
        {
            if (message.Value != null && message.Value != LoopIdentification)
            {
                return;
            }

            RefreshData();
        });
    }

    /// <summary>
    /// Removes all subviews, re-attaches the one-shot ViewerReady handler, asks the viewers to
    /// reload with ThresholdRefresh, and marks this loop as having no pending update.
    /// </summary>
    public void RefreshData()
    {
        ResetAllLayouts();
        MultiLoopViewer.ViewerReady += MultiLoopViewerOnViewerReady;
        MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.ThresholdRefresh, LoopIdentification);
        UpdateTracker.SetStatus(LoopIdentification, false);
        ApplyStickyButton.Hide();
    }

    public void UnregisterEvents()
    {
        ResetEvents();
    }

    /// <summary>
    /// A null or empty loop list shows the error layout. Otherwise the picker selection is cleared
    /// before InitializeData, so a selection made afterwards counts as a change and builds the
    /// subview.
    /// </summary>
    private async void MultiLoopViewerOnViewerReady(object? sender, List<LoopData> loops)
    {
        if (loops == null || loops.Count == 0)
        {
            ErrorInView(this, new ErrorInViewMessage("InitializeViewer"));
            GlobalBusyIndicator.IsBusy = false;
        }
        else
        {
            DetectionTypeComboBox.SelectedItem = null;
            var result = await _viewModel.InitializeData();
            if (!result)
            {
                ErrorInView(this, new ErrorInViewMessage("InitializeData"));
                GlobalBusyIndicator.IsBusy = false;
            }
        }

        // A disabled loop never gets a subview, because ProcessDetectionChanged returns while the
        // toggle is off, so the busy indicator must be cleared here.
        if (!_viewModel.IsLoopEnabled)
        {
            AllSettingsStackLayout.IsVisible = false;
            GlobalBusyIndicator.IsBusy = false;
        }


        MultiLoopViewer.ViewerReady -= MultiLoopViewerOnViewerReady;
    }

    /// <summary>
    /// Unlike the refresh message, a null Value is ignored here, so only a reset aimed at this
    /// exact loop takes effect.
    /// </summary>
    private void ResetLoop(object recipient, ResetLoopMessage message)
    {
        if (message.Value == null || message.Value != LoopIdentification)
        {
            return;
        }

        // If the loop started disabled, the next Toggled event is skipped, so a toggle change
        // during the reset is not treated as an activation request.
        if (_viewModel.GetLoopEnabledInitialStatus() == Activation.Disable)
        {
            _ignoreLoopToggle = true;
        }

        RefreshData();
    }

    private async void DetectionTypeComboBox_OnSelectionChanged(object? sender,
        ComboBoxSelectionChangedEventArgs e)
    {
        await ProcessDetectionChanged();
    }

    /// <summary>
    /// Does nothing while the loop is off or nothing is selected.
    /// </summary>
    private async Task ProcessDetectionChanged()
    {
        if (!LoopActivatedToggle.IsToggled)
        {
            return;
        }

        if (DetectionTypeComboBox.SelectedItem is not ListPickerItemModel selectedItem)
        {
            return;
        }

        // WeakReferenceMessenger throws on a second registration of the same message type for one
        // recipient, so any earlier registration is removed first.
        if (WeakReferenceMessenger.Default.IsRegistered<ErrorInViewMessage>(this))
        {
            WeakReferenceMessenger.Default.Unregister<ErrorInViewMessage>(this);
        }

        WeakReferenceMessenger.Default.Register<ErrorInViewMessage>(this, ErrorInView);

        // Cleared by LoadingDone once the new subview raises IsReady.
        BusyIndicator.IsBusy = true;
        ResetAllLayouts();

        // BeginInvokeOnMainThread only queues the work, so this await ends before the subview is
        // built; readiness comes through the IsReady events instead.
        await Task.Factory.StartNew(() => MainThread.BeginInvokeOnMainThread( () =>
        {
            // Values other than these three cases add no subview, but the change message below is
            // still sent.
            var loopDetectionType = (LoopDetectionType)selectedItem.Value;
            switch (loopDetectionType)
            {
                case LoopDetectionType.Protection:
                    ProtectionStackLayoutView.IsVisible = true;
                    EditLoopProtectionView editLoopProtectionView = new(LoopIdentification);
                    editLoopProtectionView.IsReady += ProtectionViewIsReady;
                    ProtectionStackLayoutView.Add(editLoopProtectionView);
                    break;
                case LoopDetectionType.Presence:
                    PresenceStackLayoutView.IsVisible = true;
                    EditLoopPresenceView editLoopPresenceView = new(LoopIdentification);
                    editLoopPresenceView.IsReady += PresenceViewIsReady;
                    PresenceStackLayoutView.Add(editLoopPresenceView);
                    break;
                case LoopDetectionType.Motion:
                    MotionStackLayoutView.IsVisible = true;
                    EditLoopMotionView editLoopMotionView = new(LoopIdentification);
                    editLoopMotionView.IsReady += MotionViewIsReady;
                    MotionStackLayoutView.Add(editLoopMotionView);
                    break;
            }

            WeakReferenceMessenger.Default.Send(new UpdatedLoopDetectionTypeMessage(
                new UpdatedLoopDetectionTypeMessageParameters
                {
                    Loop = LoopIdentification, DetectionType = (LoopDetectionType)selectedItem.Value
                }));
        }));
    }
    
    private void MotionViewIsReady(object? sender, EventArgs e)
    {
        LoadingDone();
    }

    private void PresenceViewIsReady(object? sender, EventArgs e)
    {
        LoadingDone();
    }

    private void ProtectionViewIsReady(object? sender, EventArgs e)
    {
        LoadingDone();
    }

    /// <summary>
    /// Clears both indicators: the global one from the initial load and the local one from
    /// detection changes.
    /// </summary>
    private void LoadingDone()
    {
        GlobalBusyIndicator.IsBusy = false;
        BusyIndicator.IsBusy = false;
    }

    /// <summary>
    /// Any ErrorInViewMessage sent to this view replaces the content with the error panel.
    /// </summary>
    private void ErrorInView(object recipient, ErrorInViewMessage message)
    {
        ResetAllLayouts(true);
    }

    /// <summary>
    /// In error mode, activation and settings are hidden and the error panel is shown. Otherwise,
    /// settings show only while the toggle is on. Each host's subview is closed before the host is
    /// cleared.
    /// </summary>
    private void ResetAllLayouts(bool errorMode = false)
    {
        LoopActivationStackLayout.IsVisible = !errorMode;
        AllSettingsStackLayout.IsVisible = !errorMode && LoopActivatedToggle.IsToggled;

        MotionStackLayoutView.IsVisible = false;
        (MotionStackLayoutView.FirstOrDefault() as EditLoopMotionView)?.Close();
        MotionStackLayoutView.Clear();

        PresenceStackLayoutView.IsVisible = false;
        (PresenceStackLayoutView.FirstOrDefault() as EditLoopPresenceView)?.Close();
        PresenceStackLayoutView.Clear();

        ProtectionStackLayoutView.IsVisible = false;
        (ProtectionStackLayoutView.FirstOrDefault() as EditLoopProtectionView)?.Close();
        ProtectionStackLayoutView.Clear();
        ErrorStackLayout.IsVisible = errorMode;
    }

    /// <summary>
    /// Only the motion and presence subviews are told to close their events here.
    /// </summary>
    public void ResetEvents()
    {
        (MotionStackLayoutView.FirstOrDefault() as EditLoopMotionView)?.CloseEventsFromTabChange();
        (PresenceStackLayoutView.FirstOrDefault() as EditLoopPresenceView)?.CloseEventsFromTabChange();
    }

    /// <summary>
    /// Rebuilds the tab from scratch after the error panel was shown.
    /// </summary>
    private void RetryButton_OnClicked(object sender, EventArgs e) => RefreshData();

    /// <summary>
    /// Example: the user switches off and cancels the popup. The flag is set and IsLoopEnabled goes
    /// back to true, which flips the toggle again, and that second event is skipped by the flag.
    /// </summary>
    private async void Switch_OnToggled(object? sender, ToggledEventArgs e)
    {
        if (!_loopStatusInitializationDone)
        {
            _loopStatusInitializationDone = true;
            if (_viewModel.GetLoopEnabledInitialStatus() == Activation.Enable)
            {
                return;
            }
        }

        if (_ignoreLoopToggle)
        {
            _ignoreLoopToggle = false;
            return;
        }

        // The state before this event; for example, e.Value true means the loop was off. It is
        // restored if the update fails.
        bool initialLoopStatus = !e.Value;
        bool result;
        if (e.Value)
        {
            result = await UpdateLoopActivation(Activation.Enable);
        }
        else
        {
            // Disabling needs confirmation; enabling is applied at once.
            if (await PopupGenerator.Show(new MessagePopup(AppResources.POPUP_MESSAGE_DISABLE_LOOP_CONFIRMATION, Enums.EnumAlertLevel.Request.ToString(), false,
                    CommonResources.GENERAL_CONFIRM,
                    CommonResources.GENERAL_CANCEL)))
            {
                result = await UpdateLoopActivation(Activation.Disable);
            }
            else
            {
                _ignoreLoopToggle = true;
                _viewModel.IsLoopEnabled = true;
                return;
            }
        }

        // On success, a message with UpdateInProgress false reaches LoopUpdatedAction, which hides
        // the apply button and clears the pending status.
        if (result)
        {
            if (!e.Value)
            {
                AllSettingsStackLayout.IsVisible = false;
            }

            WeakReferenceMessenger.Default.Send(new LoopModificationMessage
                { LoopIdentification = LoopIdentification, UpdateInProgress = false });
        }
        else
        {
            _ignoreLoopToggle = true;
            _viewModel.IsLoopEnabled = initialLoopStatus;
        }
    }

    /// <summary>
    /// After a successful enable, the subview for the current selection is rebuilt; the toggle is
    /// already on, so ProcessDetectionChanged does not return early.
    /// </summary>
    private async Task<bool> UpdateLoopActivation(Activation activationStatus)
    {
        var result = await _viewModel.UpdateLoopActivation(activationStatus);
        if (!result)
        {
            return false;
        }

        if (activationStatus == Activation.Enable)
        {
            await ProcessDetectionChanged();
            MultiLoopViewer.DrawInactiveLoop = true;
            _ignoreLoopToggle = false;
        }

        return true;
    }

    /// <summary>
    /// Pull-to-refresh warns only while the apply button is visible, meaning changes are unsaved.
    /// IsRefreshing is reset on both paths so the spinner stops.
    /// </summary>
    private async void EditLoopTabView_OnRefreshing(object? sender, EventArgs e)
    {
        if (ApplyStickyButton.IsVisible)
        {
            var result = await PopupGenerator.Show(new MessagePopup(AppResources.POPUP_MESSAGE_REFRESH_UPDATES_NOT_SAVED_CONFIRMATION, Enums.EnumAlertLevel.Request.ToString(), false,
                CommonResources.GENERAL_CONFIRM,
                CommonResources.GENERAL_CANCEL,
           CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
            if (!result)
            {
                IsRefreshing = false;
                return;
            }
        }

        RefreshData();
        IsRefreshing = false;
    }

    /// <summary>
    /// Show or Hide runs only when the visible state differs from the message. The apply button is
    /// re-enabled and the tracker records the pending state every time.
    /// </summary>
    private void LoopUpdatedAction(object recipient, LoopModificationMessage message)
    {
        if (message.LoopIdentification != LoopIdentification)
        {
            return;
        }

        if (ApplyStickyButton.IsVisible != message.UpdateInProgress)
        {
            if (message.UpdateInProgress)
            {
                ApplyStickyButton.Show();
            }
            else
            {
                ApplyStickyButton.Hide();
            }
        }

        _viewModel.ApplyButtonEnabled = true;
        UpdateTracker.SetStatus(LoopIdentification, message.UpdateInProgress);
    }

    /// <summary>
    /// Forces the scroll view to re-measure so changes in subview height are laid out.
    /// </summary>
    private void StackLayout_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        ((IView)MainScrollView)?.InvalidateMeasure();
    }

    /// <summary>
    /// Scrolling closes any open drop-downs, in the picker and in the presence and motion subviews.
    /// </summary>
    private void MainScrollView_OnScrolled(object? sender, ScrolledEventArgs e)
    {
        if (DetectionTypeComboBox.IsDropDownOpen)
        {
            DetectionTypeComboBox.IsDropDownOpen = false;
        }

        (PresenceStackLayoutView.FirstOrDefault() as EditLoopPresenceView)?.CloseDropDown();
        (MotionStackLayoutView.FirstOrDefault() as EditLoopMotionView)?.CloseDropDown();
    }
}
