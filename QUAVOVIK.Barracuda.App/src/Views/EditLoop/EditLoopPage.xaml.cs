/*
 * Hosts a four-tab editor with three loop tabs and an Other tab that holds the test view. Tab
 * contents are created lazily and cached in fields, so only the tab passed to the constructor has
 * content at first, and the others are filled the first time they are selected. When the user
 * switches tabs, the selection handler blocks the switch while an apply is running. Otherwise it
 * asks UpdateTracker whether the tab being left has unsaved edits, and if so a popup either
 * reverts the switch or discards those edits through DiscardUpdates. Messenger registrations keep
 * the applying flag and the park mode error grid in step with other components.
 */
using System;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using Microsoft.Maui.Controls;
using MauiPopup.Views;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.EditLoop;

public partial class EditLoopPage : ContentView
{
    /// <summary>
    /// Index of the last tab the user was allowed to reach. Selection changes compare against it to
    /// pick which tab's unsaved-edit flag to check, and restore it when a switch is refused.
    /// </summary>
    private int _previousOrCurrentTabIndex;

    private EditLoopTabView? _loop1;
    private EditLoopTabView? _loop2;
    private EditLoopTabView? _loop3;
    private EditTestTabView? _testTab;
    /// <summary>
    /// Set from ApplyingStateChangedMessage; while it is true, every tab change is reverted.
    /// </summary>
    private bool _isApplying;
    /// <summary>
    /// Makes the Loaded work run once even if the view is loaded again.
    /// </summary>
    private bool _loaded = false;

    public EditLoopPage(LoopIdentification loop = LoopIdentification.Loop1)
    {
        InitializeComponent();

        // Passing the targeted loop as selectedLoop means only the matching tab gets a view here.
        // For example, loop = Loop2 gives content only to index 1, and the other tabs start with
        // null content.
        LoopTabView.Items.Add(new TabViewItem { HeaderText = AppResources.LOOP_1_NAME, Content=GetLoopTabView(loop, LoopIdentification.Loop1)});
        LoopTabView.Items.Add(new TabViewItem { HeaderText = AppResources.LOOP_2_NAME , Content = GetLoopTabView(loop, LoopIdentification.Loop2) });
        LoopTabView.Items.Add(new TabViewItem { HeaderText = AppResources.LOOP_3_NAME , Content = GetLoopTabView(loop, LoopIdentification.Loop3) });
        // The Other tab always starts empty; its test view is created on first selection.
        LoopTabView.Items.Add(new TabViewItem { HeaderText = AppResources.OTHER_NAME , Content = null });

        ShowTargetedLoop(loop);

        WeakReferenceMessenger.Default.Register<ApplyingStateChangedMessage>(this, (r, message) =>
        {
            _isApplying = message.Value;
        });

        WeakReferenceMessenger.Default.Register<PassageControlValidationMessage>(this, (r, message) =>
        {
            // The error grid is shown when the validation message carries false.
            ParkModeSetupErrorGrid.IsVisible = !message.Value;
        });
    }

    public void ShowTargetedLoop(LoopIdentification loop)
    {
        var tabIndex = GetTabViewIndex(loop);
        // Recording the index before selecting makes the previous and selected indices equal, so
        // CheckBeforeChangeTab falls into its default case and no popup appears for this
        // programmatic switch.
        _previousOrCurrentTabIndex = tabIndex;
        LoopTabView.SelectedIndex = tabIndex;
    }

    private async void EditLoopPage_OnLoaded(object? sender, EventArgs e)
    {
        if(_loaded)
        {
            return;
        }
        _loaded = true;
        await LoopPassageControlTracker.Init();
    }

    private EditLoopTabView? GetLoopTabView(LoopIdentification selectedLoop,
        LoopIdentification? expectedLoop = null)
    {
        // When an expected loop is given and differs from the selected one, this returns null
        // without creating a view; the constructor uses this to leave unselected tabs empty.
        if (expectedLoop is not null && selectedLoop != expectedLoop)
        {
            return null;
        }

        // Each loop view is created once and cached, so revisiting a tab reuses the same view
        // instance.
        return selectedLoop switch
        {
            LoopIdentification.Loop1 =>
                _loop1 ?? (_loop1 = new EditLoopTabView(LoopIdentification.Loop1, AppResources.LOOP_1_NAME)),
            LoopIdentification.Loop2 =>
                _loop2 ?? (_loop2 = new EditLoopTabView(LoopIdentification.Loop2, AppResources.LOOP_2_NAME)),
            LoopIdentification.Loop3 =>
                _loop3 ?? (_loop3 = new EditLoopTabView(LoopIdentification.Loop3, AppResources.LOOP_3_NAME)),
            _ => null
        };
    }

    private int GetTabViewIndex(LoopIdentification selectedLoop)
    {
        // Unknown values fall back to the first tab.
        return selectedLoop switch
        {
            LoopIdentification.Loop1 => 0,
            LoopIdentification.Loop2 => 1,
            LoopIdentification.Loop3 => 2,
            _ => 0
        };
    }

