using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface IEventLogsProcessor
{
    /// <summary>
    /// Retrieve the logs from the sensor
    /// It manage the process of collecting the logs from the sensor
    /// when collecting the content return the list of logs
    /// </summary>
    /// <returns>The list of logs</returns>
    Task<List<EventLog>> GetLogs();

    /// <summary>
    /// Trigger the collection of the logs on the sensor side
    /// No logs are retrieved
    /// </summary>
    Task Collect();

    /// <summary>
    /// Reset logs the sensor
    /// </summary>
    Task<MessageReport> ResetLogs();
}
