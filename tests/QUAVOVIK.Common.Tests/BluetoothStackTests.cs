using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Simulation;
using QUAVOVIK.Communication.Protocol.Command;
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
        DependencyResolver.SetServiceProvider(services);
        CommonBluetoothInitializer.Initialize();
        return services;
    });

    private const short BarracudaId = 2;
    private const short TeldabexInsideId = 0x1001;

    private sealed class SensorChannel : MessageCommunicatorBase
    {
        public Task<MessageReportWithData<T>> Read<T>(CommandInfo command) where T : IConvertible => SendGcidReadCommand<T>(command);

        public Task<MessageReportWithData<List<CommandResponse>>> ReadMany(params CommandInfo[] commands)
            => SendMultiCommand(commands.SelectMany(x => BitConverter.GetBytes(x.Index).Append(x.SubIndex)).ToList());
    }

    private sealed class ConnectionBehaviour : BluetoothConnectionBehaviourDescriptor
    {
        public readonly TaskCompletionSource<string> Lost = new();

        public override void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs e) => Lost.TrySetResult(e.Device.Name);
    }

    private static IBluetoothCommunicator Communicator()
    {
        DependencyResolver.SetServiceProvider(App.Value);
        return DependencyResolver.Resolve<IBluetoothCommunicator>();
    }

    [Fact]
    public async Task Scan_finds_each_sensor_by_the_product_ids_asked_for()
    {
        var communicator = Communicator();

        var both = await communicator.FindDevices(new List<short> { BarracudaId, TeldabexInsideId }, 50);
        var barracudaOnly = await communicator.FindDevices(BarracudaId, 50);

        Assert.Equal(new[] { ("Barracuda", BarracudaId), ("Teldabex", TeldabexInsideId) },
            both.FoundDevices.Select(x => (x.Name, x.BleIdentifier)));
        Assert.Equal(SimulatedSensors.Barracuda.Id, Assert.Single(barracudaOnly.FoundDevices).Id);
    }

    [Fact]
    public async Task Value_written_is_read_back_alone_and_in_a_multiple_read()
    {
        var communicator = Communicator();
        Assert.True((await communicator.ConnectToDevice(SimulatedSensors.Barracuda.Id)).Success);
        var channel = new SensorChannel();
        var depth = new CommandInfo(8193, 2, typeof(ushort));
        var other = new CommandInfo(8193, 9, typeof(ushort));

        var write = await channel.SendGcidWriteCommand(depth, BitConverter.GetBytes((ushort)2500));
        var read = await channel.Read<ushort>(depth);
        var otherAlone = await channel.Read<ushort>(other);
        var many = await channel.ReadMany(depth, other);
        await communicator.DisconnectFromDevice();

        Assert.Equal(MessageReportStatus.Success, write.Status);
        Assert.Equal((ushort)2500, read.Result.Value);
        Assert.Equal(new ushort[] { 2500, otherAlone.Result.Value }, many.Result.Value.Select(x => channel.ConvertCommandResponse<ushort>(x).Result.Value));
    }

    [Fact]
    public async Task Lost_connection_is_reported_and_later_commands_fail()
    {
        var communicator = Communicator();
        var behaviour = new ConnectionBehaviour();
        behaviour.Initialize();
        Assert.True((await communicator.ConnectToDevice(SimulatedSensors.Teldabex.Id)).Success);

        SimulatedSensors.DropConnection(SimulatedSensors.Teldabex);
        var write = await new SensorChannel().SendGcidWriteCommand(new CommandInfo(8192, 1), [1]);

        Assert.Equal("Teldabex", await behaviour.Lost.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.False(communicator.IsDeviceConnected());
        Assert.Equal(MessageReportStatus.Error, write.Status);
    }
}
