/*
 * Reads the sensor's event log over the message channel and parses the reply into fixed-size
 * records. It can also reset the log, and it forwards error entries to the data collector. Collect
 * calls GetLogs, so one call covers both the read and the forwarding.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Commands;
using System.Text.Json;

namespace QUAVOVIK.Teldabex.Diagnostics.EventLogs
{
    public class EventLogsProcessor : MessageCommunicatorBase, IEventLogsProcessor
    {
        private readonly IEcosystemDataCollector _ecosystemDataCollector;

        public EventLogsProcessor(IEcosystemDataCollector dataCollector) 
            => _ecosystemDataCollector = dataCollector;

        public async Task<List<SensorEventLog>> GetLogs()
        {
            // The command code is sent as the two bytes of a UInt16, in the machine's byte order
            // as BitConverter produces it.
            var reportData = await SendCommand(BitConverter.GetBytes((UInt16)CommandType.READ_EVENTS_LOG), 5000);

            // Any status other than Completed yields an empty list, so callers cannot tell a
            // failed read from an empty log.
            if (reportData.Status != MessageReportStatus.Completed) 
                return new List<SensorEventLog>();

            return ExtractErrors(reportData.Result!.Value);
        }

        public async Task<MessageReport> ResetLogs()
        {
            // Resets the log by writing the single byte 1 to the DIAGNOSTIC_MODE command.
            return await SendGcidWriteCommand(
                AllCommands.GetCommandInfo(CommandType.DIAGNOSTIC_MODE), new byte[1] { 1 });
        }

        public async Task Collect()
        {
            var logs = await GetLogs();

            // Returns without collecting anything when there are no records.
            if (logs == null || logs.Count == 0) return;

            // Forwards one JSON entry per record whose Error is not None; records that map to
            // Unknown are still forwarded.
            foreach (var log in logs.Where(x => x.Error != SensorEventLogError.None))
                _ecosystemDataCollector.Collect("SensorLogs", JsonSerializer.Serialize(log), DataCollectingType.Apc);
        }

        private List<SensorEventLog> ExtractErrors(byte[] rawData)
        {
            var errors= new List<SensorEventLog>();

            // The first 3 bytes of the reply are skipped. Each 6-byte record then holds the
            // device, a 2-byte error id, the count and a 2-byte day count. For example, the first
            // record uses bytes 3 to 8 and the next starts at 9.
            for (int i = 3; i < rawData.Length; i += 6)
                errors.Add(new SensorEventLog
                {
                    Device = rawData[i],
                    ErrorIdentifier=BitConverter.ToUInt16([rawData[i+1],rawData[i+2]]),
                    Count=rawData[i+3],
                    Days=BitConverter.ToUInt16([rawData[i+4],rawData[i+5]])
                });

            return errors;
        }
    }
}
