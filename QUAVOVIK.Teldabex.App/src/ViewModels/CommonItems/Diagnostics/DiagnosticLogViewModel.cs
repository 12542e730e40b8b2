/*
 * Supplies the sensor event log to the shared diagnostics screen and resets it on request, both
 * through IEventLogsProcessor. GetSensorEventLogs turns raw entries into display models with
 * localized texts. ResetLogs asks for confirmation, runs the reset and reports the outcome in a
 * snackbar.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.Diagnostics.EventLogs;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Teldabex.Diagnostics.Language;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems.Diagnostics
{
    public class DiagnosticLogViewModel : DiagnosticSensorLogCommonViewModel
    {
        private readonly IEventLogsProcessor _eventLogsProcessor;

        public DiagnosticLogViewModel(IEventLogsProcessor eventLogsProcessor) : base()
        {
            _eventLogsProcessor = eventLogsProcessor;
        }

        public override async Task<List<SensorEventLogModel>> GetSensorEventLogs()
        {
            var logs = await _eventLogsProcessor.GetLogs();
            // An empty log, or one in which every entry reports NoError, gives an empty list.
            if (!logs.Any() || logs.All(x => x.Error == SensorEventLogError.NoError))
            {
                return new();
            }
            // Texts are looked up by keys built from the error identifier, for example
            // DIAGNOSTICS_EVENT_LOG_ERROR_7_NAME for identifier 7. ResourceManager.GetString
            // returns null for a key that does not exist.
            return logs.Where(x => x.Error != SensorEventLogError.None).Select(x => new SensorEventLogModel()
            {
                ErrorId = x.ErrorIdentifier,
                ErrorName = x.Error.ToString(),
                Date = x.Date,
                Occurred = x.Count,
                TranslatedErrorName = DiagnosticsResources.ResourceManager.GetString($"DIAGNOSTICS_EVENT_LOG_ERROR_{x.ErrorIdentifier}_NAME", DiagnosticsResources.Culture),
                TranslatedErrorDetails = DiagnosticsResources.ResourceManager.GetString($"DIAGNOSTICS_EVENT_LOG_ERROR_{x.ErrorIdentifier}_DETAILS", DiagnosticsResources.Culture),
                TranslatedErrorRecommendation = DiagnosticsResources.ResourceManager.GetString($"DIAGNOSTICS_EVENT_LOG_ERROR_{x.ErrorIdentifier}_RECOMMENDED", DiagnosticsResources.Culture),
            }).ToList();
        }

        public override async Task<bool> ResetLogs()
        {
            var popupResult = await PopupGenerator.Show(new MessagePopup(CommonResources.DIAGNOSTICS_EVENT_LOGS_RESET_MESSAGE, EnumAlertLevel.Danger.ToString(), true, CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL, CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));

            // Declining the confirmation returns false before any reset is requested from the
            // processor.
            if (popupResult == false)
            {
                return false;
            }
            var res = await _eventLogsProcessor.ResetLogs();

            // Any status other than Success counts as a failure and shows an error snackbar with a
            // false result, while success shows a success snackbar and returns true.
            if (res.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 2);
                return false;
            }
            else
            {
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
            }
            return true;
        }
    }
}
