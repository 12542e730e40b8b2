/*
 * Backs the page that offers the user feedback form: navigation supplies the form address and the
 * Initial flag, and each command moves on to another page. Starting feedback appends the user's
 * two-letter language to the address and passes the result to UserFeedbackPage as its FormUrl
 * query value, while skipping goes to MainTabbedPage.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.UserFeedback
{
    /// <summary>
    /// Navigation writes the query values "Initial" and "FormUrl" into these properties after
    /// construction, so they can overwrite what the constructor set.
    /// </summary>
    [QueryProperty(nameof(InitialTeachIn), "Initial")]
    [QueryProperty(nameof(FormUrl), "FormUrl")]
    public class ShareExperienceViewModel : CommonBaseViewModel
    {
        private bool _initialTeachIn;
        private string _formUrl;

        public bool InitialTeachIn
        {
            get => _initialTeachIn;
            set
            {
                SetProperty(ref _initialTeachIn, value);
                // Raised with InitialTeachIn so that bindings read IsSkipable again, though it
                // stays true whatever the flag is.
                OnPropertyChanged(nameof(IsSkipable));
            }
        }

        public string FormUrl
        {
            get => _formUrl;
            set => SetProperty(ref _formUrl, value);
        }

        public bool IsSkipable => true;

        public Command BackCommand { get; set; }
        public Command StartUserFeebackCommand { get; set; }
        public Command SkipStepCommand { get; set; }

        public Command OpenPrivacyPolicyCommand { get; }

        public ShareExperienceViewModel()
        {
            BackCommand = new Command(Back);
            StartUserFeebackCommand = new Command(StartUserFeeback);
            SkipStepCommand = new Command(SkipStep);
            OpenPrivacyPolicyCommand = new Command(OpenPrivacyPolicy);

            // Admins and users whose feedback preference flag is set start with InitialTeachIn
            // false, but a later "Initial" query value still replaces it.
            if (AppSessionContext.AdminUser || Preferences.Get("userfeedback_already_completed", false))
            {
                _initialTeachIn = false;
            }
        }

        private void Back()
        {
            GoToPreviousPage(false);
        }

        private async void StartUserFeeback()
        {
            string language = CommonUserManager.GetUserInfo().Language;
            // Keeps only the first two letters, so "de-CH" becomes "de"; null values and values of
            // two letters or fewer stay as they are.
            language = language != null && language.Length > 2 ? language.Substring(0, 2) : language;
            string url = "";

            // Without a language the url stays empty, and the feedback page gets an empty FormUrl.
            if (!string.IsNullOrEmpty(language))
            {
                // Appends with & when a query string exists, so "form?id=3" gives
                // "form?id=3&lang=de"; otherwise it starts one with ?.
                if (FormUrl.Contains('?'))
                {
                    url = FormUrl + "&lang=" + language;
                }
                else
                {
                    url = FormUrl + "?lang=" + language;
                }
            }

            var queryDictionary = new Dictionary<string, object>
            {
                { "FormUrl", url }
            };

            GoToPage("UserFeedbackPage", queryDictionary, true);
        }

        private void SkipStep()
        {
            GoToPage("MainTabbedPage", true);
        }

        private async void OpenPrivacyPolicy()
        {
            await Launcher.OpenAsync(AppResources.URL_PRIVACY_POLICY);
        }
    }
}
