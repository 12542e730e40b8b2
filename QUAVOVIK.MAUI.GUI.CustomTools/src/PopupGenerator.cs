using MauiPopup;
using MauiPopup.Views;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public class PopupGenerator : PopupAction
{
    /// <summary>
    /// Displays a modal popup page and returns a boolean result.
    /// </summary>
    /// <param name="page">The popup page to display.</param>
    /// <returns>A task that resolves to a boolean value indicating the popup result.</returns>
    public static async Task<bool> Show(BasePopupPage page)
    {
        // Call the generic Show method with bool type.
        return await Show<bool>(page);
    }

    /// <summary>
    /// Closes the current modal popup page, optionally returning a value.
    /// </summary>
    /// <param name="returnValue">The value to return upon closing the popup (defaults to null).</param>
    public static void Close(object returnValue = null)
    {
        // Check if the application, main page, and at least one modal page exist.
        if (Application.Current?.MainPage == null || Application.Current.MainPage.Navigation.ModalStack.Count <= 0)
        {
            return;
        }

        try
        {
            // Get the last modal page from the navigation stack.
            var page = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as BasePopupPage;

            // Set the popup's result.
            page?.returnResultTask.TrySetResult(returnValue);
        }
        catch (Exception)
        {
            // Suppress exceptions during close.
        }
    }

    /// <summary>
    /// Displays a modal popup page and returns a result as type T.
    /// </summary>
    /// <typeparam name="T">The type of result expected from the popup.</typeparam>
    /// <param name="page">The popup page to display.</param>
    /// <returns>A task that resolves to the result of type T.</returns>
    public static async Task<T> Show<T>(BasePopupPage page)
    {
        try
        {
            T result = default;

            // Invoke popup display on the main thread to ensure proper UI context.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // Push the popup page onto the modal navigation stack.
                if (Application.Current?.MainPage != null)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
                else
                {
                    return;
                }

                // Wait for the popup's return result by awaiting its result task.
                var returnResult = await page.returnResultTask.Task;

                // Pop the modal page from the navigation stack.
                await Application.Current.MainPage.Navigation.PopModalAsync();

                // Cast the returned result to type T.
                result = returnResult == null ? default : (T)returnResult;
            });

            return result;
        }
        catch (Exception e)
        {
            // Log any exceptions.
            Console.WriteLine("Exception: " + e.Message);

            // Return the default value for type T.
            return default;
        }
    }
}
