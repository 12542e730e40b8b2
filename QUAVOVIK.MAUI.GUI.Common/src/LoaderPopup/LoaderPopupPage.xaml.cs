/*
 * Popup whose XAML binds to a LoaderPopupViewModel made in each constructor; the optional message
 * goes to the view model, and Dismiss closes it.
 */
using CommunityToolkit.Maui.Views;

namespace QUAVOVIK.MAUI.GUI.Common.LoaderPopup;

public partial class LoaderPopupPage : Popup
{
    public LoaderPopupPage()
    {
        InitializeComponent();
        BindingContext = new LoaderPopupViewModel();
    }
    
    public LoaderPopupPage(string message)
    {
        InitializeComponent();
        BindingContext = new LoaderPopupViewModel(message);
    }

    public void Dismiss()
    {
        Close();
    }
}
