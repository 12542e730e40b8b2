/*
 * One test checks that the BLE state handler turns an unauthorized Bluetooth state into a
 * permission error. A lazily built provider registers the utilities, mock-mode data collection and
 * both BLE layers, and becomes DependencyResolver's provider. It also initializes Bluetooth once
 * for the process. Notified subscribes a list to the global error notifier before the state
 * changes.
 */
using HeadlessHost;
using Microsoft.Extensions.DependencyInjection;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.Teldabex.Communication.BLE;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;

namespace QUAVOVIK.Teldabex.Tests;

// The Bluetooth stack and the app's BLE singletons are process-wide: one app, tests one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class BluetoothGlueTests
{
    // 023's recorder; the app's MainViewModel calls Initialize
    private static readonly Lazy<IServiceProvider> App = new(() =>
    {
        // DeviceInfo is given a headless iOS device through its non-public SetCurrent before any
        // service is registered.
        typeof(DeviceInfo).GetMethod("SetCurrent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!
            .Invoke(null, [new HeadlessDeviceInfo(DevicePlatform.iOS)]);
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        DataCollectDependencyRecorder.Register(builder, "http://127.0.0.1", mockMode: true);
        BleCommonLogicDependencyRecorder.Register(builder);
        BleCommunicationDependencyRecorder.Register(builder);
        var services = builder.Build().Services;
        DependencyResolver.SetServiceProvider(services);
        // With no app running, Initialize is called here so the state handler is listening.
        services.GetRequiredService<IBluetoothInitializer>().Initialize();
        return services;
    });

    private static List<GlobalErrorEventArgs> Notified(IServiceProvider app)
    {
        var notified = new List<GlobalErrorEventArgs>();
        app.GetRequiredService<IGlobalErrorNotifier>().OnError += (_, e) => notified.Add(e);
        return notified;
    }

    // Bluetooth off is the job's (its error page); unauthorized takes the other branch of the state handler
    [Fact]
    public void Bluetooth_unauthorized_asks_for_permission()
    {
        var notified = Notified(App.Value);

        SimulatedSensors.SetBluetoothState(BluetoothState.Unauthorized);
        // Turning Bluetooth back on leaves it on for the next test. The list must then hold
        // exactly the one permission error.
        SimulatedSensors.SetBluetoothState(BluetoothState.On);

        Assert.Equal([GlobalErrorType.BluetoothPermissionsNotGranted], notified.Select(x => x.ErrorType));
    }
}
