/*
 * Event data holding the BLE device whose connection was lost.
 */
using Plugin.BLE.Abstractions.Contracts;
using System;

namespace QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement
{
    public class LostConnectionEventArgs : EventArgs
    {
        public IDevice DisconnectedDevice { get; set; }
    }
}
