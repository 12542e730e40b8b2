/*
 * Backs the page shown after feedback is sent; its one command, Finish, navigates to
 * MainTabbedPage with the same flag the skip step uses.
 */
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.UserFeedback
{
    public class ThankYouForFeedbackViewModel : CommonBaseViewModel
    {
        public Command FinishCommand { get; set; }

        public ThankYouForFeedbackViewModel()
        {
            FinishCommand = new Command(Finish);
        }

        private void Finish()
        {
            GoToPage("MainTabbedPage", true);
        }
    }
}
