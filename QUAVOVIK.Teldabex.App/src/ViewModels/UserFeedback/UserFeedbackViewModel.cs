/*
 * Completes the user-feedback flow. With a non-empty identifier it shows a loader, extracts
 * diagnostics into AllSettings and submits them as a user-feedback data batch under that
 * identifier. It then stores a preference flag saying feedback is complete and opens the thank-you
 * page. The exception is when extraction returns null: it shows an error and stays on the page.
 * FormUrl is filled from the navigation query parameter of the same name.
 */
using System.Linq;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Diagnostics.Domain;
using QUAVOVIK.Teldabex.Diagnostics.Extractors;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using Preferences = Microsoft.Maui.Storage.Preferences;

namespace QUAVOVIK.Teldabex.App.ViewModels.UserFeedback;

/// <summary>
/// Binds the "FormUrl" navigation query parameter to the FormUrl property.
/// </summary>
[QueryProperty(nameof(FormUrl), "FormUrl")]
public class UserFeedbackViewModel : MvvmHelpersCommonBaseViewModel
{
    #region Private variables

    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    private string _formUrl;
    private ObservableRangeCollection<DiagnosticData> _allSettings;

    #endregion

    #region Public properties

    public string FormUrl
    {
        get => _formUrl;
        set => SetProperty(ref _formUrl, value);
    }

    public ObservableRangeCollection<DiagnosticData> AllSettings
    {
        get => _allSettings;
        set => SetProperty(ref _allSettings, value);
    }

    #endregion

    #region Constructor

    public UserFeedbackViewModel(IEcosystemDataCollector ecosystemDataCollector)
    {
        _ecosystemDataCollector = ecosystemDataCollector;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// An empty or null identifier skips diagnostics collection entirely but still marks feedback
    /// complete; async void means callers can't await or catch failures.
    /// </summary>
    public async void Finish(string identifier = "")
    {
        if (!string.IsNullOrEmpty(identifier))
        {
            LoaderPopupPage loader = new(CommonResources.GENERAL_PLEASE_WAIT);
            // The popup task is discarded so extraction runs while the loader shows; the loader is
            // closed on both the failure and success paths.
            _ = Shell.Current.ShowPopupAsync(loader);
            ExtractedDataToReport extractedData = await DiagnosticsInfoExtractor.Extract();

            if (extractedData is null)
            {
                loader.Close();
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            AllSettings = new ObservableRangeCollection<DiagnosticData>(extractedData.ExtractAllData());

            CollectData(identifier);
            loader.Close();
        }

        Preferences.Default.Set("userfeedback_already_completed", true);
        await GoToPage("ThankYouForFeedbackPage", true);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Maps each DiagnosticData to an entry named after its CommandType with its RawValue, sent as
    /// one batch; it needs AllSettings to be set first, as Finish does.
    /// </summary>
    private void CollectData(string identifier = "")
    {
        _ecosystemDataCollector.CollectDataBatch(DataBatchType.UserFeedback, identifier, AllSettings.Select(
            x => new DataToCollect
            {
                Name = x.CommandType.ToString(),
                Value = x.RawValue, 
                CollectingType = DataCollectingType.Logfile
            }).ToList());
    }

    #endregion
}
