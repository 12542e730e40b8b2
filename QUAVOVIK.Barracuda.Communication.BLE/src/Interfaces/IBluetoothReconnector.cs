using System;
using System.Threading.Tasks;

namespace QUAVOVIK.Barracuda.Communication.BLE.Interfaces
{
    public interface IBluetoothReconnector
    {
        void StartListening();
        /// <summary>
        /// Reconnection method to call in the application code
        /// </summary>
        public Task<bool> Reconnection(Guid deviceId, string deviceName);
    }
}
