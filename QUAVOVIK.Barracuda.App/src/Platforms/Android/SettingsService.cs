using Android.Content;

namespace QUAVOVIK.Barracuda.App.Platforms.Android;

public class SettingsService : Helpers.ISettingsService
{
    public void OpenBluetoothSettings()
    {
        var intent = new Intent(global::Android.Provider.Settings.ActionBluetoothSettings);
        intent.AddFlags(ActivityFlags.NewTask);
        global::Android.App.Application.Context.StartActivity(intent);
    }

    public bool IsBluetoothSettingsEnabled()
    {
        return true; // On position toujours le lien car la méthode pour savoir si BT est activé fonctionne que dans l'appli et pas dans les paramètres système
    }
}
