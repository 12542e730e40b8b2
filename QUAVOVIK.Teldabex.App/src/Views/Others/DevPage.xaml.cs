/*
 * Developer page behind a password entry: a match shows the choice panel, and the logs button
 * opens MetroLog's logs page through a new LogController.
 */
using MetroLog.Maui;

namespace QUAVOVIK.Teldabex.App.Views.Others;
public partial class DevPage : ContentPage
{
    public DevPage()
    {
        InitializeComponent();
    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        if (PasswordEntry.Text == "10987")
        {
            PasswordStackLayout.IsVisible = false;
            ChoiceStackLayout.IsVisible = true;
        }
        else
        {
            // Both panels are set on a mismatch, so a wrong entry after a correct one hides the
            // choices again.
            PasswordStackLayout.IsVisible = true;
            ChoiceStackLayout.IsVisible = false;
            MAUI.GUI.Common.SnackBar.SnackBarNotifier.Notify(MAUI.GUI.Common.SnackBar.SnackBarType.Error, "Wrong password");
        }
    }

    private void LogsButton_OnClicked(object sender, EventArgs e)
    {
        var logController = new LogController();

        logController.GoToLogsPageCommand.Execute(null);
    }
}
