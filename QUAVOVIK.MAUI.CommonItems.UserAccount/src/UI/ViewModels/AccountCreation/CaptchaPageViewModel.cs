/*
 * Shows a freshly generated captcha image and checks the user's typed answer against the text it
 * was drawn from. RefreshCaptcha keeps the hidden answer and the bound image in step, and it
 * clears the input. Every failed check therefore leads to a new challenge, and a correct answer
 * sets CaptchaValidated and navigates back one level.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using MvvmHelpers.Commands;
using System.Windows.Input;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation
{
    internal class CaptchaPageViewModel : BindableObject
    {
        private string _captchaText;
        private ImageSource _captchaImage;

        public bool CaptchaValidated { get; set; }

        public ImageSource CaptchaImage
        {
            get => _captchaImage;
            set
            {
                _captchaImage = value;
                OnPropertyChanged(nameof(CaptchaImage));
            }
        }

        private string _userInput;
        public string UserInput
        {
            get => _userInput;
            set
            {
                _userInput = value;
                OnPropertyChanged(nameof(UserInput));
            }
        }

        public ICommand ValidateCaptchaCommand { get; }
        public ICommand RefreshCaptchaCommand { get; }

        public CaptchaPageViewModel()
        {
            // Runs before the commands exist because it only needs the generator, and the page
            // gets an image and an answer before anything binds to it.
            RefreshCaptcha();
            ValidateCaptchaCommand = new AsyncCommand(ValidateCaptcha);
            RefreshCaptchaCommand = new Command(RefreshCaptcha);
        }

        private void RefreshCaptcha()
        {
            _captchaText = CaptchaGenerator.GenerateRandomText(7);
            var captchaBytes = CaptchaGenerator.GenerateCaptcha(_captchaText);
            // The factory builds a new MemoryStream over the same bytes each time it is invoked,
            // so no stream is shared between image loads.
            CaptchaImage = ImageSource.FromStream(() => new MemoryStream(captchaBytes));
            UserInput = string.Empty;
        }

        private async Task ValidateCaptcha()
        {
            // Input is trimmed and upper-cased, then compared exactly with the generated text; for
            // example " ab12cd3 " becomes "AB12CD3". A null input becomes null here and takes the
            // failure path.
            if (UserInput?.Trim().ToUpper() != _captchaText)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.CAPTCHA_INVALID);
                RefreshCaptcha();
                return;
            }
            
            CaptchaValidated = true;
            await Shell.Current.GoToAsync("..");
        }
    }
}
