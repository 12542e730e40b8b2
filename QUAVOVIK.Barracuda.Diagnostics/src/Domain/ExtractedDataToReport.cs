/*
 * Collects one device's diagnostic readings, split into sensor, three loop and other lists, plus
 * an optional user and event logs, for the report builder.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;


namespace QUAVOVIK.Barracuda.Diagnostics.Domain
{
    // Class containing diagnostic data (all data groups) and event logs
    // This is used to generate the diagnostics report
    public class ExtractedDataToReport
    {
        public User? User { get; set; }
        public List<DiagnosticData> Sensor { get; set; } = [];
        public List<DiagnosticData> Loop1 { get; set; } = [];
        public List<DiagnosticData> Loop2 { get; set; } = [];
        public List<DiagnosticData> Loop3 { get; set; } = [];
        public List<DiagnosticData> Others { get; set; } = [];
        public List<EventLog>? EventLogs { get; set; }

        /// <summary>
        /// Builds a new flat list on each call, ordered sensor, loops 1 to 3, then others; User and
        /// EventLogs are left out, and the group lists themselves are not changed.
        /// </summary>
        public List<DiagnosticData> ExtractAllData()
        {
            var allData = new List<DiagnosticData>();
            allData.AddRange(Sensor);
            allData.AddRange(Loop1);
            allData.AddRange(Loop2);
            allData.AddRange(Loop3);
            allData.AddRange(Others);
            return allData;
        }
    }
}
