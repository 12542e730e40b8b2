/*
 * Loads general diagnostic readings from a connected sensor into two display lists.
 * InitDataFromSensor overrides the shared base view model. It requests ten values in one batch
 * through the command fetcher, and stops with a logged error if the batch is null or any report
 * did not succeed. Otherwise it stores the sensor name and hands the same dictionary to
 * InitSensorData and InitSoftwareData. Each of those converts its reports through
 * MessageReportWithDataCaster, turns every value into a localized label plus side text, and
 * assigns a new collection to the inherited SensorData or SoftwareData property.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Maui.Core;
using MvvmHelpers;
using System.Globalization;

namespace QUAVOVIK.Barracuda.App.ViewModels.Diagnostics
{
    /// <summary>
    /// Besides the constructor, only InitDataFromSensor is public; the two private builders run
    /// only after the batch passes the status check.
    /// </summary>
    public class DiagnosticGeneralViewModel : DiagnosticGeneralCommonViewModel
    {
        /// <summary>
        /// Supplies the batched command results that every list entry is built from.
        /// </summary>
        readonly ICommandFetcher _commandFetcher;
        readonly IEcosystemSupportZoneManager _ecosystemSupportZoneManager;

        /// <summary>
        /// Set from the name report in InitDataFromSensor once the batch fetch succeeds; it is kept
        /// here rather than shown in either list.
        /// </summary>
        string _sensorName;
        string _technicalSupportMail;

        /// <summary>
        /// Both dependencies are stored as given with no null check, so a null fetcher only fails
        /// when InitDataFromSensor calls it.
        /// </summary>
        public DiagnosticGeneralViewModel(ICommandFetcher commandFetcher, IEcosystemSupportZoneManager ecosystemSupportZoneManager)
        {
            _commandFetcher = commandFetcher;
            _ecosystemSupportZoneManager = ecosystemSupportZoneManager;

        }

        public override async Task InitDataFromSensor()
        {
            // All ten commands go in one GetMultiData call and come back keyed by CommandType; the
            // builders look up these same keys, so a command removed here must also be removed
            // there.
            Dictionary<CommandType, MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData> data =
                await _commandFetcher.GetMultiData(
                new List<CommandType> {
                                CommandType.GetSensorName,
                                CommandType.GetSensorOperatingTime,
                                CommandType.GetSensorPowerSupply,
                                CommandType.GetSensorCanNumber,
                                CommandType.GetSoftwarePartNumber,
                                CommandType.GetSoftwareVersion,
                                CommandType.GetSoftwareRevision,
                                CommandType.GetSoftwarePrototype,
                                CommandType.GetConfigurationVersion,
                                CommandType.GetConfigurationPartNumber
                });

            // A null result or a single failed report aborts the whole load, so SensorData and
            // SoftwareData keep whatever they held before and no partial data is shown.
            if (data == null
                || data.Any(x => x.Value.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success))
            {
                DigitalLogger.LogError(Logic.Logger.DigitalError.CannotFetchBasicData);
                return;
            }

            _sensorName = MessageReportWithDataCaster.GetSensorName(data[CommandType.GetSensorName]).Result.Value;

            InitSensorData(data);
            InitSoftwareData(data);

        }
    
        private void InitSensorData(
            Dictionary<CommandType, MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData> data)
        {

            // Each lookup assumes the fetcher returned an entry for every requested command; the
            // check above only inspects entries that exist, and the dictionary indexer throws
            // KeyNotFoundException for a missing one.
            var operationalTime = MessageReportWithDataCaster.GetOperatingTime(data[CommandType.GetSensorOperatingTime]);
            var powerSupply = MessageReportWithDataCaster.GetPowerSupply(data[CommandType.GetSensorPowerSupply]);
            var canNumber = MessageReportWithDataCaster.GetCanNumber(data[CommandType.GetSensorCanNumber]);
            var versionNumber = MessageReportWithDataCaster.GetConfigurationVersion(data[CommandType.GetConfigurationVersion]);
            // The configuration part number report is read into revisionNumber and shown under the
            // configuration part version label.
            var revisionNumber = MessageReportWithDataCaster.GetConfigurationPartNumber(data[CommandType.GetConfigurationPartNumber]);


            // Row order here is display order; a row whose converted report did not succeed shows
            // N/A, so one bad conversion does not hide the other rows.
            ObservableRangeCollection<ConfigurationListItem> sensorData = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem()
                {
                    // Operating time is divided by 24 before display, so a raw 48 shows as 2.
                    // Power supply is scaled by 0.1 and formatted with N2 in invariant culture, so
                    // 123 becomes 12.30 on any device locale, and 12345 becomes 1,234.50.
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_OPERATING_TIME,
                    SideText= operationalTime.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? (operationalTime.Result.Value / 24).ToString() : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_POWER_SUPPLY,
                    SideText= powerSupply.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? (powerSupply.Result.Value * 0.1 ).ToString("N2",CultureInfo.InvariantCulture) : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_CAN_ADDRESS,
                    SideText= canNumber.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? canNumber.Result.Value.ToString() : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_CONFIGURATION_VERSION,
                    SideText= versionNumber.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? versionNumber.Result.Value.ToString() : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_CONFIGURATION_PART_VERSION,
                    SideText= revisionNumber.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? revisionNumber.Result.Value.ToString() : "N/A",
                }
            };

            // The inherited property gets a whole new collection; the old one is not updated in
            // place.
            SensorData = sensorData;
        
        }

        private void InitSoftwareData(Dictionary<CommandType, MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData> data)
        {
            var softwarePartNumber = MessageReportWithDataCaster.GetSoftwarePartNumber(data[CommandType.GetSoftwarePartNumber]);
            var softwareVersion = MessageReportWithDataCaster.GetSoftwareVersion(data[CommandType.GetSoftwareVersion]);
            var softwareRevision = MessageReportWithDataCaster.GetSoftwareRevision(data[CommandType.GetSoftwareRevision]);
            var softwarePrototype = MessageReportWithDataCaster.GetSoftwarePrototype(data[CommandType.GetSoftwarePrototype]);
            
            // The prototype report fills the first row under the software ID label, ahead of part
            // number, version and revision.
            ObservableRangeCollection<ConfigurationListItem> softwareData = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_SOFTWARE_ID,
                    SideText= softwarePrototype.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? softwarePrototype.Result.Value.ToString() : "N/A",
                }, 
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_SOFTWARE_PART_NUMBER,
                    SideText=  softwarePartNumber.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? softwarePartNumber.Result.Value.ToString() : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_SOFTWARE_VERSION,
                    SideText=  softwareVersion.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? softwareVersion.Result.Value.ToString() : "N/A",
                },
                new ConfigurationListItem()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_SOFTWARE_REVISION,
                    SideText=  softwareRevision.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success ? softwareRevision.Result.Value.ToString() : "N/A",
                },
                                
            };

            // Assigned only after all four rows are built, so the property never holds a partly
            // filled list.
            SoftwareData = softwareData;

        }
    }
}
