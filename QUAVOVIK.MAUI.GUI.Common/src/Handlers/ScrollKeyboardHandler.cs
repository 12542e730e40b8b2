/*
 * Static focus and unfocus handlers that take the layouts involved as arguments; both methods have
 * empty bodies, so calling them changes nothing.
 */
namespace QUAVOVIK.MAUI.GUI.Common.Handlers;

public static class ScrollKeyboardHandler
{
    /// <summary>
    /// Static, so one value is shared by every caller across the app.
    /// </summary>
    private static int _scrollHeight = 250; 
    private static bool _isScrollKeyboardAdded = false;
	
    public static void Entry_Focused(StackLayout scrollKeyboardStackLayout)
    {
    }

    public static void Entry_Unfocused(StackLayout scrollKeyboardStackLayout, ScrollView mainScrollView)
    {
    }
}
