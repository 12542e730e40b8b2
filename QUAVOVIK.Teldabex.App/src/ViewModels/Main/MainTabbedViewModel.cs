/*
 * Backs the tabbed main screen with four bindable tab icon URIs and a confirmed sensor disconnect.
 * DisconnectSensor asks the user through a warning popup. Only when the popup returns true does it
 * await the sensor disconnection and then return to the root page. Cancelling leaves the
 * connection and the current page as they are.
 */
using MvvmHelpers.Commands;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using CommonResources = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources;
using AppResources = QUAVOVIK.Teldabex.App.Resources.Languages.AppResources;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.Logic.User;

namespace QUAVOVIK.Teldabex.App.ViewModels.Main;

public class MainTabbedViewModel : MvvmHelpersCommonBaseViewModel
{
    private string _homeTabIconUri;
    private string _settingsTabIconUri;
    private string _viewTabIconUri;
    private string _menuTabIconUri;

    /// <summary>
    /// Each icon property routes its setter through SetProperty so that bound tab icons are
    /// notified when a new URI is assigned.
    /// </summary>
    public string HomeTabIconUri { get => _homeTabIconUri; set => SetProperty(ref _homeTabIconUri, value); }
    public string SettingsTabIconUri { get => _settingsTabIconUri; set => SetProperty(ref _settingsTabIconUri, value); }
    public string ViewTabIconUri { get => _viewTabIconUri; set => SetProperty(ref _viewTabIconUri, value); }
    public string MenuTabIconUri { get => _menuTabIconUri; set => SetProperty(ref _menuTabIconUri, value); }

    /// <summary>
    /// Declared async void, so a caller such as a tap handler cannot await it or observe when the
    /// disconnect has finished.
    /// </summary>
    public async void DisconnectSensor()
    {        
        if (await PopupGenerator.Show(new MessagePopup(
                AppResources.POPUP_MESSAGE_DISCONNECTION,
                EnumAlertLevel.Warning.ToString(),
                true,
                CommonResources.GENERAL_DISCONNECT,
                CommonResources.GENERAL_CANCEL,
                CommonResources.POPUP_MESSAGE_ARE_YOU_SURE
        )))
        {
            await SensorDisconnector.DisconnectFromSensor();
            // Runs only after DisconnectFromSensor has completed, so the root page is shown once
            // the sensor link is already closed.
            GoToRootPage();
        }
    }

    public MainTabbedViewModel()
    {
    }
}
