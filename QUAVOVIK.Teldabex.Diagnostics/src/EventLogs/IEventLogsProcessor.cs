/*
 * Contract for reading, collecting and resetting sensor event logs.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Teldabex.Diagnostics.EventLogs
{
    public interface IEventLogsProcessor
    {
        Task<List<SensorEventLog>> GetLogs();
        Task Collect();
        Task<MessageReport> ResetLogs();
    }
}
