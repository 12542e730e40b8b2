using HeadlessHost;
using Microsoft.Extensions.DependencyInjection;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.Communication.BLE.Bluetooth;
using QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

namespace QUAVOVIK.Barracuda.Tests;

// The Bluetooth stack and the app's BLE singletons are process-wide: one app, tests one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class BluetoothGlueTests
{
    // Registered as 002's DependencyRecorder does; the app's MainViewModel calls Initialize
    private static readonly Lazy<IServiceProvider> App = new(() =>
    {
        typeof(DeviceInfo).GetMethod("SetCurrent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!
            .Invoke(null, [new HeadlessDeviceInfo(DevicePlatform.iOS)]);
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        DataCollectDependencyRecorder.Register(builder, "http://127.0.0.1", mockMode: true);
        BleCommonLogicDependencyRecorder.Register(builder);
        builder.Services.AddSingleton<IBluetoothInitializer, BluetoothInitializer>();
        builder.Services.AddSingleton<IBluetoothConnectionBehaviour, BluetoothConnectionBehaviour>();
        builder.Services.AddSingleton<IBluetoothReconnector, BluetoothReconnector>();
        builder.Services.AddSingleton<IDisconnectionNotifier, DisconnectionNotifier>();
        var services = builder.Build().Services;
        DependencyResolver.SetServiceProvider(services);
        services.GetRequiredService<IBluetoothInitializer>().Initialize();
        return services;
    });

    private static List<GlobalErrorEventArgs> Notified(IServiceProvider app)
    {
        var notified = new List<GlobalErrorEventArgs>();
        app.GetRequiredService<IGlobalErrorNotifier>().OnError += (_, e) => notified.Add(e);
        return notified;
    }

    [Fact]
    public async Task Lost_connection_is_followed_by_reconnection_to_the_same_sensor()
    {
        var communicator = App.Value.GetRequiredService<IBluetoothCommunicator>();
        var notified = Notified(App.Value);
        Assert.True((await communicator.ConnectToDevice(SimulatedSensors.Barracuda.Id)).Success);
        BluetoothDeviceCurrentState.Connected = true;

        SimulatedSensors.DropConnection(SimulatedSensors.Barracuda);
        var lost = Assert.Single(notified);
        var reconnected = await App.Value.GetRequiredService<IBluetoothReconnector>()
            .Reconnection((Guid)lost.MetaData["DeviceId"], (string)lost.MetaData["DeviceName"]);

        Assert.Equal(GlobalErrorType.DeviceDisconnected, lost.ErrorType);
        Assert.True(reconnected);
        Assert.True(communicator.IsDeviceConnected());
        Assert.Equal(SimulatedSensors.Barracuda.Id, (Guid)lost.MetaData["DeviceId"]);
        await communicator.DisconnectFromDevice();
    }

    [Fact]
    public void Bluetooth_off_and_unauthorized_ask_for_activation_and_permission()
    {
        var notified = Notified(App.Value);

        SimulatedSensors.SetBluetoothState(BluetoothState.Off);
        SimulatedSensors.SetBluetoothState(BluetoothState.Unauthorized);
        SimulatedSensors.SetBluetoothState(BluetoothState.On);

        Assert.Equal([GlobalErrorType.BluetoothNotActivated, GlobalErrorType.BluetoothPermissionsNotGranted],
            notified.Select(x => x.ErrorType));
    }
}
