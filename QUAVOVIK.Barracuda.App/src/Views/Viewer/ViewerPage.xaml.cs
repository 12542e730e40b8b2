/*
 * Hosts the multi-loop viewer page: the viewer raises ViewerReady with loop data, and the handler
 * either shows an error panel or fills three loop detail views and starts target acquisition.
 * Acquisition is stopped while a detail popup is open, on refresh, and when the disconnection
 * notifier reports a lost connection. It restarts when a popup closes or the viewer becomes ready
 * again. The busy indicator is set on construction and on refresh, and only the ViewerReady
 * handler clears it. On unload the page unsubscribes from the notifier and finishes the viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.Viewer;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using MetroLog;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.Viewer;

public partial class ViewerPage : RefreshView
{
    private readonly QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement.IDisconnectionNotifier _disconnectionNotifier;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(ViewerPage));

    public ViewerPage()
    {
        InitializeComponent();

        MultiLoopViewer.ViewerReady += MultiLoopViewerOnViewerReady;

        Loop1DetailsView.Tapped += LoopDetailsViewOnTapped;
        Loop2DetailsView.Tapped += LoopDetailsViewOnTapped;
        Loop3DetailsView.Tapped += LoopDetailsViewOnTapped;

        // Stays busy until the first ViewerReady, since no other code here clears it.
        BusyIndicator.IsBusy = true;
        BindingContext = DependencyResolver.Resolve<ViewerPageViewModel>();

        _disconnectionNotifier = DependencyResolver.Resolve<QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement.IDisconnectionNotifier>();
        _disconnectionNotifier.OnDeviceLostConnection += OnDeviceLostConnection;
    }

    /// <summary>
    /// This method will be executed when the device or instrument lost the connection
    /// </summary>
    private void OnDeviceLostConnection(object source, QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement.LostConnectionEventArgs e)
    {
        // Marshals the stop onto the main thread, so it runs on the UI thread whichever thread
        // raised the event.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            StopTargetAcquisition("Sensor disconnection");
        });
    }

    /// <summary>
    /// Generic method to start the acquisition. It should be used if some settings change
    /// </summary>
    public void StartTargetAcquisition(string debugReason)
    {
        _logger.Info($"Starting targets acquisition - {debugReason}");
        MultiLoopViewer.StartTargetsAcquisition();
    }
 
    /// <summary>
    /// Generic method to stop the acquisition
    /// </summary>
    public void StopTargetAcquisition(string debugReason)
    {
        _logger.Info($"Stopping targets acquisition - {debugReason}");
        MultiLoopViewer.StopTargetsAcquisition();
    }
    
    private void MultiLoopViewerOnViewerReady(object sender, List<LoopData> loops)
    {
        // A null or empty list shows the error panel instead of loop details and does not start
        // acquisition.
        if (loops == null || !loops.Any())
        {
            ErrorStackLayout.IsVisible = true;
            LoopDataStackLayout.IsVisible = false;
        }
        else
        {
            // SingleOrDefault passes null when a loop is absent and throws if two loops share the
            // same identification.
            Loop1DetailsView.Init(loops.SingleOrDefault(x => x.Identification == QUAVOVIK.Barracuda.Domain.Command.Loop.LoopIdentification.LOOP_1));
            Loop2DetailsView.Init(loops.SingleOrDefault(x => x.Identification == QUAVOVIK.Barracuda.Domain.Command.Loop.LoopIdentification.LOOP_2));
            Loop3DetailsView.Init(loops.SingleOrDefault(x => x.Identification == QUAVOVIK.Barracuda.Domain.Command.Loop.LoopIdentification.LOOP_3));
            
            ErrorStackLayout.IsVisible = false;
            LoopDataStackLayout.IsVisible = true;
            StartTargetAcquisition("Data is ready");
        }
        BusyIndicator.IsBusy = false;
    }

    /// <summary>
    /// Generic method to execute the popup and start/stop target acquisition
    /// </summary>
    private async void LoopDetailsViewOnTapped(object sender, LoopData loop)
    {
        // Acquisition stays paused for as long as the popup is awaited and resumes only after it
        // closes.
        StopTargetAcquisition("Option popup will open");
        await PopupGenerator.Show(new ViewerPageDetailsPopup(loop));
        StartTargetAcquisition("Option popup closed");
    }

    private void ViewerPage_OnUnloaded(object sender, EventArgs e)
    {
        // Detaches from the notifier so a later disconnection no longer reaches this unloaded
        // page.
        _disconnectionNotifier.OnDeviceLostConnection -= OnDeviceLostConnection;
        MultiLoopViewer.Finished();
    }

    #region Refresh
    private void ViewerPage_OnRefreshing(object sender, EventArgs e)
    {
        RefreshData();
    }
    
    private void RetryButton_OnClicked(object? sender, EventArgs e)
    {
        RefreshData();
    }

    /// <summary>
    /// Shared by pull-to-refresh and the retry button. In this page, acquisition restarts only in
    /// the ViewerReady handler or after a popup closes, and only ViewerReady clears the busy
    /// indicator set here.
    /// </summary>
    private void RefreshData()
    {
        BusyIndicator.IsBusy = true;
        StopTargetAcquisition("Refresh page");
        MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.Refresh, null);
        // Ends the RefreshView's own pull spinner at once, leaving the busy indicator to show
        // loading.
        IsRefreshing = false;
    }
    #endregion
}
