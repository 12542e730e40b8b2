/*
 * Declares one void method and one bool query, both named for Bluetooth settings.
 */
namespace QUAVOVIK.Teldabex.App.Helpers
{
    public interface ISettingsService
    {
        void OpenBluetoothSettings();
        bool IsBluetoothSettingsEnabled();
    }
}
