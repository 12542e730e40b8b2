/*
 * Fetches the sensor's diagnostic settings, labels each category's entries with a numbered group
 * name, and flattens them into display models for the list. LoadData may return null when
 * extraction fails. AfterDataLoaded takes the collection that LoadData built and sends each
 * entry's command type and raw value to the ecosystem data collector as one diagnostic batch.
 */
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Diagnostics.Domain;
using QUAVOVIK.Teldabex.Diagnostics.Extractors;
using QUAVOVIK.Teldabex.Logic.User;
using MvvmHelpers;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems.Diagnostics;

public class DiagnosticSettingsViewModel : DiagnosticSettingsCommonViewModel
{
    /// <summary>
    /// Used only in AfterDataLoaded, to forward the loaded values.
    /// </summary>
    private readonly IEcosystemDataCollector _ecosystemDataCollector;

    public DiagnosticSettingsViewModel(IEcosystemDataCollector ecosystemDataCollector)
    {
        _ecosystemDataCollector = ecosystemDataCollector;
    }

    public override async Task<ObservableRangeCollection<DiagnosticDataModel>> LoadData()
    {
        // The extractor receives the negation of the admin flag: non-admin sessions pass true and
        // admin sessions pass false.
        var extractedData = await DiagnosticsInfoExtractor.Extract(!AppSessionContext.AdminUser);

        // A failed extraction yields null rather than an empty collection, so callers must handle
        // null.
        if (extractedData == null)
        {
            return null;
        }

            
        // The numbering puts the section order into the label text itself; for example, "2.3. …"
        // sorts before "3. …". These assignments must run before the flattening below, because it
        // reads GroupName from each entry.
        extractedData.Sensor.ForEach(setting => setting.GroupName = "1. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_SENSOR_DATA);
        extractedData.SafetyParametersGeneral.ForEach(setting => setting.GroupName = "2.1. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_SAFETY_PARAMETERS_GENERAL);
        extractedData.SafetyParametersThresholdSafety.ForEach(setting => setting.GroupName = "2.2. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_SAFETY_PARAMETERS_THRESHOLD_SAFETY);
        extractedData.SafetyParametersSideScreens.ForEach(setting => setting.GroupName = "2.3. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_SAFETY_PARAMETERS_SIDESCREENS);
        extractedData.OpeningParameters.ForEach(setting => setting.GroupName = "3. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OPENING_PARAMETERS);
        extractedData.OutputParametersThresholdSafety.ForEach(setting => setting.GroupName = "4.1. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OUTPUTS_PARAMETERS_THRESHOLD_SAFETY);
        extractedData.OutputParametersSideScreens.ForEach(setting => setting.GroupName = "4.2. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OUTPUTS_PARAMETERS_SIDESCREENS);
        extractedData.OutputParametersOpening.ForEach(setting => setting.GroupName = "4.3. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OUTPUTS_PARAMETERS_OPENING);
        extractedData.OutputParametersAuxiliary.ForEach(setting => setting.GroupName = "4.4. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OUTPUTS_PARAMETERS_AUXILIARY);
        extractedData.DoorParameters.ForEach(setting => setting.GroupName = "5. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_DOOR_PARAMETERS);
        extractedData.AdditionalSettings.ForEach(setting => setting.GroupName = "6. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_ADDITIONAL_PARAMETERS);
        extractedData.Others.ForEach(setting => setting.GroupName = "7. " + AppResources.DIAGNOSTICS_SETTNGS_GROUP_OTHERS_DATA);

        // CommandType becomes its enum name as a string. A non-empty suffix is appended after a
        // space, so value "12" with suffix "mm" gives "12 mm". An empty or null suffix leaves the
        // value unchanged.
        return new ObservableRangeCollection<DiagnosticDataModel>(extractedData.ExtractAllData().Select(x => new DiagnosticDataModel
        {
            CommandType = x.CommandType.ToString(),
            UserParameterId = x.ParameterId,
            RawValue = x.RawValue,
            TranslatedName = x.TranslatedName,
            TranslatedValue = string.IsNullOrEmpty(x.Suffix) ? x.TranslatedValue : $"{x.TranslatedValue} {x.Suffix}",
            GroupName =  x.GroupName,
        }));
    }

    public override Task AfterDataLoaded(ObservableRangeCollection<DiagnosticDataModel> loadedData)
    {
        // Each row becomes one DataToCollect, named by its command type string, holding the raw
        // value and marked Possible. Nothing is awaited here; the method returns a completed task.
        _ecosystemDataCollector.CollectDataBatch(DataBatchType.DiagnosticData, null, dataToCollect: loadedData.Select(x => new DataToCollect
        {
            Name = x.CommandType,
            Value = x.RawValue,
            CollectingType = DataCollectingType.Possible,
        }).ToList());
        return Task.CompletedTask;
    }
}
