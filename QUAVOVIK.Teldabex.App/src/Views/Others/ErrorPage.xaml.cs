/*
 * Page with only XAML component initialization and no code-behind logic.
 */
namespace QUAVOVIK.Teldabex.App.Views.Others;
public partial class ErrorPage : ContentPage
{
    public ErrorPage()
    {
        InitializeComponent();
    }
}
