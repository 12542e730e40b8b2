using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Logic.Clean;

namespace QUAVOVIK.Teldabex.App.Helpers
{
    /// <summary>
    /// Class for sensor disconnection
    /// </summary>
    public static class SensorDisconnector
    {
        /// <summary>
        /// Shut down connection to sensor and remove paired data
        /// </summary>
        public static async Task DisconnectFromSensor()
        {
            await DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();

            // Remove BLE paired info
            SensorDataCleaner.CleanAll();

        }
    }
}
