/*
 * Drives the confirmation-code step of account creation, with the email and password arriving as
 * Shell query properties. Next asks the user manager to trust the account for the typed code. A
 * one-second timer counts down from 30 and then unlocks resending, and both CountdownSeconds and
 * CanResend rebuild ResendText on every change. After a successful confirmation it tries to log
 * the new user on and save their profile, then returns to the navigation root whatever the logon
 * outcome.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.ComponentModel.DataAnnotations;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation
{
    [QueryProperty(nameof(EmailUserAccount), nameof(EmailUserAccount))]
    [QueryProperty(nameof(PasswordUserAccount), nameof(PasswordUserAccount))]
    internal class NewAccountConfirmationViewModel : BaseViewModel
    {
        private readonly IEcosystemUserManager _ecosystemUserManager;
        private int _countdownSeconds;
        private bool _canResend;
        private readonly System.Timers.Timer _timer;
        private string _resendText;
        private string _confirmationCode;
        private bool _isNextButtonEnabled;

        public string EmailUserAccount { get; set; }
        public string PasswordUserAccount { get; set; }

        public Telerik.Maui.Controls.RadDataForm _dataForm { get; set; }

        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
        [Display(Name = "ACCOUNT_CONFIRMATION_CODE", ResourceType = typeof(CommonResources))]
        [StringLength(6)]
        public string ConfirmationCode
        {
            get { return _confirmationCode; }
            set { SetProperty(ref _confirmationCode, value); }
        }

        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set { SetProperty(ref _isNextButtonEnabled, value); }
        }

        public int CountdownSeconds
        {
            get { return _countdownSeconds; }
            set
            {
                SetProperty(ref _countdownSeconds, value);
                UpdateResendText();
            }
        }

        public bool CanResend
        {
            get { return _canResend; }
            set
            {
                SetProperty(ref _canResend, value);
                UpdateResendText();
            }
        }

        public string ResendText
        {
            get { return _resendText; }
            set { SetProperty(ref _resendText, value); }
        }

        public AsyncCommand ResendCodeCommand { get; set; }
        public AsyncCommand NextCommand { get; set; }
        public AsyncCommand CancelCommand { get; set; }

        public NewAccountConfirmationViewModel()
        {
            _ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
            ResendCodeCommand = new AsyncCommand(ResendCode);
            NextCommand = new AsyncCommand(Next);
            CancelCommand = new AsyncCommand(Cancel);
            // These can be set before the timer exists because their setters only touch
            // ResendText; StartCountdown below sets the same values again and starts ticking.
            CountdownSeconds = 30;
            CanResend = false;
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimerElapsed;
            UpdateResendText();
            StartCountdown();
        }

        private async Task ResendCode()
        {
            // The command has no can-execute check, so this guard is what blocks a resend while
            // the countdown runs.
            if (!CanResend)
                return;

            var result = await _ecosystemUserManager.RenewToken(EmailUserAccount);
            if (result.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Ok)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            SnackBarNotifier.Notify(SnackBarType.Validation, CommonResources.ACCOUNT_CONFIRMATION_CODE_RESENT_STATUS);
            StartCountdown();
        }

        private async Task Next()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // Not awaited: the Community Toolkit popup task completes only when the popup closes,
            // so discarding it lets TrustUser run while the loader is visible.
            _ = Shell.Current.ShowPopupAsync(loader, CancellationToken.None);

            var result = await _ecosystemUserManager.TrustUser(EmailUserAccount, ConfirmationCode);

            if (result.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Ok)
            {
                // Closed first so the error message appears without the loader still open.
                loader.Close();
                if (result.Status == Ecosystem.Common.Domain.Report.CalvinixReportStatus.InvalidHandshakeCode)
                {
                    await PopupGenerator.Show(new MessagePopup(CommonResources.ACCOUNT_CREATION_ERROR_INVALID_HANDSHAKE_CODE, EnumAlertLevel.Error.ToString()));
                }
                else
                {
                    SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                }
                return;
            }

            // Logon problems are swallowed here: the account is already confirmed, so success is
            // still reported and the page still pops to root.
            await TryToAutomaticallyLogUser();

            SnackBarNotifier.Notify(SnackBarType.Validation, CommonResources.ACCOUNT_CREATION_SUCCESS);
            // The one-second pause keeps the loader up while the success snackbar shows, before
            // navigation.
            await Task.Delay(1000);

            loader.Close();
            await Shell.Current.Navigation.PopToRootAsync();
        }

        public void UpdateNextButtonEnable()
        {
            // Enabled only at exactly six characters; a null code gives null == 6, which is false.
            IsNextButtonEnabled = ConfirmationCode?.Length == 6;
        }

        private async Task TryToAutomaticallyLogUser()
        {
            // Each step returns early on a non-Ok status, so user info is saved only when both
            // logon and the profile fetch succeed.
            var logonResult = await _ecosystemUserManager.LogonUser(EmailUserAccount, PasswordUserAccount);
            if (logonResult.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Ok)
                return;

            _ecosystemUserManager.SetUserToken(logonResult.Data.WebToken);

            var userResult = await _ecosystemUserManager.GetUser(EmailUserAccount);
            if (userResult.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.Ok)
                return;

            var isAdmin = false;
            // Admin rights come from a USERLEVEL parameter equal to "3"; a missing parameter list
            // or entry leaves isAdmin false.
            var userLevel = userResult.Data.Parameters?.FirstOrDefault(x => x.Name == "USERLEVEL");
            if (userLevel != null)
                isAdmin = userLevel.Value == "3";

            // A missing language falls back to the default configuration, and missing roles mean
            // no preset creation. The unit system name is parsed case-insensitively, with METRIC
            // as the fallback. Token validity is read as Unix seconds and cut to its date, so
            // 90000 seconds (one day plus an hour) keeps only the day.
            var user = new UserInfo()
            {
                Firstname = userResult.Data.Firstname,
                Email = userResult.Data.Email,
                Password = userResult.Data.Password,
                IsAdmin = isAdmin,
                CountryIsoCode = userResult.Data.CountryIsoCode,
                Language = userResult.Data.Language?.Code ?? DefaultConfiguration.DefaultLanguage,
                CanCreatePreset = userResult.Data.Roles?.Any(x => x.Code == "ADD_PRESET") ?? false,
                Token = logonResult.Data.WebToken,
                UserUnitsSystem = Enum.TryParse(typeof(UserUnitsSystem), userResult.Data.UnitSystem.Name, true, out var unitSystem) ? (UserUnitsSystem)unitSystem : UserUnitsSystem.METRIC,
                TokenMaxValidityDate = DateTimeOffset.FromUnixTimeSeconds(logonResult.Data.ValidityDate).Date,
                SupportZoneInfo = userResult.Data.SupportZoneInfo
            };
            CommonUserManager.SaveUserInfo(user);
        }

        private void StartCountdown()
        {
            // Resets both values, whose setters refresh ResendText, before the timer resumes.
            CountdownSeconds = 30;
            CanResend = false;
            _timer.Start();
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Starting from 30, thirty ticks bring the count to 0, and the thirty-first tick stops
            // the timer and enables resend, so the wait is about 31 seconds.
            if (CountdownSeconds > 0)
            {
                CountdownSeconds--;
            }
            else
            {
                _timer.Stop();
                CanResend = true;
            }
        }

        private void UpdateResendText()
        {
            // The countdown template is formatted with the remaining seconds, for example 12.
            ResendText = CanResend ? CommonResources.ACCOUNT_RESEND_CONFIRMATION_CODE : string.Format(CommonResources.ACCOUNT_RESEND_CONFIRMATION_CODE_IN, CountdownSeconds);
        }

        private async Task Cancel()
        {
            // Navigates by the LoginPage route rather than popping the stack.
            await Shell.Current.GoToAsync("LoginPage");
        }
    }
}
