/*
 * Backs the thank-you screen shown after feedback is sent. Its single finish command returns to
 * the main tabbed page through GoDynamicallyBackTo.
 */
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views.Main;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.UserFeedback
{
    public class ThankYouForFeedbackViewModel : CommonBaseViewModel
    {
        public AsyncCommand FinishCommand { get; set; }

        public ThankYouForFeedbackViewModel()
        {
            FinishCommand = new AsyncCommand(Finish);
        }

        private async Task Finish()
        {
            await GoDynamicallyBackTo(nameof(MainTabbedPage));
        }
    }
}
