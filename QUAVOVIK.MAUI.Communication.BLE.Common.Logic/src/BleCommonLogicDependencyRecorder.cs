/*
 * Registers the Bluetooth communicator in the app's service collection, picking either the mock or
 * the real implementation.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Mock;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic;

public class BleCommonLogicDependencyRecorder
{
    public static void Register(MauiAppBuilder mauiAppBuilder, bool mockMode = false)
    {
        // With mockMode left at its default of false, the real BluetoothCommunicator is
        // registered. Either way it is a singleton.
        if (mockMode)
        {
            mauiAppBuilder.Services.AddSingleton<IBluetoothCommunicator, BluetoothCommunicatorMock>();
        }
        else
        {
            mauiAppBuilder.Services.AddSingleton<IBluetoothCommunicator, BluetoothCommunicator>();
        }
    }
}
