/*
 * Tests the shared Bluetooth communicator against the simulated sensors. Because the communicator,
 * message manager and resolver are app-wide, one lazily built provider is shared by both tests.
 * Each test sets that provider on DependencyResolver again before resolving the communicator,
 * since other classes in the collection replace it. The tests check scanning by product id and a
 * write sent after the connection drops.
 */
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Common.Tests;

// BluetoothCommunicator, MessageManager and DependencyResolver are app-wide singletons: one app, tests one after the other.
[Collection(nameof(DependencyResolver))]
public class BluetoothStackTests
{
    private static readonly Lazy<IServiceProvider> App = new(() =>
    {
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        BleCommonLogicDependencyRecorder.Register(builder);
        var services = builder.Build().Services;
        // The provider is set before the Bluetooth initialization runs, in the same order
        // Communicator() relies on later.
        DependencyResolver.SetServiceProvider(services);
        CommonBluetoothInitializer.Initialize();
        return services;
    });

    private const short BarracudaId = 2;
    private const short TeldabexInsideId = 0x1001;

    /// <summary>
    /// An empty subclass, declared only to get an instance with the base class's send methods.
    /// </summary>
    private sealed class SensorChannel : MessageCommunicatorBase;

    private static IBluetoothCommunicator Communicator()
    {
        DependencyResolver.SetServiceProvider(App.Value);
        return DependencyResolver.Resolve<IBluetoothCommunicator>();
    }

    [Fact]
    public async Task Scan_finds_each_sensor_by_the_product_ids_asked_for()
    {
        var communicator = Communicator();

        // The results come back in the order of the listed ids, each paired with the name and
        // product id of the simulated sensor found.
        var both = await communicator.FindDevices(new List<short> { BarracudaId, TeldabexInsideId }, 50);
        // The overload taking a single id must narrow the scan to the Barracuda alone.
        var barracudaOnly = await communicator.FindDevices(BarracudaId, 50);

        Assert.Equal(new[] { ("Barracuda", BarracudaId), ("Teldabex", TeldabexInsideId) },
            both.FoundDevices.Select(x => (x.Name, x.BleIdentifier)));
        Assert.Equal(SimulatedSensors.Barracuda.Id, Assert.Single(barracudaOnly.FoundDevices).Id);
    }

    [Fact]
    public async Task A_command_to_a_lost_sensor_fails_with_an_error()
    {
        var communicator = Communicator();
        Assert.True((await communicator.ConnectToDevice(SimulatedSensors.Teldabex.Id)).Success);

        // The simulated link is cut after a successful connection, so the write below goes to a
        // sensor that is no longer reachable.
        SimulatedSensors.DropConnection(SimulatedSensors.Teldabex);
        var write = await new SensorChannel().SendGcidWriteCommand(new CommandInfo(8192, 1), [1]);

        // The failure is reported through the report's status rather than thrown.
        Assert.Equal(MessageReportStatus.Error, write.Status);
    }
}
