/*
 * Contract for opening the Bluetooth settings and asking whether those settings are enabled.
 */
namespace QUAVOVIK.Barracuda.App.Helpers;

public interface ISettingsService
{
    void OpenBluetoothSettings();
    bool IsBluetoothSettingsEnabled();
}
