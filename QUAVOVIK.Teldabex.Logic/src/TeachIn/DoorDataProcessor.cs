/*
 * Reads eight door and field settings from a device and writes single ones back, converting
 * between the signed millimetre values the device uses and the positive centimetre values handed
 * to callers. GetDoorData fetches all eight values in one GetMultiData call, then pairs each with
 * limits from the dump cache to build a DoorData list. UpdateDoorData runs the reverse conversion,
 * writes through the command writer and sends a safety confirmation when the device asks for one.
 * ConvertValue holds the side rules: left-side values are negative on the device and become
 * positive when read, while right-side values keep their sign. GetCommand maps each DoorDataType
 * to the command used both to read and to write it.
 */
using MetroLog;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Teldabex.Logic.TeachIn;

public class DoorDataProcessor : Interfaces.IDoorDataProcessor
{
    /// <summary>
    /// Used only by GetDoorData, for the single bulk read of all current values.
    /// </summary>
    private readonly Logic.Interfaces.ICommandFetcher _commandFetcher;
    /// <summary>
    /// Used by UpdateDoorData for the value write and for any follow-up safety confirmation.
    /// </summary>
    private readonly Logic.Interfaces.ICommandWriter _commandWriter;
    /// <summary>
    /// Supplies the per-parameter limits; a missing entry makes GetDoorData fall back to hard-coded
    /// defaults.
    /// </summary>
    private readonly Dump.Logic.Interface.IDumpDataCache _dumpDataCache;

    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(DoorDataProcessor));
    
    public DoorDataProcessor(Logic.Interfaces.ICommandFetcher commandFetcher, Logic.Interfaces.ICommandWriter commandWriter, Dump.Logic.Interface.IDumpDataCache dumpDataCache)
    {
        _commandFetcher = commandFetcher;
        _commandWriter = commandWriter;
        _dumpDataCache = dumpDataCache;
    }
    /// <summary>
    /// Returns null when the bulk read fails, so callers must check for null before using the list.
    /// </summary>
    public async Task<List<Domain.Data.DoorData>> GetDoorData()
    {
        var commands = new List<Domain.Commands.CommandType>
        {
            Domain.Commands.CommandType.GetDoorLeftOffset,
            Domain.Commands.CommandType.GetCornerDistance,
            Domain.Commands.CommandType.GetWheelDiameter,
            Domain.Commands.CommandType.GetDoorRightOffset,
            Domain.Commands.CommandType.GetTurntableDiameter,
            Domain.Commands.CommandType.GetCornerHeight,
            Domain.Commands.CommandType.GetRFieldShape,
            Domain.Commands.CommandType.GetRFieldSize
        };

        // The eight commands here must match the keys indexed below; a command left out of this
        // list would make its lookup fail.
        var multiResult = await _commandFetcher.GetMultiData(commands);

        // The read is all-or-nothing: a single entry without Success status discards every value.
        if (multiResult is null || multiResult.Any(x => x.Value.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success))
            return null;

        var doorData = new List<Domain.Data.DoorData>();

        // Left-side limits are negative on the device, so after Math.Abs the dump MaxValue becomes
        // the displayed minimum and MinValue the displayed maximum. With no dump data the defaults
        // 0 and -4500 become 0 and 4500 before the millimetre-to-centimetre step.
        var doorWidth = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Door_Left_Offset);
        // Example: a device value of -1200 becomes 1200 through Math.Abs and is then converted
        // from millimetres to centimetres; the (short) cast drops any fractional part.
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.LeftOffset,
                MinValue = (short) ConvertValue(doorWidth?.MaxValue ?? 0, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(doorWidth?.MinValue ?? -4500, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetDoorLeftOffset].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );

        var cornerDistance = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Corner_Distance);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.CornerDistance,
                MinValue = (short) ConvertValue(cornerDistance?.MaxValue ?? 0, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(cornerDistance?.MinValue ?? -4500, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetCornerDistance].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );

        var wheelDiameter = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Wheel_Diameter);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.WheelDiameter,
                MinValue = (short) ConvertValue(wheelDiameter?.MaxValue ?? 0, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(wheelDiameter?.MinValue ?? -4500, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetWheelDiameter].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Left, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );


        // Right-side entries keep their sign, so the dump MinValue and MaxValue stay in order,
        // with defaults 0 and 4500.
        var doorHeight = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Door_Right_Offset);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.RightOffset,
                MinValue = (short) ConvertValue(doorHeight?.MinValue ?? 0, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(doorHeight?.MaxValue ?? 4500, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetDoorRightOffset].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );


        var turntableDiameter = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Turntable_Diameter);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.TurntableDiameter,
                MinValue = (short) ConvertValue(turntableDiameter?.MinValue ?? 0, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(turntableDiameter?.MaxValue ?? 4500, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetTurntableDiameter].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );


        var cornerHeight = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Corner_Height);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.CornerHeight,
                MinValue = (short) ConvertValue(cornerHeight?.MinValue ?? 0, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                MaxValue = (short) ConvertValue(cornerHeight?.MaxValue ?? 4500, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters),
                Value = (short) ConvertValue(multiResult[Domain.Commands.CommandType.GetCornerHeight].DataAs<short>().Result.Value, ConvertDirection.FromSensor, SensorSide.Right, Logic.Units.MetricUnits.Millimeters, Logic.Units.MetricUnits.Centimeters)
            }
        );


        // No unit conversion applies here. The dump's MaxValue is ignored: the maximum is 9 only
        // when EnabledValues equals 1023 and is 7 otherwise, including when nothing is cached.
        var rFieldSize = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Default_RField_Size);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.RFieldSize,
                MinValue = (short) (rFieldSize?.MinValue ?? 0),
                MaxValue = (short) (rFieldSize?.EnabledValues is 1023 ? 9 : 7),
                Value = (short) multiResult[Domain.Commands.CommandType.GetRFieldSize].DataAs<Domain.CommunicationData.RFieldSize>().Result.Value
            }
        );

        // Both limits come from the dump, defaulting to 1 and 2, and the enum value is stored as
        // its underlying number.
        var rFieldShape = await _dumpDataCache.GetDumpData(Domain.Dump.UserParameter.Default_RField_Shape);
        doorData.Add(
            new Domain.Data.DoorData
            {
                Type = Domain.Data.DoorDataType.RFieldShape,
                MinValue = (short) (rFieldShape?.MinValue ?? 1),
                MaxValue = (short) (rFieldShape?.MaxValue ?? 2),
                Value = (short) multiResult[Domain.Commands.CommandType.GetRFieldShape].DataAs<Domain.CommunicationData.RFieldShape>().Result.Value
            }
        );

        
        // Logging runs only after all eight entries are built, so a failed read logs nothing.
        doorData.ForEach(x =>
        {
            _logger.Info(x.ToString());
        });
        
        return doorData;
    }

    /// <summary>
    /// newValue is in display units. For the six length types it must be a boxed short, because the
    /// (short) unboxing below throws InvalidCastException for any other boxed type, such as an int.
    /// The result is (true, null) on success; otherwise it is false with a message naming the type,
    /// status and error text.
    /// </summary>
    public async Task<(bool Result, string? Error)> UpdateDoorData(Domain.Data.DoorDataType dataType, object newValue)
    {
        // Example: LeftOffset 120 is negated to -120 and then converted from centimetres to
        // millimetres, which restores the negative sign that GetDoorData removed. Right-side types
        // keep their sign, the two field types are unboxed to their enums, and any other type
        // passes through unchanged.
        newValue = dataType switch
        {
            Domain.Data.DoorDataType.LeftOffset or Domain.Data.DoorDataType.CornerDistance or Domain.Data.DoorDataType.WheelDiameter => (short) ConvertValue((short)newValue, ConvertDirection.ToSensor, SensorSide.Left, Logic.Units.MetricUnits.Centimeters, Logic.Units.MetricUnits.Millimeters),
            Domain.Data.DoorDataType.RightOffset or Domain.Data.DoorDataType.CornerHeight or Domain.Data.DoorDataType.TurntableDiameter => (short) ConvertValue((short)newValue, ConvertDirection.ToSensor, SensorSide.Right, Logic.Units.MetricUnits.Centimeters, Logic.Units.MetricUnits.Millimeters),
            Domain.Data.DoorDataType.RFieldSize => (Domain.CommunicationData.RFieldSize) newValue,
            Domain.Data.DoorDataType.RFieldShape => (Domain.CommunicationData.RFieldShape) newValue,
            _ => newValue
        };

        // The Get* command returned by GetCommand is also used for the write. An unmapped dataType
        // throws here, after the conversion has already run.
        var result = await _commandWriter.Write(GetCommand(dataType), newValue);
        
        // The first write counts as accepted when its status is Success or
        // WaitingSafetyConfirmation. Any other status returns at once, without a confirmation.
        if(result.Status is not MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success and not MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.WaitingSafetyConfirmation)
            return (false, $"Cannot update DoorData - Type [{dataType}] - Status [{result.Status}] - Error [{result.ErrorMessage}]");
        
        if (result.Status is MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.WaitingSafetyConfirmation)
        {
            // The confirmation is sent only when the device reports WaitingSafetyConfirmation, and
            // only a Success status on it lets the method return true.
            result = await _commandWriter.Write(Domain.Commands.CommandType.SafetyCommandAccept, Domain.CommunicationData.SafetyCommandAction.Confirmation);
            
            if(result.Status is not MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                return (false, $"Safety confirmation failed on doorData [{dataType}] - Status [{result.Status}] - Error [{result.ErrorMessage}]");
        }
        
        return (true, null);
    }

    /// <summary>
    /// Any DoorDataType without a branch throws a plain Exception, so a new type needs a branch
    /// here before UpdateDoorData can write it.
    /// </summary>
    public Domain.Commands.CommandType GetCommand(Domain.Data.DoorDataType doorDataType)
    {
        return doorDataType switch
        {
            Domain.Data.DoorDataType.LeftOffset => Domain.Commands.CommandType.GetDoorLeftOffset,
            Domain.Data.DoorDataType.CornerDistance => Domain.Commands.CommandType.GetCornerDistance,
            Domain.Data.DoorDataType.WheelDiameter => Domain.Commands.CommandType.GetWheelDiameter,
            Domain.Data.DoorDataType.RightOffset => Domain.Commands.CommandType.GetDoorRightOffset,
            Domain.Data.DoorDataType.TurntableDiameter => Domain.Commands.CommandType.GetTurntableDiameter,
            Domain.Data.DoorDataType.CornerHeight => Domain.Commands.CommandType.GetCornerHeight,
            Domain.Data.DoorDataType.RFieldShape => Domain.Commands.CommandType.GetRFieldShape,
            Domain.Data.DoorDataType.RFieldSize => Domain.Commands.CommandType.GetRFieldSize,
            _ => throw new Exception($"Unknown door data type : {doorDataType}")
        };
    }

    /// <summary>
    /// First applies the side and direction sign rule, then converts units. Left reads use Math.Abs
    /// and so drop the sign whatever it was, while left writes negate, so a positive display value
    /// always becomes a negative device value. The right side is unchanged in both directions.
    /// </summary>
    private double ConvertValue(double valueToConvert, ConvertDirection direction, SensorSide sensorSide, Logic.Units.MetricUnits fromUnits, Logic.Units.MetricUnits toUnits)
    {
        var value = sensorSide switch
        {
            SensorSide.Left => direction switch
            {
                ConvertDirection.FromSensor => Math.Abs(valueToConvert),
                ConvertDirection.ToSensor => -valueToConvert,
                _ => throw new Exception($"Not able to convert - Type [{direction}]")
            },

            SensorSide.Right => direction switch
            {
                ConvertDirection.FromSensor => valueToConvert,
                ConvertDirection.ToSensor => valueToConvert,
                _ => throw new Exception($"Not able to convert - Type [{direction}]")
            },

            _ => throw new Exception($"Not able to convert - Type [{direction}]")
        };

        // The value goes through decimal for the converter and back to double; every caller then
        // casts the result to short.
        return (double)Logic.Units.UnitsConverter.ConvertMetricUnits((decimal)value, fromUnits, toUnits);
    }
    
    /// <summary>
    /// Selects the read or write branch of the sign rule in ConvertValue. An undefined value, for
    /// example one cast from an int, hits the throwing branches.
    /// </summary>
    private enum ConvertDirection
    {
        FromSensor = 0,
        ToSensor = 1
    }
    
    /// <summary>
    /// Left selects the sign-flipping rule in ConvertValue and Right the identity rule. Any other
    /// value throws.
    /// </summary>
    private enum SensorSide
    {
        Left = 0,
        Right = 1
    } 
}
