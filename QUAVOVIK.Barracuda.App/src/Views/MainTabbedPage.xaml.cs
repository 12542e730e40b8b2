using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.App.Views.EditLoop;
using QUAVOVIK.Barracuda.App.Views.Viewer;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Logic.Clean;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.Views;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class MainTabbedPage : ISensorCleanable
{

    #region Declarations ///////////////////////////////////////////////////////////////////

    private ViewerPage? _viewer;
    private EditLoopPage? _editLoopPage;
    private LoopIdentification _selectedLoop = LoopIdentification.Loop2;
    private int _previousOrCurrentSelectedTabbedIndex;
    private bool _backFromConfirmationPopup;

    #endregion /////////////////////////////////////////////////////////////////////////////

    #region Constructors ///////////////////////////////////////////////////////////////////

    public MainTabbedPage()
    {
        InitializeComponent();

        // This one is right here because after a CleanAllData (that occurs at the start of a NewConnectionData, we must create anew the ContentPage and reset it twin Viewmodel because new IDs must be fetch
        BindingContext = DependencyResolver.Resolve<MainTabbedViewModel>();

        InitTabIcon();

        SensorDataCleaner.Register(this);

        Task.Factory.StartNew(() => { MainThread.BeginInvokeOnMainThread(() => { MainConfigurationPage.RefreshData(); }); });

        WeakReferenceMessenger.Default.Register<TabChangedMessage>(this, (_, message) =>
        {
            _selectedLoop = message.Value;
            TabView.SelectedIndex = 1;
        });

        WeakReferenceMessenger.Default.Register<ResetLoopMessage>(this, (_, message) =>
        {
            if (message.Value.HasValue) return; // The message is destinate to the EditLoopPage currently active

            _editLoopPage = null;
        });

    }

    private void MainTabbedPage_OnAppearing(object? sender, EventArgs e)
    {
        // When we're facing a notification with sound, we must wait the view to be loaded to executes the code
        // below (because the notificationPage is not loaded and visible at that moment...)
        // Then, we detect, when mainTabbedPage is displayed, that notificationPage is the active ContentPage on the stack
        if (Shell.Current.CurrentPage.GetType() == typeof(NotificationPage)) MainConfigurationPage.HandleNotifications();
    }

    #endregion /////////////////////////////////////////////////////////////////////////////

    #region Overriden methods //////////////////////////////////////////////////////////////

    /// <summary>
    /// Manage the back button of the device. 
    /// </summary>
    /// <returns>true to avoid the treatment done by MAUI, false to allow it.</returns>
    protected override bool OnBackButtonPressed()
    {
        Dispatcher.Dispatch(() =>
        {
            MainTabbedViewModel current = (MainTabbedViewModel)BindingContext; 
            current.DisconnectSensor();
        });

        return true;
    }

    #endregion /////////////////////////////////////////////////////////////////////////////

    #region Private methods ////////////////////////////////////////////////////////////////

    private async void tabView_SelectionChanged(object sender, EventArgs e)
    {
        if (!_backFromConfirmationPopup && _previousOrCurrentSelectedTabbedIndex == 1 && UpdateTracker.UpdateInProgress)
        {
            //If the user wants to stay on this page, the tab is reselected on the
            //leaving one.
            if (await PopupGenerator.Show(new MessagePopup(AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE, EnumAlertLevel.Request.ToString(), false,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_GO_BACK,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_DISCARD,
                    AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE, "", null)))
            {
                // Back to the previous selected tab
                _backFromConfirmationPopup = true;
                TabView.SelectedIndex = _previousOrCurrentSelectedTabbedIndex;
                return;
            }

            DiscardUpdatesOnLoop();
        }

        ChangeCurrentSelectedIcon(TabView.SelectedIndex);
        if (_previousOrCurrentSelectedTabbedIndex != TabView.SelectedIndex)
            ChangePreviousSelectedIcon(_previousOrCurrentSelectedTabbedIndex);

        _backFromConfirmationPopup = false;
        _previousOrCurrentSelectedTabbedIndex = TabView.SelectedIndex;

        _viewer?.StopTargetAcquisition("Tab changing");

        switch (TabView.SelectedIndex)
        {
            case 0:
                Task.Factory.StartNew(() => { MainThread.BeginInvokeOnMainThread(() => { MainConfigurationPage.RefreshData(); }); });
                break;
            case 1:
                TabView.SelectedItem.Content = _editLoopPage ??= new EditLoopPage(_selectedLoop); // We must be sure the loop is selected to be updated with its own data
                _editLoopPage.ShowTargetedLoop(_selectedLoop); // This tells the loop sent as param to be selected / otherwise, we'll be editing the default loop (that is 1)
                break;
            case 2:
                if(_viewer is null)
                {
                    _viewer = new ViewerPage();
                    TabView.SelectedItem.Content = _viewer;
                }
                else
                {
                    TabView.SelectedItem.Content = _viewer; // We must fill the content of the tab with the viewer because when we select a patient that has a recording in progress, the viewer is hided
                    _viewer.StartTargetAcquisition("Viewer tab is selected");
                }

                break;
            case 3:
                break;
        }
    }

    private void DiscardUpdatesOnLoop()
    {
        if (_editLoopPage is null) return; // We haven't been in a editing session yet
        if(!UpdateTracker.UpdateInProgress) return; // We haven't updated any values yet

        int loopNumber = -1;
        if (UpdateTracker.UpdateInProgressOnLoop1)
            loopNumber = 0;
        else if (UpdateTracker.UpdateInProgressOnLoop2)
            loopNumber = 1;
        else if (UpdateTracker.UpdateInProgressOnLoop3)
            loopNumber = 2;
        else if (UpdateTracker.UpdateInProgressOnOthers)
            loopNumber = 3;

        _editLoopPage.DiscardUpdates(loopNumber);
    }

    /// <summary>
    /// Changes the icon of the Tabitem according the page to which user navigates to
    /// </summary>
    private void ChangeCurrentSelectedIcon(int currentIndex)
    {
        MainTabbedViewModel viewModel = (MainTabbedViewModel)BindingContext;

        switch (currentIndex)
        {
            case 0:
                viewModel.HomeTabIconUri = "home_tab_icon";
                break;
            case 1:
                viewModel.SettingsTabIconUri = "settings_tab_icon";
                break;
            case 2:
                viewModel.ViewTabIconUri = "view_tab_icon";
                break;
            case 3:
                viewModel.MenuTabIconUri = "menu_tab_icon";
                break;
        }
    }

    /// <summary>
    /// Changes the icon of the Tabitem according to the page from which user navigates
    /// </summary>
    private void ChangePreviousSelectedIcon(int previousIndex)
    {
        MainTabbedViewModel viewModel = (MainTabbedViewModel)BindingContext;

        switch (previousIndex)
        {
            case 0:
                viewModel.HomeTabIconUri = "home_tab_disabled_icon"; 
                break;
            case 1:
                viewModel.SettingsTabIconUri = "settings_tab_disabled_icon";
                break;
            case 2:
                viewModel.ViewTabIconUri = "view_tab_disabled_icon"; 
                break;
            case 3:
                viewModel.MenuTabIconUri = "menu_tab_disabled_icon"; 
                break;
        }
    }

    /// <summary>
    /// Intializes the Icons of the tabitems
    /// </summary>
    private void InitTabIcon()
    {
        MainTabbedViewModel viewModel = (MainTabbedViewModel)BindingContext;

        viewModel.HomeTabIconUri = "home_tab_icon.png";
        viewModel.SettingsTabIconUri = "settings_tab_disabled_icon.png";
        viewModel.ViewTabIconUri = "view_tab_disabled_icon.png";
        viewModel.MenuTabIconUri = "menu_tab_disabled_icon.png";
    }


    public void CleanDataFromSensor()
    {
        _viewer = null;
        _editLoopPage = null;
    }
    #endregion /////////////////////////////////////////////////////////////////////////////
}
