using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Barracuda.Logic.Clean;
using QUAVOVIK.Barracuda.Logic.Loops;

namespace QUAVOVIK.Barracuda.App.Notifiers;
public static class SensorDisconnector
{
    public static async Task DisconnectFromSensor()
    {
        // Déconnecte en BLE le sensor du smartphone
        await DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();

        // réinitialise les données stockées par la couche Logic
        SensorDataCleaner.CleanAll();
        LoopPassageControlTracker.Clear();
    }
}
