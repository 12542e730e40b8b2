/*
 * Fetches a fixed set of sensor readings in one batch through the injected command fetcher and
 * turns them into two lists of label and value rows, SensorData and SoftwareData, for the
 * inherited diagnostics view. InitDataFromSensor drives the work. If the batch is null or any
 * report in it failed, it logs an error and returns, leaving both lists as they were. Otherwise it
 * passes the same dictionary, keyed by command type, to two builders. Each builder decodes its
 * reports to typed values and shows "N/A" on any row whose decoded report did not succeed.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Logger;
using CommonResources = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems.Diagnostics
{
    public class DiagnosticGeneralViewModel : DiagnosticGeneralCommonViewModel
    {
        /// <summary>
        /// The only source of sensor data; every value shown comes from one GetMultiData call
        /// through it.
        /// </summary>
        private readonly ICommandFetcher _commandFetcher;

        public DiagnosticGeneralViewModel(ICommandFetcher commandFetcher) : base(false,false)
        {
            _commandFetcher = commandFetcher;
        }
   

        public override async Task InitDataFromSensor()
        {
            // All ten commands go in a single request, and both builders read from the one result
            // dictionary.
            var diagnosticData = await _commandFetcher.GetMultiData(new List<CommandType>(){CommandType.OperatingTime , CommandType.PowerSupply,  CommandType.AdressCAN,
            CommandType.FirmwareID , CommandType.FirmwareVersion,  CommandType.FirmwareRevision, CommandType.FPGAConfigurationVersion, CommandType.FPGAPartVersion, CommandType.BatteryLevel, CommandType.SensorState});

            // A single failed report rejects the whole batch, so neither list is rebuilt from
            // partial results.
            if (diagnosticData == null || diagnosticData.Any(x => x.Value.Status != MessageReportStatus.Success))
            {
                DigitalLogger.LogError(Teldabex.Logic.Logger.DigitalError.SensorInformationMissing);
                return;
            }

            InitSensorData(diagnosticData);
            InitSoftwareData(diagnosticData);
        }

        private void InitSensorData(Dictionary<CommandType, IMessageReportWithData> data)
        {
            // Each row checks the status of its own decoded report rather than relying on the
            // batch check alone.
            var operatingTimeReport = data[CommandType.OperatingTime].DataAs<uint>();
            var powerSupplyReport = data[CommandType.PowerSupply].DataAs<uint>();
            var canAddressReport = data[CommandType.AdressCAN].DataAs<uint>();
            var revision = data[CommandType.FirmwareRevision].DataAs<ushort>();
            var version = data[CommandType.FirmwareVersion].DataAs<ushort>();
            var sensorStateReport = data[CommandType.SensorState].DataAs<byte>();

            // The combined version row tests only the version status. With version 3 and a failed
            // revision it shows "3.N/A".
            string revisionStr = revision.Status == MessageReportStatus.Success ? revision.Result.Value.ToString() : "N/A";
            string versionStr = version.Status == MessageReportStatus.Success ? version.Result.Value.ToString() : "N/A";

            SensorData = new()
            {
                new()
                {
                    // Integer division by 24 truncates, and "s" is added only above 1. For
                    // example, 50 gives "2 days", 30 gives "1 day" and 0 gives "0 day".
                    Text = CommonResources.DIAGNOSTICS_OPERATING_TIME,
                    SideText = operatingTimeReport.Status == MessageReportStatus.Success ? $"{(operatingTimeReport.Result.Value / 24).ToString()} {CommonResources.DAY}{(operatingTimeReport.Result.Value / 24 > 1 ? "s" : "")}" : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_POWER_SUPPLY,
                    SideText = powerSupplyReport.Status == MessageReportStatus.Success ? (powerSupplyReport.Result.Value * 0.1).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_CAN_ADDRESS,
                    SideText = canAddressReport.Status == MessageReportStatus.Success ? canAddressReport.Result.Value.ToString() : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_CONFIGURATION_VERSION,
                    SideText = sensorStateReport.Status == MessageReportStatus.Success ? sensorStateReport.Result.Value.ToString() : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_REVISION_VERSION,
                    SideText = version.Status == MessageReportStatus.Success ? $"{versionStr}.{revisionStr}" : "N/A"
                }
            };
        }

        private void InitSoftwareData(Dictionary<CommandType, IMessageReportWithData> data)
        {
            var idReport = data[CommandType.FirmwareID].DataAs<uint>();
            var versionReport = data[CommandType.FirmwareVersion].DataAs<ushort>();
            var partVersionReport = data[CommandType.FirmwareRevision].DataAs<ushort>();
            // GetValueOrDefault with null propagation turns a missing battery entry into "N/A"
            // instead of throwing, unlike the direct indexing above.
            var batteryLevel = data.GetValueOrDefault(CommandType.BatteryLevel)?.DataAs<ushort>();

            // Battery level is scaled by 0.1 but formatted with the default current-culture
            // format, unlike the power supply row, which uses fixed "N2" in the invariant culture.
            // For example, 245 there gives "24.50".
            SoftwareData = new()
            {
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_SOFTWARE_ID,
                    SideText = idReport.Status == MessageReportStatus.Success ? idReport.Result.Value.ToString() : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_BATTERY_LEVEL,
                    SideText = batteryLevel?.Status == MessageReportStatus.Success ? $"{batteryLevel.Result.Value * 0.1} V" : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_SOFTWARE_VERSION,
                    SideText = versionReport.Status == MessageReportStatus.Success ? $"{versionReport.Result.Value.ToString()}" : "N/A"
                },
                new()
                {
                    Text = CommonResources.DIAGNOSTICS_SOFTWARE_REVISION,
                    SideText = partVersionReport.Status == MessageReportStatus.Success ? $"{partVersionReport.Result.Value.ToString()}" : "N/A"
                }
            };
        }

    }
}
