/*
 * Validates a value for one sensor command, encodes it as bytes and sends it as a write through
 * the message base class. Write first asks CommandFilterHelper.IsEnabled, then normalizes the
 * value with ConvertData and checks it against the command's ReadDataType and read-only flag. It
 * then turns the value into bytes with ConvertToByteArray and calls SendGcidWriteCommand. After a
 * successful send, a write to a user parameter the dump marks as safety gets
 * ErrorWithDynamicDumpResults instead of Ok, and only writes still Ok are passed to the ecosystem
 * data collector.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;

namespace QUAVOVIK.Teldabex.Logic.Commands
{
    public class CommandWriter : MessageCommunicatorBase, ICommandWriter
    {
        private readonly IDumpDataCache _dumpDataCache;
        private readonly IEcosystemDataCollector _ecosystemDataCollector;
        public CommandWriter(IDumpDataCache dumpDataCache, IEcosystemDataCollector dataCollector)
        {
            _dumpDataCache = dumpDataCache;
            _ecosystemDataCollector = dataCollector;
        }

        public async Task<MessageReport> Write(CommandType commandType, object valueToWrite)
        {
            // A disabled command sends nothing, yet the report's Status is Ok; the reason appears
            // only in ErrorMessage.
            if (!await CommandFilterHelper.IsEnabled(commandType))
            {
                return new MessageReport()
                {
                    Status = MessageReportStatus.Ok,
                    ErrorMessage = $"Command not enabled",
                };
            }
            // ConvertData throws NotImplementedException for any type outside its list, such as
            // long or double, before any check below, and the exception is not caught here.
            var dataToWrite = ConvertData(valueToWrite);
            var extendedCommandInfo = (ExtendedCommandInfo)AllCommands.GetCommandInfo(commandType);
            var typeExpected = extendedCommandInfo.ReadDataType;
            // The check runs on the boxed value, so an enum command needs a value of the declared
            // enum type; a plain int for an enum command is refused here.
            if (!typeExpected.IsInstanceOfType(dataToWrite))
            {
                return new MessageReport()
                {
                    Status = MessageReportStatus.ValueNotValid,
                    ErrorMessage = $"Invalid type. Receive [{valueToWrite.GetType()}] but should be [{typeExpected}]",
                };
            }

            if (extendedCommandInfo.CommunicationAction == ExtendedCommunicationAction.ReadOnly)
            {
                return new MessageReport()
                {
                    Status = MessageReportStatus.ValueNotValid,
                    ErrorMessage = "Operation not allowed. Command is read only."
                };
            }

            // Byte layout: int and int-based enums give 4 bytes, short, ushort and char give 2,
            // bool and other enums give 1, and a string gives one ASCII byte per char.
            // BitConverter uses the machine's byte order, so 258 as an int gives 02 01 00 00 on
            // little-endian.
            var data = ConvertToByteArray(dataToWrite);

            var report = await SendGcidWriteCommand(extendedCommandInfo, data);
            if (report.Status != MessageReportStatus.Ok)
                return report;

            if (extendedCommandInfo.RelatedUserParameter.HasValue)
            {
                // This status is set only after a successful send, so the value has already been
                // written to a safety parameter; because the status is no longer Ok, the write is
                // not collected below.
                if (await _dumpDataCache.IsSafety(extendedCommandInfo.RelatedUserParameter.Value))
                {
                    report.Status = MessageReportStatus.ErrorWithDynamicDumpResults;
                }
            }

            if (report.Status == MessageReportStatus.Ok)
            {
                _ecosystemDataCollector.Collect(commandType.ToString(), commandType == CommandType.UserPassword ? "***" : valueToWrite, DataCollectingType.Write);
            }

            return report;
        }

        /// <summary>
        /// Returns each supported value unchanged; its only effect is to reject other types before
        /// any bytes are built.
        /// </summary>
        private static object ConvertData(object data)
        {
            return data switch
            {
                int d => d,
                uint d => d,
                short d => d,
                ushort d => d,
                bool d => d,
                char d => d,
                string d => d,
                byte d => d,
                Enum e => e,
                _ => throw new NotImplementedException($"Unknown type : {data.GetType()}"),
            };
        }

        private static byte[] ConvertToByteArray(object data)
        {
            // An int-based enum takes the 4-byte path. Any other enum falls to the Enum case below
            // and is cut to one byte by Convert.ToByte, which throws OverflowException for a value
            // outside 0 to 255, for example a ushort-based enum holding 300.
            if (data is Enum enumData && Enum.GetUnderlyingType(enumData.GetType()) == typeof(int))
            {
                return BitConverter.GetBytes(Convert.ToInt32(enumData));
            }

            return data switch
            {
                int d => BitConverter.GetBytes(d),
                uint d => BitConverter.GetBytes(d),
                short d => BitConverter.GetBytes(d),
                ushort d => BitConverter.GetBytes(d),
                bool d => BitConverter.GetBytes(d),
                char d => BitConverter.GetBytes(d),
                string d => System.Text.Encoding.ASCII.GetBytes(d),
                byte d => [d],
                Enum d => [Convert.ToByte(d)],
                _ => throw new NotImplementedException($"Unknown type : {data.GetType()}"),
            };
        }
    }
}
