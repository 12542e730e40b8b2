/*
 * Opens Android's Bluetooth settings screen from the application context, and reports that this
 * option is always available.
 */
using Android.App;
using Android.Content;
using QUAVOVIK.Teldabex.App.Helpers;

namespace QUAVOVIK.Teldabex.App.Platforms.Android;

public class SettingsService : ISettingsService
{
    public void OpenBluetoothSettings()
    {
        var intent = new Intent("android.settings.BLUETOOTH_SETTINGS");
        // Android needs this flag when an activity is started from a context that is not an
        // activity.
        intent.AddFlags(ActivityFlags.NewTask);
        Application.Context.StartActivity(intent);
    }

    public bool IsBluetoothSettingsEnabled()
    {
        return true;
    }
}