    private EditTestTabView? GetTestTabView()
    {
        return _testTab ?? (_testTab = new EditTestTabView());
    }

    private async void RadTabView_OnSelectionChanged(object? sender, EventArgs e)
    {
        if (_isApplying)
        {
            // Restores the last accepted tab so the user cannot leave while an apply is in
            // progress.
            LoopTabView.SelectedIndex = _previousOrCurrentTabIndex;
            return;
        }

        (var modalShown, var cancel) = await CheckBeforeChangeTab();

        // A true result from the popup is treated as cancel and restores the previous tab.
        if (modalShown && cancel)
        {
            LoopTabView.SelectedIndex = _previousOrCurrentTabIndex;
            return;
        }

        if (modalShown && !cancel)
        {
            // The user chose to leave, so the edits of the tab being left are dropped before the
            // stored index is overwritten.
            DiscardUpdates(_previousOrCurrentTabIndex);
        }

        // Events are reset on every view created so far, not just the one being left.
        _loop1?.ResetEvents();
        _loop2?.ResetEvents();
        _loop3?.ResetEvents();
        _testTab?.ResetEvents();
        _previousOrCurrentTabIndex = LoopTabView.SelectedIndex;

        // The content assignment is queued onto the main thread, so it runs after this handler
        // returns and reads SelectedIndex at that later time.
        _ = Task.Factory.StartNew(() =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                switch (LoopTabView.SelectedIndex)
                {
                    case 0:
                        LoopTabView.SelectedItem.Content = GetLoopTabView(LoopIdentification.Loop1);
                        break;
                    case 1:
                        LoopTabView.SelectedItem.Content = GetLoopTabView(LoopIdentification.Loop2);
                        break;
                    case 2:
                        LoopTabView.SelectedItem.Content = GetLoopTabView(LoopIdentification.Loop3);
                        break;
                    case 3:
                        LoopTabView.SelectedItem.Content = GetTestTabView();
                        break;
                }
            });
        });
    }

    private async Task<(bool modalShown, bool cancel)> CheckBeforeChangeTab()
    {
        bool showModal;

        // Only the flag of the tab being left is consulted. For example, going from 2 to 0 checks
        // loop 3, while equal indices reach the default case.
        switch (new{ PreviousOrCurrentIndex= _previousOrCurrentTabIndex, TabViewIndex = LoopTabView.SelectedIndex })
        {
            case { PreviousOrCurrentIndex : 0, TabViewIndex : 1 }:
            case { PreviousOrCurrentIndex : 0, TabViewIndex : 2 }:
            case { PreviousOrCurrentIndex : 0, TabViewIndex : 3 }:
                showModal = UpdateTracker.UpdateInProgressOnLoop1;
                break;
            case { PreviousOrCurrentIndex : 1, TabViewIndex : 0 }:
            case { PreviousOrCurrentIndex : 1, TabViewIndex : 2 }:
            case { PreviousOrCurrentIndex : 1, TabViewIndex : 3 }:
                showModal = UpdateTracker.UpdateInProgressOnLoop2;
                break;
            case { PreviousOrCurrentIndex : 2, TabViewIndex : 0 }:
            case { PreviousOrCurrentIndex : 2, TabViewIndex : 1 }:
            case { PreviousOrCurrentIndex : 2, TabViewIndex : 3 }:
                showModal = UpdateTracker.UpdateInProgressOnLoop3;
                break;
            case { PreviousOrCurrentIndex : 3, TabViewIndex : 0 }:
            case { PreviousOrCurrentIndex : 3, TabViewIndex : 1 }:
            case { PreviousOrCurrentIndex : 3, TabViewIndex : 2 }:
                showModal = UpdateTracker.UpdateInProgressOnOthers;
                break;
            default:
                showModal = false;
                break;
        }
        if (!showModal)
        {
            // No popup was shown; the caller ignores the cancel value because modalShown is false,
            // so the switch goes ahead.
            return (false, true);
        }

        var cancel = await PopupGenerator.Show(new MessagePopup(AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE, EnumAlertLevel.Request.ToString(),
            false, CommonResources.GENERAL_GO_BACK, CommonResources.GENERAL_DISCARD,
            AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE));

        return (true, cancel);
    }

    /// <summary>
    /// Reloads the view's data and clears the tracker flag for the given tab index. A view never
    /// created is skipped but its flag is still cleared, and indices outside 0 to 3 do nothing.
    /// </summary>
    public void DiscardUpdates(int index)
    {
        switch (index)
        {
            case 0:
            {
                _loop1?.RefreshData();
                UpdateTracker.SetStatus(UpdateTrackerDataType.Loop1, false);
            }
                break;
            case 1:
            {
                _loop2?.RefreshData();
                UpdateTracker.SetStatus(UpdateTrackerDataType.Loop2, false);
            }
                break;
            case 2:
            {
                _loop3?.RefreshData();
                UpdateTracker.SetStatus(UpdateTrackerDataType.Loop3, false);
            }
                break;
            case 3:
            {
                _testTab?.RefreshData();
                UpdateTracker.SetStatus(UpdateTrackerDataType.Other, false);
            }
                break;
        }
    }
}
