/*
 * Shows a developer page that asks for a code before it shows its options. A matching entry hides
 * the password panel and shows the choice panel. A wrong entry keeps the password panel showing
 * and raises an error snackbar. A separate button opens the MetroLog logs page.
 */
namespace QUAVOVIK.Barracuda.App.Views
{
    public partial class DevPage
    {
        public DevPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both branches set both panels, so a wrong entry also hides the choice panel again.
        /// </summary>
        private void Button_OnClicked(System.Object sender, System.EventArgs e)
        {
            if (PasswordEntry.Text == "10987")
            {
                PasswordStackLayout.IsVisible = false;
                ChoiceStackLayout.IsVisible = true;
            }
            else
            {
                PasswordStackLayout.IsVisible = true;
                ChoiceStackLayout.IsVisible = false;
                QUAVOVIK.MAUI.GUI.Common.SnackBar.SnackBarNotifier.Notify(QUAVOVIK.MAUI.GUI.Common.SnackBar.SnackBarType.Error, "Wrong password",2);
            }
        }

        private void LogsButton_OnClicked(System.Object sender, System.EventArgs e)
        {
            // A new LogController is made on each click, and its navigation command runs with a
            // null parameter.
            var LogController = new MetroLog.Maui.LogController();
            LogController.GoToLogsPageCommand.Execute(null);
        }
    }
}
