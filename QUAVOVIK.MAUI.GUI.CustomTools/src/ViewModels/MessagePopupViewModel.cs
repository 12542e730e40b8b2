/*
 * Holds the texts and flags a message popup binds to, all set by the constructor from an alert
 * level and optional texts. The level drives the Is...Level flags and the one-or-two-button
 * choice. Request always gets a cancel label, "Cancel" unless one is given, while other levels get
 * one only when cancel text is passed.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;

namespace QUAVOVIK.MAUI.GUI.CustomTools.ViewModels
{
    public class MessagePopupViewModel:MvvmHelpers.BaseViewModel
    {
        private bool _isCancelButtonVisible;
        private bool _isIconVisible;
        private bool _isTitleVisible;
        private string? _message;
        private string? _messageTitle;
        private string? _cancelButtonText;
        private string? _okButtonText;
        public MessagePopupViewModel(string message = null, EnumAlertLevel alertLevel = EnumAlertLevel.None, bool isIconVisible = true, string okButtonText = null, string cancelButtonText = null, string title = null)
        {
            Message = message;
            AlertLevel = alertLevel;
            MessageTitle = title;
            IsIconVisible = isIconVisible;
            // A null or empty title sets IsTitleVisible to false.
            IsTitleVisible = !string.IsNullOrEmpty(title);
            OkButtonText = string.IsNullOrEmpty(okButtonText) ? "Ok" : okButtonText;
            // Example: EnumAlertLevel.Question, an alias of Request, with no cancel text gives
            // CancelButtonText "Cancel" and IsCancelButtonVisible true.
            if (alertLevel == EnumAlertLevel.Request)
            {
                CancelButtonText = string.IsNullOrEmpty(cancelButtonText) ? "Cancel" : cancelButtonText;
            }
            else if (!string.IsNullOrEmpty(cancelButtonText))
            {
                CancelButtonText = cancelButtonText;
            }

        }

        /// <summary>
        /// Plain auto-property: a later change raises no notification for it or the flags below.
        /// Aliases map to their base level, so Danger makes IsErrorLevel true.
        /// </summary>
        public EnumAlertLevel AlertLevel { get; set; }
        public bool IsSuccessLevel => AlertLevel == EnumAlertLevel.Success;
        public bool IsInfoLevel => AlertLevel == EnumAlertLevel.Info;
        public bool IsWarningLevel => AlertLevel == EnumAlertLevel.Warning;
        public bool IsErrorLevel => AlertLevel == EnumAlertLevel.Error;
        public bool IsRequestLevel => AlertLevel == EnumAlertLevel.Request;
        /// <summary>
        /// True for every level except Request, including None. With Error and cancel text "Back",
        /// both this flag and IsCancelButtonVisible are true.
        /// </summary>
        public bool IsOneButtonVisible => AlertLevel != EnumAlertLevel.Request;

        public bool IsCancelButtonVisible
        {
            get => _isCancelButtonVisible;
            set => SetProperty(ref _isCancelButtonVisible, value);
        }
        public bool IsIconVisible
        {
            get => _isIconVisible;
            set => SetProperty(ref _isIconVisible, value);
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
        public string? MessageTitle
        {
            get => _messageTitle;
            set => SetProperty(ref _messageTitle, value);
        }

        public string? CancelButtonText
        {
            get => _cancelButtonText;
            set
            {
                SetProperty(ref _cancelButtonText, value);
                // Only non-empty text turns the cancel button on; null or "" leaves
                // IsCancelButtonVisible as it was.
                if (!string.IsNullOrEmpty(value))
                {
                    IsCancelButtonVisible = true;
                }
            }
        }

        public string? OkButtonText
        {
            get => _okButtonText;
            set => SetProperty(ref _okButtonText, value);
        }




    }
}
