/*
 * Declares a single parameterless Initialize method that returns nothing.
 */
namespace QUAVOVIK.Barracuda.Communication.BLE.Interfaces
{
    public interface IBluetoothConnectionBehaviour
    {
        void Initialize();
    }
}
