/*
 * Shows a viewer's options as a popup: the switches and the target status picker are filled from a
 * ViewerSettings, and confirming closes the popup with a new ViewerSettings read back from those
 * controls. Tapping close passes null instead.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.Settings;

/// <summary>
/// Options of a viewer; closes with the chosen ViewerSettings (null when closed without confirming).
/// The initial/active loops options belong to the single loop viewer, the target display to the real-time targets.
/// </summary>
public partial class ViewerSettingsPage : BasePopupPage
{
    /// <summary>
    /// isMultiLoopViewer hides the whole single-loop options block, and showRealTimeTargetsSettings
    /// only changes whether the picker is visible, not its selected value.
    /// </summary>
    public ViewerSettingsPage(bool isMultiLoopViewer, ViewerSettings viewerSettings, bool showRealTimeTargetsSettings)
    {
        InitializeComponent();

        FlipViewerSwitch.IsToggled = viewerSettings.FlipViewer;
        ShowYawAngleSwitch.IsToggled = viewerSettings.ShowYawAngle;
        ShowYawAngleZonesSwitch.IsToggled = viewerSettings.ShowYawAngleZones;
        ShowInitialLoopSwitch.IsToggled = viewerSettings.ShowInitialLoop;
        ShowAllLoopsSwitch.IsToggled = viewerSettings.ShowAllLoops;
        SingleLoopOptions.IsVisible = !isMultiLoopViewer;

        // Distinct drops enum members that share a numeric value, so each value is listed once;
        // the SelectedItem set next has to equal one of these boxed values to show as selected.
        ViewerTargetStatusPicker.ItemsSource = Enum.GetValues<ViewerTargetStatus>().Distinct().ToList();
        ViewerTargetStatusPicker.SelectedItem = viewerSettings.ViewerTargetStatus;
        ViewerTargetStatusPicker.IsVisible = showRealTimeTargetsSettings;
    }

    private void ConfirmButton_OnClicked(object sender, EventArgs e)
    {
        // The cast needs the picker to have a selection. A hidden picker still holds the value set
        // in the constructor, so the incoming ViewerTargetStatus is passed through unchanged.
        PopupGenerator.Close(new ViewerSettings
        {
            FlipViewer = FlipViewerSwitch.IsToggled,
            ShowYawAngle = ShowYawAngleSwitch.IsToggled,
            ShowYawAngleZones = ShowYawAngleZonesSwitch.IsToggled,
            ShowInitialLoop = ShowInitialLoopSwitch.IsToggled,
            ShowAllLoops = ShowAllLoopsSwitch.IsToggled,
            ViewerTargetStatus = (ViewerTargetStatus)ViewerTargetStatusPicker.SelectedItem
        });
    }

    private void ClosePopup_OnTapped(object sender, TappedEventArgs e)
    {
        PopupGenerator.Close(null);
    }
}
