/*
 * Static focus and unfocus hooks for an entry. They take the keyboard stack layout and, on
 * unfocus, also the main scroll view. Static state holds a scroll height of 250 and a flag.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using MauiColor = Microsoft.Maui.Graphics.Color;

namespace QUAVOVIK.Barracuda.App.Handlers
{
    public static class ScrollKeyboardHandler
    {
        private static int _scrollHeight = 250;
        private static bool _isScrollKeyboardAdded = false;
        public static void Entry_Focused(StackLayout scrollKeyboardStackLayout) { }

        public static void Entry_Unfocused(StackLayout scrollKeyboardStackLayout, ScrollView mainScrollView) { }
    }
}
