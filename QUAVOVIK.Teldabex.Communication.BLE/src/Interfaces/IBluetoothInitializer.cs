/*
 * Contract exposing a single Initialize entry point for Bluetooth setup.
 */
namespace QUAVOVIK.Teldabex.Communication.BLE.Interfaces;

public interface IBluetoothInitializer
{

    /// <summary>
    /// Initialize
    /// </summary>
    void Initialize();

}
