/*
 * Supplies the diagnostics log screen with the sensor's error events and lets the user clear them.
 * Logs come from IEventLogsProcessor and are filtered to real errors, then mapped to display
 * models. Resetting asks for confirmation, calls the processor and reports the outcome in a
 * snackbar.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.ViewModels.Diagnostics
{
    public class DiagnosticLogViewModel : DiagnosticSensorLogCommonViewModel
    {
        readonly IEventLogsProcessor _eventLogsProcessor;

        public DiagnosticLogViewModel(IEventLogsProcessor eventLogsProcessor)
        {
            _eventLogsProcessor = eventLogsProcessor;
        }

        public override async Task<List<SensorEventLogModel>> GetSensorEventLogs()
        {
            // Assumes the processor returns a non-null list; a null would throw at Any.
            List<EventLog> eventLogs = await _eventLogsProcessor.GetLogs();

            // Returns an empty list, never null, when there are no logs or when every log carries
            // EventLogError.None.
            if (!eventLogs.Any() || eventLogs.All(x => x.Error == EventLogError.None))
            {
                return new List<SensorEventLogModel>();
            }

            // Entries with Error None are dropped. The error identifier and count are cast to int,
            // and the error name is the enum member's text.
            return eventLogs
                .Where(x => x.Error != EventLogError.None)
                .Select(x => new SensorEventLogModel()
                {
                    ErrorId = (int)x.ErrorIdentifier,
                    ErrorName = x.Error.ToString(),
                    Date = x.Date,
                    Occurred = (int)x.Count
                }).ToList();
        }

        public override async Task<bool> ResetLogs()
        {
            // Continues only when the user confirms; cancelling returns false before the processor
            // is called, so nothing is reset.
            var isConfirmed = await PopupGenerator.Show(new MessagePopup(
                message: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DIAGNOSTICS_EVENT_LOGS_RESET_MESSAGE,
                alertLevel: Enums.EnumAlertLevel.Request.ToString(),
                isIconVisible: true,
                okButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM,
                cancelButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL,
                title: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE
                ));

            if (!isConfirmed)
            {
                return false;
            }

            var result = await _eventLogsProcessor.ResetLogs();

            // Any status other than Success counts as failure and returns false after the error
            // snackbar.
            if (result.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED);
                return false;
            }

            SnackBarNotifier.Notify(SnackBarType.Success, MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED);
            return true;
        }
    }
}
