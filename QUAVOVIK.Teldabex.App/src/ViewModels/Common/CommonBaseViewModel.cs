/*
 * Shared Shell navigation helpers for view models, all acting on Shell.Current: go to a route with
 * optional parameters, step back once, pop to root, or step back to a named route segment, which
 * CountBackTo turns into a count of ".." steps. LogStack logs the page titles of both the
 * navigation and modal stacks.
 */
using System.Collections.Generic;
using System.Text;
using MetroLog;

namespace QUAVOVIK.Teldabex.App.ViewModels.Common;

public abstract class CommonBaseViewModel
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("CommonBaseViewModel");

    protected CommonBaseViewModel() {}

    public void LogStack()
    {
        var stackLogs = new StringBuilder();
        foreach (var page in Shell.Current.Navigation.NavigationStack.ToList())
        {
            stackLogs.AppendLine($"Page in stack : [{page?.Title ?? "NULL page"}]");
        }

        foreach (var page in Shell.Current.Navigation.ModalStack.ToList())
        {
            stackLogs.AppendLine($"Page in modal stack : [{page?.Title ?? "NULL page"}]");
        }

        _logger.Info(stackLogs.ToString());
    }

    protected async Task GoToPage(string path, bool animated = true)
    {
        await Shell.Current.GoToAsync(path, animated);
    }

    protected async Task GoToPage(string path, Dictionary<string, object> parameters, bool animated = true)
    {
        await Shell.Current.GoToAsync(path, animated, parameters);
    }

    /// <summary>
    /// Being async void, this hands control back to the caller before navigation completes, and it
    /// cannot be awaited.
    /// </summary>
    protected async void GoToPreviousPage(bool animated = true)
    {
        await Shell.Current.GoToAsync("..", animated);
    }

    protected async void GoToRootPage(bool animated = true)
    {
        await Shell.Current.Navigation.PopToRootAsync(animated);
    }

    protected async Task GoDynamicallyBackTo(string routeSegment)
    {
        var backSteps = CountBackTo(routeSegment);

        if (backSteps <= 0)
        {
            // No valid backstepping needed or route not found
            return;
        }

        // Two steps give "../..", which pops both pages in one GoToAsync call.
        var navigationPath = string.Join("/", Enumerable.Repeat("..", backSteps));

        await Shell.Current.GoToAsync(navigationPath);
    }

    private int CountBackTo(string routeSegment)
    {
        // The nearest match from the end wins, ignoring case: location //main/list/detail/edit
        // with "list" gives segments [main, list, detail, edit] and 4 - 1 - 1 = 2; a match on the
        // last segment gives 0, meaning no move.
        var notationalRoutes = Shell.Current.CurrentState.Location.ToString().Split('/', StringSplitOptions.RemoveEmptyEntries);

        for (var i = notationalRoutes.Length - 1; i >= 0; i--)
        {
            if (notationalRoutes[i].Equals(routeSegment, StringComparison.OrdinalIgnoreCase))
            {
                return notationalRoutes.Length - i - 1;
            }
        }

        return -1;
    }
}
