/*
 * Abstract base for diagnostics screens. It collects app version and build, sensor data and phone
 * model and OS into bindable label and value lists, and it navigates to the diagnostic report
 * page. LoadData raises LoadingInProgress and runs the steps strictly in order: app data, then the
 * awaited InitDataFromSensor that derived classes must supply, then phone data. This class never
 * assigns SensorData or SoftwareData itself. The two flags given to the constructor are fixed for
 * the instance's lifetime and are forwarded as query parameters when a report is opened.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

public abstract class DiagnosticGeneralCommonViewModel : BaseViewModel
{
    public bool LoadingInProgress { set => SetProperty(ref _loadingInProgress, value); get => _loadingInProgress; }

    public ObservableRangeCollection<ConfigurationListItem> AppData
    {
        get => _appData;
        set => SetProperty(ref _appData, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> SensorData
    {
        get => _sensorData;
        set => SetProperty(ref _sensorData, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> SoftwareData
    {
        get => _softwareData;
        set => SetProperty(ref _softwareData, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> PhoneData
    {
        get => _phoneData;
        set => SetProperty(ref _phoneData, value);
    }

    /// <summary>
    /// Set only in the constructor. SendReport forwards both flags, while SendInstallationReport
    /// forwards only MustAddSensorId.
    /// </summary>
    public bool MustAddEmail { get; }
    public bool MustAddSensorId { get; }

    #region Atributos

    /// <summary>
    /// Counts calls to AppDataClickCommandAction. It is reset to zero on the eighth call.
    /// </summary>
    private int _appDataClickCount = 0;
    private bool _loadingInProgress = false;
    private ObservableRangeCollection<ConfigurationListItem> _appData;
    private ObservableRangeCollection<ConfigurationListItem> _sensorData;
    private ObservableRangeCollection<ConfigurationListItem> _softwareData;
    private ObservableRangeCollection<ConfigurationListItem> _phoneData;
    public AsyncCommand SendReportCommand { get; set; }
    public AsyncCommand SendInstallationReportCommand { get; set; }

    #endregion Atributos

    #region Metodos

    protected DiagnosticGeneralCommonViewModel(bool mustAddEmail = false, bool mustAddSensorId = false)
    {
        MustAddEmail = mustAddEmail;
        MustAddSensorId = mustAddSensorId;
        SendReportCommand = new AsyncCommand(SendReport);
        SendInstallationReportCommand = new AsyncCommand(SendInstallationReport);
    }

    /// <summary>
    /// Phone data is filled only after the sensor task completes, and the loading flag is cleared
    /// last.
    /// </summary>
    internal async Task LoadData()
    {
        LoadingInProgress = true;
        InitAppData();
        await InitDataFromSensor();
        InitPhoneData();
        LoadingInProgress = false;
    }

    internal void InitAppData()
    {
        ObservableRangeCollection<ConfigurationListItem> readerList = new ObservableRangeCollection<ConfigurationListItem>();

        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_APPLICATION_VERSION,
            SideText = Microsoft.Maui.ApplicationModel.AppInfo.Current.VersionString,
        });
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_APPLICATION_BUILD,
            SideText = Microsoft.Maui.ApplicationModel.AppInfo.Current.BuildString,
        });

        AppData = readerList;
    }

    /// <summary>
    /// LoadData awaits this between InitAppData and InitPhoneData.
    /// </summary>
    public abstract Task InitDataFromSensor();

    /// <summary>
    /// Virtual, so a derived screen can replace the phone rows. Like the other lists, it swaps in a
    /// new collection in a single assignment.
    /// </summary>
    public virtual void InitPhoneData()
    {
        ObservableRangeCollection<ConfigurationListItem> readerList = new ObservableRangeCollection<ConfigurationListItem>();

        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_PHONE_MODEL,
            SideText = Microsoft.Maui.Devices.DeviceInfo.Current.Model,
        });
        readerList.Add(new ConfigurationListItem()
        {
            Text = CommonResources.DIAGNOSTICS_OS,
            SideText = $"{Microsoft.Maui.Devices.DeviceInfo.Current.Platform} {Microsoft.Maui.Devices.DeviceInfo.VersionString}",
        });

        PhoneData = readerList;
    }
    /// <summary>
    /// Calls one to seven only increment the counter and return. On the eighth call the count is
    /// reset and Shell navigates to DevPage. Because the method is async void, callers cannot await
    /// the navigation.
    /// </summary>
    public async void AppDataClickCommandAction()
    {
        _appDataClickCount++;
        if (_appDataClickCount < 8)
            return;

        // Reset before navigating, so another eight calls are needed to open DevPage again.
        _appDataClickCount = 0;

        await Shell.Current.GoToAsync("DevPage");
    }

    private async Task SendReport()
    {
        // The booleans are interpolated as "True" or "False" in the query string.
        await Shell.Current.GoToAsync($"DiagnosticReportPage?MustAddEmail={MustAddEmail}&MustAddSensorId={MustAddSensorId}");
    }

    private async Task SendInstallationReport()
    {
        // IsInstallation is always true here, and MustAddEmail is not passed.
        await Shell.Current.GoToAsync($"DiagnosticReportPage?IsInstallation=true&MustAddSensorId={MustAddSensorId}");
    }

    #endregion Metodos
}
