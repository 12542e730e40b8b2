/*
 * Backs the experience rating screen. A rating from 1 to 5 drives a localized label and enables
 * sending, while the comment's length is shown against a 1000-character limit. Sending shows a
 * wait popup and pulls the device's diagnostic readings into AllSettings. It then hands the
 * rating, comment and readings to the injected collector as one USER_EXPERIENCE batch before
 * moving to the thank-you page. If no readings can be extracted, nothing is collected and an error
 * snackbar is shown instead.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views.UserFeedback;
using QUAVOVIK.Teldabex.Diagnostics.Domain;
using QUAVOVIK.Teldabex.Diagnostics.Extractors;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace QUAVOVIK.Teldabex.App.ViewModels.UserFeedback
{
    [ObservableObject]
    public partial class ExperienceFeedbackViewModel : CommonBaseViewModel
    {
        readonly IEcosystemDataCollector _ecosystemDataCollector;


        /// <summary>
        /// Holds the diagnostic readings from the last send. CollectData builds its batch from
        /// this, so it must be filled before that call.
        /// </summary>
        [ObservableProperty]
        ObservableRangeCollection<DiagnosticData> _allSettings;

        /// <summary>
        /// The display name comes from the localized resources. The constructor starts it as an
        /// empty string, which UpdateFeedbackMessageLengthText relies on when it reads Length.
        /// </summary>
        [Display(Name = "FEEDBACK_SHARE", ResourceType = typeof(CommonResources))]
        public string FeedbackMessage
        {
            get => _feedbackMessage;
            set => SetProperty(ref _feedbackMessage, value);
        }
        string _feedbackMessage;

        public int Rating
        {
            get => _rating;
            // Every assignment refreshes RatingText and the send button. A rating above zero is
            // the only condition for sending, so 0 or a negative value disables the button even
            // when a comment has been typed.
            set
            {
                SetProperty(ref _rating, value);
                this.UpdateRatingText();

                if (value > 0)
                    IsSendButtonEnabled = true;
                else
                    IsSendButtonEnabled = false;
            }

        }
        int _rating;

        public string RatingText
        {
            get => _ratingText;
            set => SetProperty(ref _ratingText, value);
        }
        string _ratingText;

        public string MessageLengthText
        {
            get => _messageLengthText;
            set => SetProperty(ref _messageLengthText, value);
        }
        string _messageLengthText;

        public bool IsSendButtonEnabled
        {
            get => _isSendButtonEnabled;
            set => SetProperty(ref _isSendButtonEnabled, value);
        }
        bool _isSendButtonEnabled;

        public AsyncCommand SendCommand { get; set; }
        /// <summary>
        /// Used only to build the counter text; nothing in this class trims or rejects a longer
        /// message.
        /// </summary>
        public int MaxMessageLength { get; set; } = 1000;

        public ExperienceFeedbackViewModel(IEcosystemDataCollector ecosystemDataCollector)
        {
            _ecosystemDataCollector = ecosystemDataCollector;
            FeedbackMessage = "";

            SendCommand = new AsyncCommand(Send);
            IsSendButtonEnabled = false;
        }

        /// <summary>
        /// FeedbackMessage's setter does not call this, so the counter stays stale until it is
        /// called after an edit. A 42-character comment gives "42/1000".
        /// </summary>
        public void UpdateFeedbackMessageLengthText()
        {
            MessageLengthText = $"{FeedbackMessage.Length}/{MaxMessageLength}";
        }
        public void UpdateRatingText()
        {
            // Ratings 1 to 5 map to localized labels from very poor to excellent, so Rating 4
            // shows the good-experience text. Any other value, including 0, clears the label.
            switch (Rating)
            {
                case 1:
                    RatingText = CommonResources.FEEDBACK_VERY_POOR_EXPERIENCE;
                    break;
                case 2:
                    RatingText = CommonResources.FEEDBACK_POOR_EXPERIENCE;
                    break;
                case 3:
                    RatingText = CommonResources.FEEDBACK_AVERAGE_EXPERIENCE;
                    break;
                case 4:
                    RatingText = CommonResources.FEEDBACK_GOOD_EXPERIENCE;
                    break;
                case 5:
                    RatingText = CommonResources.FEEDBACK_EXCELLENT_EXPERIENCE;
                    break;
                default:
                    RatingText = "";
                    break;
            }
        }


        private async Task Send()
        {
            LoaderPopupPage loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            Shell.Current.ShowPopupAsync(loader);

            // A null result means no readings were obtained. In that case the loader is closed and
            // the user stays on this page with an error message.
            ExtractedDataToReport extractedData = await DiagnosticsInfoExtractor.Extract(false);

            if (extractedData == null)
            {
                loader.Close();
                SnackBarNotifier.Notify(MAUI.GUI.Common.SnackBar.SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            // The readings are stored before CollectData runs, because it reads them from
            // AllSettings.
            AllSettings = new ObservableRangeCollection<DiagnosticData>(extractedData.ExtractAllData());
            CollectData();

            loader.Close();
            await GoToPage(nameof(ThankYouForFeedbackPage), true);
        }

        void CollectData()
        {
            // Each reading becomes an item named after its command type, carrying its raw value.
            var diagnosticsData = AllSettings.Select(x => new DataToCollect()
            {
                Name = x.CommandType.ToString(),
                Value = x.RawValue,
                CollectingType = DataCollectingType.AGGREGATED
            }).ToList();

            var ratingToCollect = new DataToCollect()
            {
                Name = "Rating",
                Value = Rating.ToString(),
                CollectingType = DataCollectingType.AGGREGATED
            };
            var feedbackToCollect = new DataToCollect()
            {
                Name = "Comment",
                Value = FeedbackMessage,
                CollectingType = DataCollectingType.AGGREGATED
            };

            // The batch lists the rating first, then the comment, then all readings, with every
            // item marked AGGREGATED. It is sent with an empty string as the second argument.
            List<DataToCollect> dataToCollect = new List<DataToCollect>() { ratingToCollect, feedbackToCollect };
            dataToCollect.AddRange(diagnosticsData);
            _ecosystemDataCollector.CollectDataBatch(DataBatchType.USER_EXPERIENCE, "", dataToCollect);
        }
    }
}
