/*
 * Base view model for a sensor event log screen. Subclasses supply the logs and the reset
 * operation, and this class turns the logs into list items, tracks the loading and no-error
 * states, and navigates to the event details or report page. Each list item built by InitLogsList
 * carries its SensorEventLogModel as Parameter, which HandleSelectedLogItem casts back and hands
 * to the details page.
 */
using Microsoft.Maui.Controls;
using MvvmHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels
{
    public abstract class DiagnosticSensorLogCommonViewModel : BaseViewModel
    {
        private bool _loadingInProgress;
        private bool _noErrorLayoutVisible;
        private ObservableRangeCollection<ConfigurationListItem> _logsSection;

        public bool LoadingInProgress
        {
            get => _loadingInProgress;
            set => SetProperty(ref _loadingInProgress, value);
        }
        public bool NoErrorLayoutVisible
        {
            get => _noErrorLayoutVisible;
            set => SetProperty(ref _noErrorLayoutVisible, value);
        }
        public ObservableRangeCollection<ConfigurationListItem> LogsSection
        {
            get => _logsSection;
            set => SetProperty(ref _logsSection, value);
        }
        public MvvmHelpers.Commands.AsyncCommand SendReportCommand { get; set; }
        public MvvmHelpers.Commands.AsyncCommand ResetCommand { get; set; }
        public DiagnosticSensorLogCommonViewModel()
        {
            SendReportCommand = new(SendReport);
            ResetCommand = new(ResetLogsCommandAction);
        }
        public abstract Task<List<SensorEventLogModel>> GetSensorEventLogs();
        public abstract Task<bool> ResetLogs();
        internal async Task InitLogsList()
        {
            LoadingInProgress = true;
            var logs = await GetSensorEventLogs();

            // An empty list shows the no-error layout and leaves any earlier LogsSection in place.
            if (!logs.Any())
            {
                NoErrorLayoutVisible = true;
                LoadingInProgress = false;
                return;
            }

            NoErrorLayoutVisible = false;
            // Assigning a new collection raises a property change for the bound list, and items
            // are then added to it one by one.
            LogsSection = new();

            foreach (var log in logs)
            {
                // Example: error 12 named Overheat with no translation shows "12 : Overheat", with
                // the date in the current culture's short date format.
                LogsSection.Add(new()
                {
                    Text = log.TranslatedErrorName ?? $"{log.ErrorId} : {log.ErrorName}",
                    SideText = $"{log.Date:d}",
                    Parameter = log
                });
            }
            LoadingInProgress = false;
        }
        internal void HandleSelectedLogItem(ConfigurationListItem selectedEventLog)
        {
            // A null selection is ignored.
            if (selectedEventLog == null)
                return;

            var navigationParameter = new Dictionary<string, object>
            {
                { "event", (Models.SensorEventLogModel)selectedEventLog.Parameter }
            };

            // The details page receives the log under the "event" key.
            Shell.Current.GoToAsync("DiagnosticsEventDetailsPage", navigationParameter);
        }
        private async Task ResetLogsCommandAction()
        {
            var isReseted = await ResetLogs();

            // When the reset fails, the list and the no-error flag stay as they were.
            if (isReseted)
            {
                LogsSection?.Clear();
                NoErrorLayoutVisible = true;
            }
        }
        private async Task SendReport()
        {
            await Shell.Current.GoToAsync("DiagnosticReportPage");
        }
    }
}
