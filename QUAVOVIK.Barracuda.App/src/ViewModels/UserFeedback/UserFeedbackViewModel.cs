/*
 * Finishes the user feedback flow. When an identifier is given, it extracts device diagnostics
 * behind a wait popup, stores them in AllSettings and hands them to the data collector as one
 * batch. It then records in preferences that feedback was completed and navigates to the thank-you
 * page. Finish is the entry point and must fill AllSettings before CollectData reads it.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.UserFeedback;
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Barracuda.App.ViewModels.UserFeedback
{
    /// <summary>
    /// Shell navigation copies the query parameter named FormUrl into the FormUrl property when
    /// this view model's page is shown.
    /// </summary>
    [QueryProperty(nameof(FormUrl), "FormUrl")]
    public class UserFeedbackViewModel: CommonBaseViewModel
    {
        private readonly IEcosystemUserFeedbackManager _ecosystemUserFeedbackManager;
        private readonly IEcosystemDataCollector _ecosystemDataCollector;

        private string _formUrl;
        public string FormUrl
        {
            get => _formUrl;
            set => SetProperty(ref _formUrl, value);
        }

        private ObservableRangeCollection<DiagnosticData> _allSettings;
        public ObservableRangeCollection<DiagnosticData> AllSettings
        {
            get => _allSettings;
            set => SetProperty(ref _allSettings, value);
        }
        public UserFeedbackViewModel(IEcosystemUserFeedbackManager ecosystemUserFeedbackManager, IEcosystemDataCollector ecosystemDataCollector)
        {
            _ecosystemUserFeedbackManager = ecosystemUserFeedbackManager;
            _ecosystemDataCollector = ecosystemDataCollector;
        }

        /// <summary>
        /// An empty or omitted identifier skips diagnostics and collection, so the flow only marks
        /// feedback as completed and navigates.
        /// </summary>
        public async void Finish(string identifier = "")
        {
            if (!string.IsNullOrEmpty(identifier))
            {
                var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
                // The popup is shown without awaiting, so extraction starts while it is open; both
                // the failure and the success outcome below close it.
                Shell.Current.ShowPopupAsync(loader);
                ExtractedDataToReport allData = await DiagnosticsInfoExtractor.Extract();
                if (allData is null)
                {
                    loader.Close();
                    SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                    // Returning here skips setting the completion flag and skips the navigation.
                    return;
                }

                AllSettings = new ObservableRangeCollection<DiagnosticData>(allData.ExtractAllData());
                CollectData(identifier);
                loader.Close();
            }

            Preferences.Set("userfeedback_already_completed", true);
            GoToPage("ThankYouForFeedbackPage", true);
        }
        /// <summary>
        /// Turns each diagnostic entry into one collected item, named after its command type and
        /// holding its raw value, and sends them all as a single user feedback batch under the
        /// identifier; AllSettings must already be set.
        /// </summary>
        private void CollectData(string identifier = "")
        {
            _ecosystemDataCollector.CollectDataBatch
                (
                    DataBatchType.UserFeedback,
                    identifier,
                    AllSettings.Select(x => new DataToCollect
                    {
                        Name = x.CommandType.ToString(),
                        Value = x.RawValue,
                        CollectingType = DataCollectingType.Kaifa
                    }).ToList()
                );
        }
    }
}
