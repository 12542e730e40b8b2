#if ANDROID
using Android.Graphics.Drawables;
#endif
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Handlers;

namespace QUAVOVIK.Teldabex.App.Handlers
{
    public static class FormHandler
    {
        public static void RemoveBorders()
        {
            // For entry
            EntryHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
            {
#if ANDROID
                // Remove background by setting its background drawable to null
                handler.PlatformView.Background = null;
                // Ensure the background is transparent
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
            });

            // For picker
            PickerHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
            {
#if ANDROID
                // Remove background by setting its background drawable to null
                handler.PlatformView.Background = null;
                // Ensure the background is transparent
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
            });
        }
    }
}
