/*
 * Hosts the loop test-settings tab as a pull-to-refresh panel bound to a view model taken from the
 * dependency resolver. Refreshing with unsaved edits first asks for confirmation. It then reloads
 * the view model and LED intensity, hides the sticky apply button and clears both the dirty flag
 * and the update tracker entry. The first Loaded event loads LED intensity and then subscribes to
 * slider changes, which set the dirty flag, show the apply button and mark the tracker.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.EditLoop;

/// <summary>     The edit test tab view left side panel for the setup.     </summary>
public partial class EditTestTabView : RefreshView
{
    private readonly EditTestTabViewModel _viewModel;

    /// <summary>
    /// Set on the first Loaded event so later Loaded events neither reload the intensity nor add a
    /// second slider handler.
    /// </summary>
    private bool _loaded;

    public EditTestTabView()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<EditTestTabViewModel>();
        BindingContext = _viewModel;

        // Gives the view model a reference to the sticky button that this view also shows and
        // hides.
        _viewModel.ApplyStickyButton = ApplyStickyButton;
    }

    public void ResetEvents() => _viewModel.UnsubscribeEventsFromTabChange();

    #region - Refresh Data -

    private async void EditTestTabView_OnRefreshing(object sender, EventArgs e)
    {
        if (_viewModel.IsDataUpdated)
        {
            if (!await PopupGenerator.Show(
                    new MessagePopup(
                        AppResources.POPUP_MESSAGE_REFRESH_UPDATES_NOT_SAVED_CONFIRMATION,
                        Enums.EnumAlertLevel.Request.ToString(),
                        okButtonText: CommonResources.GENERAL_CONFIRM,
                        cancelButtonText: CommonResources.GENERAL_CANCEL,
                        title: CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
            {
                // Declining must stop the spinner here, because only RefreshData otherwise resets
                // IsRefreshing.
                IsRefreshing = false;

                return;
            }
        }

        await RefreshData();
    }

    public async Task RefreshData()
    {
        await _viewModel.Init();

        await _viewModel.InitLedIntensity();

        IsRefreshing = false;

        ApplyStickyButton.Hide();

        // Cleared after the reload, so the next refresh skips the confirmation until the slider is
        // moved again.
        _viewModel.IsDataUpdated = false;

        #region - Update Tracker -

        UpdateTracker.SetStatus(Domain.Loops.UpdateTrackerDataType.LoopDeviceTest, false);

        #endregion - Update Tracker -
    }

    #endregion - Refresh Data -

    #region - Configuration List Item Selection -

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // Taps without an item are ignored, so the view model never receives a null selection.
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.SelectedSectionItem = e.Item;


        _viewModel.HandleSelectedItemAction();
    }

    #endregion - Configuration List Item Selection -

    #region - Led Intensity -

    private async void EditTestTabView_OnLoaded(object sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        _loaded = true;

        await _viewModel.InitLedIntensity();

        // Subscribed only after the intensity is loaded, so the initial load is not handled as a
        // user edit.
        LedIntensitySlider.ValueChangedEvent += LedIntensitySliderOnValueChangedEvent;
    }

    private void LedIntensitySliderOnValueChangedEvent(object sender, EventArgs e)
    {
        _viewModel.IsDataUpdated = true;

        ApplyStickyButton.Show();

        #region - Update Tracker -

        UpdateTracker.SetStatus(Domain.Loops.UpdateTrackerDataType.LoopDeviceTest, true);

        #endregion - Update Tracker -
    }

    #endregion - Led Intensity -
}
