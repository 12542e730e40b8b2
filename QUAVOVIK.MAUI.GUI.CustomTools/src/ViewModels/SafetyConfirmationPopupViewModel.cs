/*
 * Holds the title, message, icon flag and two button labels for a confirmation popup, all filled
 * by the constructor. It has no alert level and always supplies both labels, using "Ok" and
 * "Cancel" when the given text is null or empty.
 */
namespace QUAVOVIK.MAUI.GUI.CustomTools.ViewModels
{
    public class SafetyConfirmationPopupViewModel:MvvmHelpers.BaseViewModel
    {
        private string? _title;
        private bool _isTitleVisible;
        private string? _message;
        private bool _isIconVisible;
        private string? _okButtonText;
        private string? _cancelButtonText;
        
        public string? Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsTitleVisible
        {
            get => _isTitleVisible;
            set => SetProperty(ref _isTitleVisible, value);
        }

        public string? Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }
        public bool IsIconVisible
        {
            get => _isIconVisible;
            set => SetProperty(ref _isIconVisible, value);
        }
        public string? OkButtonText
        {
            get => _okButtonText;
            set => SetProperty(ref _okButtonText, value);
        }

        public string? CancelButtonText
        {
            get => _cancelButtonText;
            set => SetProperty(ref _cancelButtonText, value);
        }
        

        public SafetyConfirmationPopupViewModel(string title,string message="",bool isIconVisible=true,string okButtonText="", string cancelButtonText="")
        {
            Title = title;
            Message = message;
            IsIconVisible = isIconVisible;
            // The title argument may still be null or empty, which sets IsTitleVisible false; for
            // example, title "" with message "Sure?" shows only the message.
            IsTitleVisible = !string.IsNullOrEmpty(title);
            OkButtonText = string.IsNullOrEmpty(okButtonText) ? "Ok" : okButtonText;
            // Example: okButtonText "Yes" with no cancel text gives the labels "Yes" and "Cancel".
            CancelButtonText = string.IsNullOrEmpty(cancelButtonText) ? "Cancel" : cancelButtonText;
        }
    }
}
