/*
 * Supplies a fixed set of event logs for one device, padded to ten entries. Collect and ResetLogs
 * report success without touching any device or stored state.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Mock;

public class EventLogsProcessorMock : IEventLogsProcessor
{
    public Task<List<EventLog>> GetLogs()
    {
        var logs = new List<EventLog>()
        {
            new EventLog
            {
                // ErrorIdentifier 301 appears twice, with counts 5 and 1. The entries are kept
                // separate rather than merged.
                Device = 1,
                ErrorIdentifier = 301,
                Count = 5,
                Days = 2
            },
            new EventLog
            {
                Device = 1,
                ErrorIdentifier = 502,
                Count = 8,
                Days = 3
            },
            new EventLog
            {
                Device = 1,
                ErrorIdentifier = 999,
                Count = 2,
                Days = 1
            },
            new EventLog
            {
                Device = 1,
                ErrorIdentifier = 301,
                Count = 1,
                Days = 2
            }
        };
        // Pads with all-zero entries from the current count up to ten. With the four seeded
        // entries this appends six, filling indices 4 to 9; a seed of ten or more adds nothing.
        for (var i = logs.Count; i < 10; i++)
        {
            logs.Add(new EventLog
            {
                Device = 1,
                ErrorIdentifier = 0,
                Count = 0,
                Days = 0
            });
        }
        
        // Returns a new list built from logs. Each call rebuilds everything, so a caller that
        // modifies the result does not affect later calls.
        return Task.FromResult(new List<EventLog>(logs));
    }

    public Task Collect()
    {
        // The Task<bool> from FromResult satisfies the non-generic Task return type; the true
        // value is never observed through this signature.
        return Task.FromResult(true);
    }

    public Task<MessageReport> ResetLogs()
    {
        return Task.FromResult(new MessageReport
        {
            Status = MessageReportStatus.Success
        });
    }
}
