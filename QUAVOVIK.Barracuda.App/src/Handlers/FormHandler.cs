#if ANDROID
using Android.Graphics.Drawables;
using Android.Graphics;
#endif
using Microsoft.Maui.Handlers;

namespace QUAVOVIK.Barracuda.App.Handlers;

public static class FormHandler
{
    public static void RemoveBorders()
    {
        EntryHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
        {
#if ANDROID
            handler.PlatformView.Background = null;
            handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
        });

        PickerHandler.Mapper.AppendToMapping("Borderless", (handler, view) =>
        {
#if ANDROID
            handler.PlatformView.Background = null;
            handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
        });
    }
}
