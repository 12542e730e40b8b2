/*
 * Contract exposing a single Initialize entry point for connection event handling.
 */
namespace QUAVOVIK.Teldabex.Communication.BLE.Interfaces;

public interface IBluetoothConnectionBehaviour
{
    /// <summary>
    /// Initialize
    /// </summary>
    void Initialize();
}
