/*
 * Groups diagnostic parameters by report section and holds the user and event logs for one report.
 * Each section list starts empty, while User and EventLogs start as null! and must be assigned
 * before use. ExtractAllData flattens the sections into one list. RemoveAllData drops entries by
 * command type from every section in place.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.Teldabex.Domain.Commands;

namespace QUAVOVIK.Teldabex.Diagnostics.Domain
{

    internal enum SafetyDataType
    {
        General,
        ThresholdSafety,
        SideScreens,
    }

    internal enum OutputDataType
    {
        ThresholdSafety,
        SideScreens,
        Opening,
        Auxiliary
    }

    public class ExtractedDataToReport
    {
        /// <summary>
        /// Starts as null!, so reading it before assignment gives null despite the non-nullable
        /// type.
        /// </summary>
        public User User { get; set; } = null!;
        public List<EventLog> EventLogs { get; set; } = null!;
        /// <summary>
        /// Each section list starts empty, so the flatten and remove methods can walk all of them
        /// without null checks.
        /// </summary>
        public List<DiagnosticData> Sensor { get; set; } = new();
        public List<DiagnosticData> SafetyParametersGeneral { get; set; } = new();
        public List<DiagnosticData> SafetyParametersThresholdSafety { get; set; } = new();
        public List<DiagnosticData> SafetyParametersSideScreens { get; set; } = new();
        public List<DiagnosticData> OpeningParameters { get; set; } = new();
        public List<DiagnosticData> OutputParametersThresholdSafety { get; set; } = new();
        public List<DiagnosticData> OutputParametersSideScreens { get; set; } = new();
        public List<DiagnosticData> OutputParametersOpening { get; set; } = new();
        public List<DiagnosticData> OutputParametersAuxiliary { get; set; } = new();
        public List<DiagnosticData> DoorParameters { get; set; } = new();
        public List<DiagnosticData> AdditionalSettings { get; set; } = new();
        public List<DiagnosticData> Others { get; set; } = new();

        /// <summary>
        /// Builds a new list whose order follows the sections: Sensor first and Others last, each
        /// keeping its own internal order. The new list holds the same DiagnosticData objects as
        /// the sections, so editing an item changes it in its section too.
        /// </summary>
        public List<DiagnosticData> ExtractAllData()
        {
            var datalist=new List<DiagnosticData>();

            datalist.AddRange(Sensor);
            datalist.AddRange(SafetyParametersGeneral);
            datalist.AddRange(SafetyParametersThresholdSafety);
            datalist.AddRange(SafetyParametersSideScreens);
            datalist.AddRange(OpeningParameters);
            datalist.AddRange(OutputParametersThresholdSafety);
            datalist.AddRange(OutputParametersSideScreens);
            datalist.AddRange(OutputParametersOpening);
            datalist.AddRange(OutputParametersAuxiliary);
            datalist.AddRange(DoorParameters);
            datalist.AddRange(AdditionalSettings);
            datalist.AddRange(Others);
            
            return datalist;
        }

        /// <summary>
        /// Mutates the section lists in place and returns nothing. An entry is dropped if its
        /// CommandType appears anywhere in the argument, and duplicates in the argument have no
        /// extra effect. An empty argument removes nothing.
        /// </summary>
        public void RemoveAllData(List<CommandType> toRemoveFromLists)
        {
            new List<List<DiagnosticData>> {
                Sensor,
            SafetyParametersGeneral,
            SafetyParametersThresholdSafety,
            SafetyParametersSideScreens,
            OpeningParameters,
            OutputParametersThresholdSafety,
            OutputParametersSideScreens,
            OutputParametersOpening,
            OutputParametersAuxiliary,
            DoorParameters,
            AdditionalSettings,
            Others
            }.ForEach(x =>
            {
                // Contains is a linear search, so the cost grows with section size times the
                // number of command types to remove.
                x.RemoveAll(b =>
                   toRemoveFromLists.Contains(b.CommandType));
            });
        }
    }
}
