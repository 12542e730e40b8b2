// Stand-in for MetroLog.Maui's LogController (package MetroLog.Maui, not served here): its command pushes a page
// that lists the entries MetroLog keeps, through the navigation the app hands to InitializeNavigation.
using System.Windows.Input;

namespace MetroLog.Maui;

public class LogController
{
    private static Func<Page, Task> _push;
    private static Func<Task> _pop;

    public LogController()
    {
        GoToLogsPageCommand = new Command(async () =>
        {
            if (_push is not null)
                await _push(new LogsPage(_pop));
        });
    }

    public ICommand GoToLogsPageCommand { get; }

    public static void InitializeNavigation(Func<Page, Task> push, Func<Task> pop)
    {
        _push = push;
        _pop = pop;
    }
}
