/*
 * Loads diagnostic settings for display and forwards them to data collection. LoadData pulls
 * grouped values from the static DiagnosticsInfoExtractor and stamps each group with a localized
 * group name. It then concatenates the groups and maps them to display models. AfterDataLoaded
 * sends the command type and raw value of every loaded row to IEcosystemDataCollector as one
 * Diagnostics batch.
 */
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Extractors;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using MvvmHelpers;

namespace QUAVOVIK.Barracuda.App.ViewModels.Diagnostics
{
    public class DiagnosticSettingsViewModel : DiagnosticSettingsCommonViewModel
    {
        readonly IEcosystemDataCollector _ecosystemDataCollector;

        public DiagnosticSettingsViewModel(IEcosystemDataCollector ecosystemDataCollector)
        {
            _ecosystemDataCollector = ecosystemDataCollector;   
        }

        public override async Task<ObservableRangeCollection<DiagnosticDataModel>> LoadData()
        {
            ExtractedDataToReport result = await DiagnosticsInfoExtractor.Extract();

            // A null extraction yields null rather than an empty collection, so callers must
            // handle null.
            if (result is null)
            {
                return null;
            }

            List<DiagnosticData> sensorData = result.Sensor;
            // GroupName is written onto the extracted DiagnosticData objects themselves before
            // mapping; each group list must be non-null or ForEach throws.
            sensorData.ForEach(setting => setting.GroupName = Resources.Languages.AppResources.DIAGNOSTICS_SETTNGS_GROUP_SENSOR_DATA);

            List<DiagnosticData> loop1Data = result.Loop1;
            loop1Data.ForEach(setting => setting.GroupName = Resources.Languages.AppResources.DIAGNOSTICS_SETTNGS_GROUP_LOOP1_DATA);

            List<DiagnosticData> loop2Data = result.Loop2;
            loop2Data.ForEach(setting => setting.GroupName = Resources.Languages.AppResources.DIAGNOSTICS_SETTNGS_GROUP_LOOP2_DATA);

            List<DiagnosticData> loop3Data = result.Loop3;
            loop3Data.ForEach(setting => setting.GroupName = Resources.Languages.AppResources.DIAGNOSTICS_SETTNGS_GROUP_LOOP3_DATA);

            List<DiagnosticData> otherData = result.Others;
            otherData.ForEach(setting => setting.GroupName = Resources.Languages.AppResources.DIAGNOSTICS_SETTNGS_GROUP_OTHERS_DATA);


            // Concatenation order fixes display order: sensor, loop 1, loop 2, loop 3, then
            // others. The suffix is joined with a space, so value "5" with suffix "s" becomes "5
            // s"; a null or empty suffix leaves the value unchanged.
            return new ObservableRangeCollection<DiagnosticDataModel>(new List<DiagnosticData>(sensorData.Concat(loop1Data).Concat(loop2Data).Concat(loop3Data).Concat(otherData))
                .Select(x => new DiagnosticDataModel()
                {
                    CommandType = x.CommandType.ToString(),
                    UserParameterId = x.ParameterId,
                    RawValue = x.RawValue,
                    TranslatedName = x.TranslatedName,
                    TranslatedValue = string.IsNullOrEmpty(x.Suffix) ? x.TranslatedValue : $"{x.TranslatedValue} {x.Suffix}",
                    GroupName = x.GroupName
                }));
        }

        public override Task AfterDataLoaded(ObservableRangeCollection<DiagnosticDataModel> loadedData)
        {
            // The second argument is passed as null, and each row becomes a Value-type entry named
            // after its command type. The collector call is not awaited, and the method returns an
            // already completed task.
            _ecosystemDataCollector.CollectDataBatch(DataBatchType.Diagnostics, null,
                dataToCollect: loadedData.Select(x => new DataToCollect()
                {
                    Name = x.CommandType,
                    Value = x.RawValue,
                    CollectingType = DataCollectingType.Value,
                }).ToList());

            return Task.CompletedTask;
        }
    }
}
