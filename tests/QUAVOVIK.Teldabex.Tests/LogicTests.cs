/*
 * Tests the Teldabex logic services against the simulated BLE sensor through one lazily built
 * container. Each connected test points the process-wide DependencyResolver at that container,
 * sets the session firmware to 95 and connects by the sensor's id. It then reads or writes through
 * the resolved services and, in most tests, disconnects before its asserts, so a failed assert
 * leaves the sensor free for the app tests of the same collection. Some values forced onto the
 * sensor through SetOnSensor are set back before disconnecting, as in the teach-in and DIP switch
 * tests. The dump enum, target parsing and unit tests need no connection and call the code
 * directly.
 */
using Microsoft.Extensions.DependencyInjection;
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Diagnostics;
using QUAVOVIK.Teldabex.Diagnostics.EventLogs;
using QUAVOVIK.Teldabex.Domain.Command.Detection;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Dump;
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.DipSwitch;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Targets;
using QUAVOVIK.Teldabex.Logic.Units;
using QUAVOVIK.Teldabex.Logic.User;

namespace QUAVOVIK.Teldabex.Tests;

// 026/028/024 services talk to the simulated Teldabex sensor through 014; the BLE stack is process-wide, so these run
// in the same collection as the BLE glue tests, one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class LogicTests
{
    /// <summary>
    /// Address given to the DataCollect, Logic and Diagnostics recorders below; no test here
    /// reaches it directly.
    /// </summary>
    private const string Api = "http://127.0.0.1";

    // The Teldabex library recorders, real mode, as the app's MauiProgram calls them
    private static readonly Lazy<IServiceProvider> App = new(() =>
    {
        // The factory runs once, on the first App.Value read in Connected, so every test of this
        // class shares one container and whatever state its services hold between tests.
        var builder = MauiApp.CreateBuilder();
        ToolsUtilitiesDependencyRecorder.Register(builder);
        DataCollectDependencyRecorder.Register(builder, Api, mockMode: true);
        BleCommonLogicDependencyRecorder.Register(builder);
        DumpManagementDependencyRecorder.Register(builder);
        LogicDependencyRecorder.Register(builder, Api);
        DiagnosticsDependencyRecorder.Register(builder, Api);
        CommonBluetoothInitializer.Initialize();
        return builder.Build().Services;
    });

    /// <summary>
    /// DependencyResolver is process-wide and AppPhone.Restart points it at an app's own services,
    /// so each connected test points it back here first; the firmware is reset to 95 because the
    /// DIP switch test leaves it at 86.
    /// </summary>
    private static async Task Connected()
    {
        DependencyResolver.SetServiceProvider(App.Value);
        AppSessionContext.CurrentFirmwareVersion = 95;
        // Connects by the simulated sensor's id without a scan; the assert ends the test here if
        // the link fails.
        Assert.True((await DependencyResolver.Resolve<IBluetoothCommunicator>().ConnectToDevice(SimulatedSensors.Teldabex.Id)).Success);
    }

    private static Task Disconnect() => DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();

    private static T Resolve<T>() => DependencyResolver.Resolve<T>();

    /// <summary>
    /// Writes raw bytes straight into the simulated sensor at the index and subindex AllCommands
    /// gives for the command, bypassing the app; e.g. SetOnSensor(CommandType.TeachInStatus,
    /// (byte)TeachInStatus.Learning) makes the next status read report Learning.
    /// </summary>
    private static void SetOnSensor(CommandType command, params byte[] value)
    {
        var info = AllCommands.GetCommandInfo(command);
        SimulatedSensors.Teldabex.SetValue(info.Index, info.SubIndex, value);
    }

    [Fact]
    public async Task Commands_that_AllCommands_does_not_address_are_left_out_of_a_multiple_read()
    {
        await Connected();

        // Two commands are asked for together; the test expects only SensorName back as a key,
        // since AllCommands gives no address for Configuration_Beam_number.
        var read = await Resolve<ICommandFetcher>().GetMultiData([CommandType.SensorName, CommandType.Configuration_Beam_number]);
        await Disconnect();

        Assert.Equal([CommandType.SensorName], read.Keys);
    }

    [Fact]
    public async Task Dump_loaded_at_connection_from_firmware_95_answers_without_the_sensor()
    {
        await Connected();
        var cache = Resolve<IDumpDataCache>();

        // Asserted while still connected: the dump is loaded from the sensor here, and the reads
        // after Disconnect must come from the cache.
        Assert.True(await cache.Initialize(95));
        await Disconnect();
        var cached = await cache.GetDumpData([UserParameter.A1_Width, UserParameter.KitModeOnly]);
        // Initializing again for firmware 94 must leave no entry for A1_Width, so what was loaded
        // for 95 does not outlive a change of firmware.
        await cache.Initialize(94);
        var afterOldFirmware = await cache.GetDumpData([UserParameter.A1_Width]);

        Assert.Equal([UserParameter.A1_Width, UserParameter.KitModeOnly], cached.Select(x => x.UserParameter));
        Assert.All(cached, x => Assert.True(x.IsEnabled && !x.IsSafety));
        Assert.Empty(afterOldFirmware);
    }

    [Fact]
    public void Valid_enum_values_of_a_parameter_are_the_enabled_bits_of_its_dump()
    {
        // The fake fetcher returns this one DumpData for any parameter; EnabledValues 0b101 has
        // bits 0 and 2 set, so the valid RadarDirection values are those whose integer value is 0
        // or 2.
        var cache = new DumpDataCache(new OneParameterDump(new DumpData
            { UserParameter = UserParameter.R_Direction, DumpDataCheckType = DumpDataCheckType.EnabledValues, EnabledValues = 0b101 }));

        var values = cache.GetValidEnumValuesFromDumpData<RadarDirection>(UserParameter.R_Direction).Result;

        Assert.Equal(Enum.GetValues<RadarDirection>().Where(x => (int)x is 0 or 2), values);
    }

    /// <summary>
    /// GetDump throws, so the enum test passes only if the cache reads the parameter through
    /// GetCurrentDumpValue or GetCurrentDumpValues.
    /// </summary>
    private sealed class OneParameterDump(DumpData data) : IDumpFetcher
    {
        public Task<DumpReport> GetDump(List<UserParameter> excludedUserParameters = null) => throw new NotSupportedException();
        public Task<DumpData> GetCurrentDumpValue(UserParameter userParameter) => Task.FromResult(data);
        public Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters) => Task.FromResult(new List<DumpData> { data });
    }

    [Fact]
    public async Task Automatic_teach_in_is_started_with_its_type_and_followed_through_the_sensor_status()
    {
        await Connected();
        var teachIn = Resolve<IAutomaticTeachInProcessor>();

        var start = await teachIn.StartTeachIn();
        var auto = await teachIn.WaitStatus(TeachInStatus.Done, 4000); // the sensor learns on its own, no widths asked
        // Forcing Learning on the sensor stands for a teach-in under way: TeachInAlreadyInProgress
        // must see it, waiting for Learning succeeds within 1000 ms, and waiting 300 ms for Done
        // must end with the timeout message.
        SetOnSensor(CommandType.TeachInStatus, (byte)TeachInStatus.Learning);
        var inProgress = await teachIn.TeachInAlreadyInProgress();
        var learning = await teachIn.WaitStatus(TeachInStatus.Learning, 1000);
        var notDone = await teachIn.WaitStatus(TeachInStatus.Done, 300);
        // LearnFail on the sensor makes TeachInInError return true together with that status.
        SetOnSensor(CommandType.TeachInStatus, (byte)TeachInStatus.LearnFail);
        var error = await teachIn.TeachInInError();
        // Pending is put back before disconnecting so the forced failure does not reach later
        // tests.
        SetOnSensor(CommandType.TeachInStatus, (byte)TeachInStatus.Pending);
        await Disconnect();

        Assert.True(start.Success);
        Assert.True(auto.Success);
        Assert.True(inProgress);
        Assert.True(learning.Success);
        Assert.Equal("A timeout occurred", notDone.ErrorMessage);
        Assert.Equal((true, TeachInStatus.LearnFail), error);
    }

    [Fact]
    public async Task Left_door_widths_are_stored_negative_in_millimetres_and_shown_in_centimetres()
    {
        await Connected();
        var doorData = Resolve<IDoorDataProcessor>();

        // 120 cm asked for the left offset is stored as 120 × 10 = 1200 mm, negated for the left
        // side to -1200, and read back through GetDoorData as 120 again.
        var update = await doorData.UpdateDoorData(DoorDataType.LeftOffset, (short)120);
        var stored = await Resolve<ICommandFetcher>().Get<short>(CommandType.GetDoorLeftOffset);
        var shown = await doorData.GetDoorData();
        await Disconnect();

        Assert.Equal((true, null), update);
        Assert.Equal(-1200, stored.Result.Value);
        Assert.Equal(120, shown.Single(x => x.Type == DoorDataType.LeftOffset).Value);
    }

    [Fact]
    public async Task Dip_switches_read_inverted_before_firmware_87()
    {
        await Connected();
        // With the DIP3 bit set and firmware 95, DIP3 reads enabled and DIP1 not; at firmware 86
        // the same byte reads DIP3 as disabled, the inverted reading before 87.
        SetOnSensor(CommandType.DipsInTrol, (byte)DipSwitchStatus.DIP3);

        var dip3 = await DipSwitchFetcher.IsEnabled(DipSwitchStatus.DIP3);
        var dip1 = await DipSwitchFetcher.IsEnabled(DipSwitchStatus.DIP1);
        AppSessionContext.CurrentFirmwareVersion = 86;
        var dip3OldFirmware = await DipSwitchFetcher.IsEnabled(DipSwitchStatus.DIP3);
        // Clears the DIP byte; the firmware stays at 86 until the next Connected sets 95 again.
        SetOnSensor(CommandType.DipsInTrol, 0);
        await Disconnect();

        Assert.Equal((true, false, false), (dip3, dip1, dip3OldFirmware));
    }

    [Fact]
    public void Area_targets_are_read_from_13_byte_records_and_keep_out_or_unknown_statuses_skipped()
    {
        // Header [93 17] [version] [count (LE)], then [min X, min Y, min Z, max X, max Y, max Z (mm, LE)] [status]
        byte[] Record(short minX, short maxX, byte status) =>
            new[] { minX, (short)0, (short)0, maxX, (short)0, (short)0 }.SelectMany(BitConverter.GetBytes).Append(status).ToArray();
        // Two fixed header bytes, version 1 and a little-endian count of 3, then three 13-byte
        // records; the first spans 165 − (−394) = 559 mm in X and is reported as a 0.559 wide
        // safety object, while the keep-out record and the one with status 0xEE must be skipped.
        byte[] frame = new byte[] { 0x93, 0x17, 0x01, 3, 0 }
            .Concat(Record(-394, 165, (byte)AreaTargetStatus.Safety_Object))
            .Concat(Record(0, 10, (byte)AreaTargetStatus.KeepOut_Okay))
            .Concat(Record(0, 10, 0xEE)).ToArray();

        var target = Assert.Single(TargetExtractor.ExtractAreaTargets(frame));

        Assert.Equal((0.559f, DetectionZone.FrontSafety, true), (target.Width, target.Zone.Value, target.IsObjectDetection()));
    }

    [Fact]
    public void Units_are_converted_between_metric_and_imperial_through_millimetres()
    {
        // 833 mm to US gives 32.8 and back to centimetres 83.3: the values fit 25.4 mm per unit
        // with one decimal kept (833 / 25.4 ≈ 32.79, 32.8 × 25.4 = 833.12 mm), and 83.3 cm within
        // metric gives 0.833 m.
        Assert.Equal(32.8m, UnitsConverter.Convert(833m, UnitsSystem.Metric, UnitsSystem.US, MetricUnits.Millimeters, MetricUnits.Millimeters));
        Assert.Equal(83.3m, UnitsConverter.Convert(32.8m, UnitsSystem.US, UnitsSystem.Metric, MetricUnits.Millimeters, MetricUnits.CM));
        Assert.Equal(0.833m, UnitsConverter.Convert(83.3m, UnitsSystem.Metric, UnitsSystem.Metric, MetricUnits.CM, MetricUnits.METER));
    }

    [Fact]
    public async Task Event_log_is_read_from_the_sensor_and_reset_through_the_diagnostic_mode()
    {
        await Connected();
        var eventLogs = Resolve<IEventLogsProcessor>();

        // Read, reset, then read again: the reset must leave the sensor's DIAGNOSTIC_MODE at 1 and
        // the log empty.
        var logs = await eventLogs.GetLogs();
        var reset = await eventLogs.ResetLogs();
        var mode = await Resolve<ICommandFetcher>().Get<byte>(CommandType.DIAGNOSTIC_MODE);
        var afterReset = await eventLogs.GetLogs();
        await Disconnect();

        Assert.NotEmpty(logs);
        Assert.Empty(afterReset);
        Assert.Equal(MessageReportStatus.Success, reset.Status);
        Assert.Equal(1, mode.Result.Value);
    }
}
