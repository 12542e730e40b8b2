/*
 * Backs the web view page. Shell query parameters set Title, Type and Url, and LoadWebViewContent
 * then either reports missing internet and navigates back, or picks the page URL from Type. For
 * UserGuide and Faq the resource URL replaces any Url passed in; for any other Type, Url keeps its
 * query value.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.ViewModels;

/// <summary>
/// Each attribute binds the query key of the same name to its property, so callers must use exactly
/// these key names.
/// </summary>
[QueryProperty(nameof(Title), nameof(Title))]
[QueryProperty(nameof(Type), nameof(Type))]
[QueryProperty(nameof(Url), nameof(Url))]
public class WebViewPageViewModel : CommonBaseViewModel
{
    private string _title;

    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    private string _url;

    public string Url
    {
        get => _url;
        set => SetProperty(ref _url, value);
    }

    public ConfigurationModelType Type { get; set; }

    public WebViewPageViewModel() { }

    public async Task LoadWebViewContent()
    {
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            // The popup is awaited, so the user sees the message before the page is left.
            await PopupGenerator.Show(new MessagePopup(
                  QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_MESSAGE,
                   EnumAlertLevel.Error.ToString(),
                   true,
                   QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
                   "",
                   QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_TITLE,
                   "no_internet_icon",
                   null));

            GoToPreviousPage(true);
            return;
        }

        switch (Type)
        {
            case ConfigurationModelType.UserGuide:
                Url = AppResources.URL_USERGUIDE;
                break;
            case ConfigurationModelType.Faq:
                Url = AppResources.URL_FAQ;
                break;
        }
    }
}
