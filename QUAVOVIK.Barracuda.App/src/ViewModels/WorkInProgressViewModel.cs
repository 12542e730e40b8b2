/*
 * Backs a placeholder page whose only action, BackCommand, returns to the previous page, passing
 * false to GoToPreviousPage.
 */
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class WorkInProgressViewModel : CommonBaseViewModel
{
    #region Properties
    public Command BackCommand { get; set; }
    #endregion

    public WorkInProgressViewModel()
    {
        BackCommand = new Command(Back);
    }

    private void Back()
    {
        GoToPreviousPage(false);
    }
}
