using Android.Graphics.Drawables;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Logic.Handlers;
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
                // Remove background by setting its background drawable to null
                handler.PlatformView.Background = null;
                // Ensure the background is transparent
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            });

            // For picker
            PickerHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
            {
                // Remove background by setting its background drawable to null
                handler.PlatformView.Background = null;
                // Ensure the background is transparent
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            });
        }
    }
}
