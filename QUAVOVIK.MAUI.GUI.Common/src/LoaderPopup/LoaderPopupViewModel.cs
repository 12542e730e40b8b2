/*
 * View model for the loader popup: a message and a flag saying whether to show it, both set
 * through SetProperty so bindings are notified.
 */
using MvvmHelpers;

namespace QUAVOVIK.MAUI.GUI.Common.LoaderPopup;

public class LoaderPopupViewModel : BaseViewModel
{
    private string _message;
    private bool _isMessageVisible;

    public LoaderPopupViewModel()
    {
        IsMessageVisible = false;
    }
    public LoaderPopupViewModel(string message)
    {
        // Null or empty text hides the message; for example, passing "" leaves Message null and
        // IsMessageVisible false.
        if (!string.IsNullOrEmpty(message))
        {
            Message = message;
            IsMessageVisible = true;
        }
        else
        {
            IsMessageVisible = false;
        }
    }

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public bool IsMessageVisible
    {
        get => _isMessageVisible;
        set => SetProperty(ref _isMessageVisible, value);
    }
}
