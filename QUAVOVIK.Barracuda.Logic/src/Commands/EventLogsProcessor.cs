/*
 * Reads the sensor's event log over the message channel inherited from MessageCommunicatorBase,
 * parses the reply into EventLog records and forwards the ones with an error to the ecosystem data
 * collector. A separate call asks the sensor to reset its log. Collect runs GetLogs, which calls
 * ExtractErrors, then filters and serializes the results.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using MetroLog;
using System.Collections.Generic;
using System.Text.Json;
namespace QUAVOVIK.Barracuda.Logic.Commands
{

    public class EventLogsProcessor : MessageCommunicatorBase, IEventLogsProcessor
    {

        private readonly IEcosystemDataCollector _ecosystemDataCollector;

        public EventLogsProcessor(IEcosystemDataCollector dataCollector) : base()
        {
            _ecosystemDataCollector = dataCollector;
        }

        public async Task<List<EventLog>> GetLogs()
        {
            var report = await SendCommand(BitConverter.GetBytes((ushort)76), 5000);

            // Any status other than GoodCompletion gives an empty list instead of an exception, so
            // Collect then sends nothing.
            if (report.Status != MessageReportStatus.GoodCompletion)
            {
                return new List<EventLog>();
            }

            return ExtractErrors(report.Result.Value);
        }

        public async Task<MessageReport> ResetLogs()
        {
            return await SendGcidWriteCommand(AllCommands.ResetEventLogs, new byte[] { 1 });
        }


        public async Task Collect()
        {
            var logs = await GetLogs();
            if (logs == null || logs.Count == 0) { return; }

            // Only collect logs that have an actual error
            foreach (var log in logs.Where(x => x.Error != EventLogError.None))
            {
                // Each matching log is sent on its own as JSON, labelled "SensorLogs".
                _ecosystemDataCollector.Collect("SensorLogs", JsonSerializer.Serialize(log), DataCollectingType.Critical);
            }
        }


        private List<EventLog> ExtractErrors(byte[] rawData)
        {
            var errors = new List<EventLog>();

            // Skips a three-byte header, then reads six-byte records in this order: device,
            // two-byte identifier, count, two-byte days. A 15-byte reply gives records at offsets
            // 3 and 9.
            for (int i = 3; i < rawData.Length; i += 6)
            {
                errors.Add(new EventLog()
                {
                    Device = rawData[i],
                    ErrorIdentifier = BitConverter.ToUInt16(new byte[] { rawData[i + 1], rawData[i + 2] }),
                    Count = rawData[i + 3],
                    Days = BitConverter.ToUInt16(new byte[] { rawData[i + 4], rawData[i + 5] })
                });
            }

            return errors;
        }

    }
}
