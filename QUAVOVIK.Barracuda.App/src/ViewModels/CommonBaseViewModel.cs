/*
 * Base for view models that navigate through the current Shell. It wraps route navigation and
 * stack pops, reads the top page of the navigation stack, and can dump both stacks to the log.
 * Every member reads Shell.Current when called, so an active Shell is required.
 */
using System.Linq;
using System.Text;
using MetroLog;
using MvvmHelpers;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
	public abstract class CommonBaseViewModel : BaseViewModel
	{
		private readonly ILogger _logger = LoggerFactory.GetLogger("CommonBaseViewModel");

		protected CommonBaseViewModel()
		{

		}

		/// <summary>
		/// Writes the regular stack, then the modal stack, one line per page, as a single Info
		/// entry; null entries print as NULL page.
		/// </summary>
		public void LogStack()
		{
			var test = new StringBuilder();

			var pageNavigationStacks = Shell.Current.Navigation.NavigationStack.ToList();
			foreach (var page in pageNavigationStacks)
			{
				test.AppendLine($"Page in stack : [{page?.Title ?? "NULL page"}]");
			}

			var modalNavigationStacks = Shell.Current.Navigation.ModalStack.ToList();
			foreach (var page in modalNavigationStacks)
			{
				test.AppendLine($"Page in modal stack : [{page?.Title ?? "NULL page"}]");
			}

			_logger.Info(test.ToString());
		}

		protected async Task GoToPage(string path, bool animated = true)
		{
			await Shell.Current.GoToAsync(path, animated);
		}

		protected async Task GoToPage(string path, Dictionary<string, object> parameters, bool animated = true)
		{
			await Shell.Current.GoToAsync(path, animated, parameters);
		}

		protected TExpectedPage GetCurrentPage<TExpectedPage>() where TExpectedPage : Page
		{
			// Yields null when the stack is empty or the top page is not a TExpectedPage.
			return Shell.Current.Navigation.NavigationStack.LastOrDefault() as TExpectedPage;
		}

		protected async void GoToPreviousPage(bool animated = true)
		{
			await GoToPage("..", animated);
		}

		protected async void GoToRootPage(bool animated = true)
		{
			await Shell.Current.Navigation.PopToRootAsync(animated);
		}

		protected async void GoToSearchDevicePage(bool animated = true)
		{
			GoToRootPage(animated);
		}

		protected void ReturnToMainConnectedPage(int pathLevel)
		{
			// Adds one more .. per level, so pathLevel 3 gives ../../.. while 0 or 1 gives a
			// single ..
			string path = "..";
			if (pathLevel > 1)
			{
				for (int i = 0; i < pathLevel - 1; i++)
				{
					path += "/..";
				}
			}

			GoToPage(path);
		}
	}
}
