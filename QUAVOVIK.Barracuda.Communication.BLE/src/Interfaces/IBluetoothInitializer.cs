/*
 * Declares a single parameterless Initialize method that returns nothing.
 */
namespace QUAVOVIK.Barracuda.Communication.BLE.Interfaces
{
    public interface IBluetoothInitializer
    {
        void Initialize();
    }
}
