/*
 * View model for a placeholder screen whose only action, BackCommand, returns to the previous
 * page.
 */
using QUAVOVIK.Teldabex.App.ViewModels.Common;

namespace QUAVOVIK.Teldabex.App.ViewModels.Others;

public class WorkInProgressViewModel : MvvmHelpersCommonBaseViewModel
{
    public MvvmHelpers.Commands.Command BackCommand { get; set; }
    public WorkInProgressViewModel()
    {   
        BackCommand = new MvvmHelpers.Commands.Command(Back);
    }

    private void Back ()
    {
        GoToPreviousPage(false);
    }
}
