using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views.Popups;

/// <summary>
/// Popup listing the e-mail addresses a configuration share reports on (those it could not be shared with).
/// </summary>
public partial class ShareConfigurationReportPopup : BasePopupPage
{
    public ShareConfigurationReportPopup(string title, List<string> emails)
    {
        InitializeComponent();
        TitleLabel.Text = title;
        BindingContext = emails;
    }

    private void CloseButton_OnClicked(object sender, EventArgs e)
    {
        PopupGenerator.Close(null);
    }
}
