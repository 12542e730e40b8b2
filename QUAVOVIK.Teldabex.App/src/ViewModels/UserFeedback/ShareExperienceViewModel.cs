/*
 * Drives the intro to the online survey and receives two navigation query parameters: whether this
 * is the initial teach-in, and the form address. The survey can be skipped unless it is the
 * initial teach-in. For admin users, or once the completed-feedback preference is set, the
 * constructor marks it as not initial. Starting appends the user's two-letter language code to the
 * form address and passes the result to the survey page. Skipping returns to the main tabbed page,
 * and a third command opens the privacy policy.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.App.Views.UserFeedback;
using MvvmHelpers.Commands;
using System.Collections.Generic;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Teldabex.App.ViewModels.UserFeedback
{
    [QueryProperty(nameof(InitialTeachIn), "Initial")]
    [QueryProperty(nameof(FormUrl), "FormUrl")]
    public class ShareExperienceViewModel : MvvmHelpersCommonBaseViewModel
    {
        private bool _initialTeachIn;
        private string _formUrl;

        public bool InitialTeachIn
        {
            get => _initialTeachIn;
            set
            {
                if (Logic.User.AppSessionContext.AdminUser || Preferences.Get("userfeedback_already_completed", false))
                {
                    value = false;
                }
                SetProperty(ref _initialTeachIn, value);
                // IsSkipable is derived from this value, so its change notification is raised here
                // as well.
                OnPropertyChanged(nameof(IsSkipable));
            }
        }

        public string FormUrl
        {
            get => _formUrl;
            set => SetProperty(ref _formUrl, value);
        }

        public bool IsSkipable
        {
            get => !_initialTeachIn;
        }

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

            // This sets the backing field directly, so no change notification is raised for
            // InitialTeachIn or IsSkipable.
            if (Logic.User.AppSessionContext.AdminUser || Preferences.Get("userfeedback_already_completed", false))
            {
                _initialTeachIn = false;
            }
        }

        private void Back()
        {
            GoToPreviousPage();
        }

        private async void StartUserFeeback()
        {
            // Takes the first two characters of the stored language, for example "de" from
            // "de-DE".
            string language = CommonUserManager.GetUserInfo().Language;
            string lang = language != null && language.Length >= 2 ? language.Substring(0,2) : "";

            string url = "";

            if (!string.IsNullOrEmpty(lang))
            {
                // Joins with "&" when the address already has a query string, otherwise with "?".
                // So "form?id=3" becomes "form?id=3&lang=de" and "form" becomes "form?lang=de". If
                // lang were empty, an empty address would be passed on.
                if (FormUrl.Contains("?"))
                {
                    url = FormUrl + "&lang=" + lang;
                }
                else
                {
                    url = FormUrl + "?lang=" + lang;
                }
            }

            var queryData = new Dictionary<string, object>
            {
                { nameof(FormUrl), url },
            };


            await GoToPage(nameof(UserFeedbackPage), queryData, true);
        }

        private async void SkipStep()
        {
            await GoDynamicallyBackTo(nameof(MainTabbedPage));
        }

        private async void OpenPrivacyPolicy()
        {
            await Launcher.OpenAsync(Resources.Languages.AppResources.URL_PRIVACY_POLICY);
        }

    }
}
