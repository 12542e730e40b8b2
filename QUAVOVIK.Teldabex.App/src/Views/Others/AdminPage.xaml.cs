/*
 * Admin options page: on first load the switch shows App.IsMockMode, and the button writes the
 * switch back to App.IsMockMode, shows a success snackbar and then an alert that a restart is
 * needed, adding a simulation-mode warning when the switch is on.
 */
using System.Text;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;

namespace QUAVOVIK.Teldabex.App.Views.Others;
public partial class AdminPage : ContentPage
{
    private bool _loaded;

    public AdminPage()
    {
        InitializeComponent();
    }

    private void AdminPage_OnLoaded(object sender, EventArgs e)
    {
        // The flag means the switch is read from App.IsMockMode only on the first load, so a later
        // Loaded event does not reset a change the user has not saved yet.
        if (_loaded == true)
        {
            return;
        }

        SimulationModeSwitch.IsToggled = App.IsMockMode;

        _loaded = true;
    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        App.IsMockMode = SimulationModeSwitch.IsToggled;

        SnackBarNotifier.Notify(SnackBarType.Success, "Options saved");

        var msg = new StringBuilder();

        msg.AppendLine("The app must be restarted to activate the options");

        if (SimulationModeSwitch.IsToggled)
        {
            msg.AppendLine("/!\\ In simulation mode, ONLY the sensor is simulated. This means that ALL interactions with the Digital team's Ecosystem remain 'real' (favorites, diagnostics, account).");
        }

        DisplayAlert("Apply admin options", msg.ToString(), "Ok");
    }
}
