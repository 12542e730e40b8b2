using MvvmHelpers.Commands;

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
