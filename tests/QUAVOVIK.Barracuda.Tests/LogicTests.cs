/*
 * Drives the Barracuda logic services against the simulated sensor. A lazily built provider
 * registers the services as the app does, and each connected test goes through the same steps: it
 * sets that provider, connects, resolves writers and fetchers, restores what it changed,
 * disconnects, and only then asserts. Asserting after disconnecting means a failed assertion
 * cannot leave the connection open for the next test in the collection. Two tests need no
 * connection: reading area targets from a raw frame, and converting between unit systems.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Dump;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.Barracuda.Logic.TeachIn;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.Tests;

// 006's services talk to the simulated Barracuda sensor through 014; the BLE stack is process-wide, so these run
// in the same collection as the BLE glue tests, one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class LogicTests
{
    // Registered as 002's DependencyRecorder (RegisterLogic) does
    private static readonly Lazy<IServiceProvider> App = new(() =>
    {
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        DataCollectDependencyRecorder.Register(builder, "http://127.0.0.1", mockMode: true);
        BleCommonLogicDependencyRecorder.Register(builder);
        builder.Services.AddTransient<IDumpFetcher, DumpFetcher>();
        builder.Services.AddSingleton<IDumpDataCache, DumpDataCache>();
        builder.Services.AddSingleton<IViewerDataFetcher, ViewerDataFetcher>();
        builder.Services.AddScoped<ICommandFetcher, CommandFetcher>();
        builder.Services.AddScoped<ICommandWriter, CommandWriter>();
        builder.Services.AddScoped<ITeachInProcessor, TeachInProcessor>();
        builder.Services.AddSingleton<ILoopDimensionRulesFetcher, LoopDimensionRulesFetcher>();
        // Inside the Lazy, so the Bluetooth initialization runs once per process, on the first
        // test that needs the provider.
        CommonBluetoothInitializer.Initialize();
        return builder.Build().Services;
    });

    private static async Task<IServiceProvider> Connected()
    {
        // Set on every connection because other test classes in the same collection hand
        // DependencyResolver their own provider.
        DependencyResolver.SetServiceProvider(App.Value);
        AppSessionContext.CurrentFirmwareVersion = 44;
        // A failed connection stops the test here, before any command is sent to the sensor.
        Assert.True((await DependencyResolver.Resolve<IBluetoothCommunicator>().ConnectToDevice(SimulatedSensors.Barracuda.Id)).Success);
        return App.Value;
    }

    private static Task Disconnect() => DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();

    [Fact]
    public async Task Teach_in_starts_only_when_available_and_waits_for_the_sensor_status()
    {
        await Connected();
        var writer = DependencyResolver.Resolve<ICommandWriter>();
        var teachIn = DependencyResolver.Resolve<ITeachInProcessor>();

        // Status Available is the one case where CanStartTeachIn is expected to say yes;
        // LearningEnvironment must refuse.
        await writer.UpdateTeachInStatus((byte)TeachInStatus.Available);
        var canStartWhenAvailable = await teachIn.CanStartTeachIn();
        await writer.UpdateTeachInStatus((byte)TeachInStatus.LearningEnvironment);
        var canStartWhileLearning = await teachIn.CanStartTeachIn();
        // The status was just written, so waiting for it succeeds within the 1000 limit.
        var reached = await teachIn.WaitStatus(TeachInStatus.LearningEnvironment, 1000);
        // The sensor stays in LearningEnvironment, so waiting for Installed gives up after 300 and
        // reports the timeout message asserted below.
        var notReached = await teachIn.WaitStatus(TeachInStatus.Installed, 300);
        // Puts the status back to Available so later tests find the sensor as they expect.
        await writer.UpdateTeachInStatus((byte)TeachInStatus.Available);
        await Disconnect();

        Assert.True(canStartWhenAvailable);
        Assert.False(canStartWhileLearning);
        Assert.True(reached.Success);
        Assert.Equal("A timeout occurred", notReached.ErrorMessage);
    }

    [Fact]
    public async Task Park_mode_started_on_an_enabled_loop_is_unsafe_until_a_loop_ends_it()
    {
        await Connected();
        var writer = DependencyResolver.Resolve<ICommandWriter>();
        var validations = new List<bool>();
        var recipient = new object();
        // The messenger holds recipients weakly; the local object stays referenced until
        // UnregisterAll below, so the handler keeps receiving until then.
        WeakReferenceMessenger.Default.Register<PassageControlValidationMessage>(recipient, (_, m) => validations.Add(m.Value));

        await writer.Write(LoopIdentification.Loop1, LoopCommandType.Activation, Activation.Enabled);
        await writer.Write(LoopIdentification.Loop1, LoopCommandType.DetectionType, LoopDetectionType.Presence);
        await writer.Write(LoopIdentification.Loop1, LoopCommandType.ParkMode, LoopParkMode.Start);
        LoopPassageControlTracker.Clear();
        // With loop 1 enabled, in presence detection and with park mode started, Init is expected
        // to publish false (unsafe).
        await LoopPassageControlTracker.Init();
        // A loop 2 update that ends park mode is expected to publish true, so the asserted list is
        // exactly false then true.
        LoopPassageControlTracker.UpdateTrackingData(new PassageControlTrackerData
            { Loop = LoopIdentification.Loop2, IsEnabled = true, DetectionType = LoopDetectionType.Motion, ParkMode = LoopParkMode.End });
        LoopPassageControlTracker.Clear();
        // Turning park mode off and unregistering afterwards keep this test's state and handler
        // away from later tests.
        await writer.Write(LoopIdentification.Loop1, LoopCommandType.ParkMode, LoopParkMode.Off);
        await Disconnect();
        WeakReferenceMessenger.Default.UnregisterAll(recipient);

        Assert.Equal([false, true], validations);
    }

    [Fact]
    public async Task Commands_whose_parameter_the_dump_does_not_enable_are_left_out_of_reads_and_writes()
    {
        await Connected();

        // Loop1_Depth has no user parameter; LoopEnable's parameter is not one the sensor's dump enables
        var read = await DependencyResolver.Resolve<ICommandFetcher>().GetMultiData([CommandType.Loop1_Depth, CommandType.LoopEnable]);
        var write = await DependencyResolver.Resolve<ICommandWriter>().Write(CommandType.LoopEnable, Activation.Enabled);
        await Disconnect();

        // Only the depth comes back; the command whose parameter is not enabled is dropped from
        // the result instead of failing the whole read.
        Assert.Equal([CommandType.Loop1_Depth], read!.Keys);
        Assert.Equal("Command not enabled", write.ErrorMessage);
    }

    [Fact]
    public async Task Each_target_type_is_written_to_its_own_entry_of_the_loop()
    {
        await Connected();
        LoopTargetType[] types = [LoopTargetType.Pedestrian, LoopTargetType.Car, LoopTargetType.Bike, LoopTargetType.Truck, LoopTargetType.Moto];
        // Writes Activated for the selected types and Deactivated for all the others, then reads
        // every target-type entry of loop 2 and returns the keys that read as Activated.
        async Task<List<CommandType>> Select(params LoopTargetType[] selected)
        {
            foreach (var type in types)
                await DependencyResolver.Resolve<ICommandWriter>().Write(LoopIdentification.Loop2, type.GetLoopCommandFromTargetType(),
                    selected.Contains(type) ? Activation.Activated : Activation.Deactivated);
            var read = await DependencyResolver.Resolve<ICommandFetcher>().GetMultiData(LoopIdentification.Loop2.GetTargetTypeCommands());
            // A key appears only if its own entry changed, so a write landing on the wrong entry
            // would show up as a wrong or extra key.
            return read!.Where(x => x.Value.GetLoopTargetType().Result.Value == Activation.Activated).Select(x => x.Key).ToList();
        }

        var none = await Select();
        var car = await Select(LoopTargetType.Car);
        // Activates all five again, leaving loop 2 as the other tests expect; its result is not
        // checked.
        await Select(types);
        await Disconnect();

        Assert.Empty(none);
        // Selecting only Car yields only Car's entry, which confirms that each type maps to a
        // distinct command.
        Assert.Equal([CommandType.LoopTargetTypeCarParam2], car);
    }

    [Fact]
    public async Task Loop_limits_are_the_dump_ranges_in_meters_and_protection_loops_keep_their_own()
    {
        await Connected();
        var rules = DependencyResolver.Resolve<ILoopDimensionRulesFetcher>();

        var motion = await rules.GetRules(LoopIdentification.Loop2, LoopDetectionType.Motion);
        var protection = await rules.GetRules(LoopIdentification.Loop2, LoopDetectionType.Protection);
        await Disconnect();

        // Depth 1000-7000, width 1500-7000, X offset -7000-4000 mm; the depth allowed is the X offset range turned over
        Assert.Equal((1d, 7d, 1.5d, 7d, -7d, 4d, -4d, 7d), (motion.MinDepth, motion.MaxDepth, motion.MinWidth, motion.MaxWidth,
            motion.MinXOffset, motion.MaxXOffset, motion.GlobalMinDepthAllowed, motion.GlobalMaxDepthAllowed));
        // The protection limits are turned over the same way: an X offset of -1 to -0.25 gives an
        // allowed depth of 0.25 to 1.
        Assert.Equal((1d, 2d, -1d, -0.25d, 0.25d, 1d), (protection.MinDepth, protection.MaxDepth, protection.MinXOffset, protection.MaxXOffset,
            protection.GlobalMinDepthAllowed, protection.GlobalMaxDepthAllowed));
    }

    [Fact]
    public void Area_targets_are_read_from_13_byte_records_and_unknown_statuses_skipped()
    {
        // Header [93 17] [version] [count (LE)], then [min X, min Y, min Z, max X, max Y, max Z (mm, LE)] [status]
        byte[] Record(short minX, short minY, short maxX, short maxY, byte status) =>
            new[] { minX, minY, (short)0, maxX, maxY, (short)0 }.SelectMany(BitConverter.GetBytes).Append(status).ToArray();
        // The count bytes 2, 0 announce two records: the first has a known loop 2 status, and the
        // second has status 0xEE, which matches no known status.
        byte[] frame = new byte[] { 0x93, 0x17, 0x01, 2, 0 }
            .Concat(Record(-500, 1000, 500, 2500, (byte)AreaTargetStatus.Loop2_Detection))
            .Concat(Record(0, 0, 10, 10, 0xEE)).ToArray();

        // Single fails unless the unknown-status record is skipped.
        var target = Assert.Single(TargetExtractor.ExtractAreaTargets(frame));

        // Worked through: min X -500 mm gives -0.5 and min Y 1000 gives 1; width is max X minus
        // min X, so 500 - (-500) = 1000 mm = 1; height is 2500 - 1000 = 1500 mm = 1.5.
        Assert.Equal((-0.5f, 1f, 1f, 1.5f), (target.PositionX, target.PositionY, target.Width, target.Height));
        Assert.Equal(LoopIdentification.Loop2, target.Loop);
    }

    [Fact]
    public void Metric_steps_map_onto_imperial_steps_and_meters_on_request()
    {
        Assert.Equal(40m, UnitsConverter.Convert(1000m, UnitsSystem.Metric, UnitsSystem.Imperial));
        // 1100 is not one of the metric steps, so it maps to the imperial step of the nearest one,
        // 1000.
        Assert.Equal(40m, UnitsConverter.Convert(1100m, UnitsSystem.Metric, UnitsSystem.Imperial)); // the closest step
        // Converting back, imperial 40 gives 1000 mm, and the flag returns it as 1 metre.
        Assert.Equal(1m, UnitsConverter.Convert(40m, UnitsSystem.Imperial, UnitsSystem.Metric, getMetricValueInMeters: true));
    }
}
