/*
 * Shows the details of one sensor event log that Shell navigation passes in under the query key
 * "event". Assigning EventLog rebuilds a four-row list of label and value pairs (event name, error
 * id, date, occurrence) and fills the Details and Recommended texts. Each text prefers the
 * translated value from the model. When that is null, it falls back to a localized "no details" or
 * "no recommendation" message that is formatted with the error id.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using MvvmHelpers;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

[QueryProperty(nameof(EventLog), "event")]
class DiagnosticEventDetailViewModel : BaseViewModel
{
    #region Atributos

    private SensorEventLogModel _eventLog;
    private string _details;
    private string _recommended;
    private ObservableRangeCollection<ConfigurationListItem> _eventLogsSection;

    public SensorEventLogModel EventLog
    {
        get => _eventLog;
        set
        {
            // The details are built from the incoming value before the field is stored. The item
            // is read without a null check, so a null value throws here and the field keeps its
            // old value.
            InitEventDetails(value);
            SetProperty(ref _eventLog, value);
        }
    }

    public string Details
    {
        get => _details;
        set => SetProperty(ref _details, value);
    }

    public string Recommended
    {
        get => _recommended;
        set => SetProperty(ref _recommended, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> EventLogsSection
    {
        get => _eventLogsSection;
        set => SetProperty(ref _eventLogsSection, value);
    }

    #endregion Atributos

    #region Metodos

    public DiagnosticEventDetailViewModel()
    {
        EventLogsSection = new ObservableRangeCollection<ConfigurationListItem>();
    }

    private void InitEventDetails(SensorEventLogModel item)
    {
        // Rows go into a new local collection that is then assigned whole. Bindings therefore get
        // one property change for EventLogsSection rather than one per added row.
        ObservableRangeCollection<ConfigurationListItem> readerList = new ObservableRangeCollection<ConfigurationListItem>();

        // If TranslatedErrorName is null, the raw ErrorName is shown instead.
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_EVENT_DETAILS_EVENT_NAME,
            SideText = item.TranslatedErrorName ?? item.ErrorName
        });
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_EVENT_DETAILS_ERROR_ID,
            SideText = item.ErrorId.ToString()
        });
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_EVENT_DETAILS_DATE,
            SideText = item.Date.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
        });
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_EVENT_DETAILS_OCCURRED,
            SideText = item.Occurred.ToString()
        });

        EventLogsSection = readerList;

        // The resource string is used as a format string, with ErrorId as its only argument.
        Details = item.TranslatedErrorDetails ?? string.Format(CommonResources.DIAGNOSTICS_EVENT_LOGS_NO_DETAILS, item.ErrorId);
        Recommended = item.TranslatedErrorRecommendation ?? string.Format(CommonResources.DIAGNOSTICS_EVENT_LOGS_NO_RECOMMENDATION, item.ErrorId);
    }

    #endregion Metodos
}
