/*
 * Supplies the web view page with a title and URL that arrive as Shell query parameters.
 * LoadWebViewContent first requires internet access; without it, the method shows a no-internet
 * popup and goes back. Otherwise it may replace Url based on the menu item Type.
 */
using MvvmHelpers.Commands;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using Localize = QUAVOVIK.Teldabex.App.Resources.Languages.AppResources;
using LocalizeCommon = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using CommunityToolkit.Mvvm.Messaging;


namespace QUAVOVIK.Teldabex.App.ViewModels.Others;

[QueryProperty(nameof(Title), nameof(Title))]
[QueryProperty("Region", "Region")]
[QueryProperty(nameof(Type), nameof(Type))]
[QueryProperty(nameof(Url), nameof(Url))]
public class WebViewPageViewModel : MvvmHelpersCommonBaseViewModel
{
    private string _title;
    private string _url;

    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }
    public string Url
    {
        get => _url;
        set => SetProperty(ref _url, value);
    }
    /// <summary>
    /// Chooses which content LoadWebViewContent loads; it is a plain auto-property, so changing it
    /// does not notify bindings.
    /// </summary>
    public MenuItemType Type { get; set; }

    public WebViewPageViewModel()
    {
        
    }

    public async Task LoadWebViewContent()
    {
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            await PopupGenerator.Show(new MessagePopup(LocalizeCommon.POPUP_NO_INTERNET_MESSAGE, EnumAlertLevel.Critical.ToString(), true, LocalizeCommon.GENERAL_OK, "", LocalizeCommon.POPUP_NO_INTERNET_TITLE, "no_internet_icon"));
            // Navigates back after the popup has been awaited, and the return that follows leaves
            // Url unchanged.
            GoToPreviousPage();
            return;
        }

        switch(Type)
        {
            case MenuItemType.UserGuide:                
                // The user guide URL depends on the session's device type. Teldabex_H and
                // Teldabex_P have their own guides, and any other value falls back to the
                // Teldabex_T guide.
                string url = QUAVOVIK.Teldabex.Logic.User.AppSessionContext.TeldabexType switch
                {
                    InterfaceIdentification.Teldabex_H => Localize.URL_USERGUIDE_TELDABEX_H,
                    InterfaceIdentification.Teldabex_P => Localize.URL_USERGUIDE_TELDABEX_P,
                    _ => Localize.URL_USERGUIDE_TELDABEX_T,
                };
                Url = url;             
                break;
            // The FAQ URL is fixed. For any Type other than UserGuide or Faq, Url keeps whatever
            // value it was given as a query parameter.
            case MenuItemType.Faq:
                Url = Localize.URL_FAQ;
                break;
        }
    }
}
