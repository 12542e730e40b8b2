/*
 * Code-behind that binds the page to a resolved view model, copies star ratings into it, and keeps
 * the feedback text within MaxMessageLength while refreshing the remaining-characters counter.
 * Editor focus changes pass the spacer layout and scroll view to ScrollKeyboardHandler.
 */
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.UserFeedback;
using Microsoft.Maui.Controls.Xaml;

namespace QUAVOVIK.Teldabex.App.Views.UserFeedback;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExperienceFeedbackPage
{
    private readonly ExperienceFeedbackViewModel _viewModel;

    public ExperienceFeedbackPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<ExperienceFeedbackViewModel>();
        BindingContext = _viewModel;
        // Sets the counter before any edit, because this file otherwise refreshes it only after a
        // text change.
        _viewModel.UpdateFeedbackMessageLengthText();
    }

    private void TemplateRating_OnValueChanged(object? sender, ValueChangedEventArgs e)
    {
        // The cast drops any fraction, so 3.5 becomes 3.
        _viewModel.Rating = (int)e.NewValue;
    }

    /// <summary>
    /// Walks up the Parent chain and returns the nearest element of type T, or null once the root
    /// is passed.
    /// </summary>
    public static T? FindParentOfType<T>(Element element) where T : Element
    {
        while (element != null)
        {
            if (element is T parent)
            {
                return parent;
            }
            element = element.Parent;
        }
        return null;
    }

    private void FeedbackMessageEditor_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        // Example with a limit of 500: old text 498 long, new text 510 long is cut to its first
        // 500 characters.
        if (e.OldTextValue?.Length < _viewModel.MaxMessageLength)
        {
            if (e.NewTextValue?.Length > _viewModel.MaxMessageLength)
            {
                _viewModel.FeedbackMessage = e.NewTextValue[.._viewModel.MaxMessageLength];
            }

            _viewModel.UpdateFeedbackMessageLengthText();
        }
        else if (e.OldTextValue?.Length == _viewModel.MaxMessageLength)
        {
            if (e.NewTextValue?.Length > _viewModel.MaxMessageLength)
            {
                _viewModel.FeedbackMessage = e.OldTextValue;
            }

            _viewModel.UpdateFeedbackMessageLengthText();
        }
    }

    private void Entry_Focused(object? sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object? sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
