// Stand-in for CommunityToolkit.Maui (the API before v12): Popup, closed with Close()/Close(result), and
// Page.ShowPopupAsync(popup), which presents the popup's Content as a modal ContentPage (with the popup's
// BindingContext) and completes with the result given to Close, popping that page.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

[ContentProperty(nameof(Content))]
public class Popup : Element
{
    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup),
            propertyChanged: (b, o, n) => ((Popup)b).OnContentChanged((View)o, (View)n));

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.LightGray);

    public static readonly BindableProperty HorizontalOptionsProperty =
        BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutAlignment), typeof(Popup), LayoutAlignment.Center);

    public static readonly BindableProperty VerticalOptionsProperty =
        BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutAlignment), typeof(Popup), LayoutAlignment.Center);

    private readonly TaskCompletionSource<object> _result = new();

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public LayoutAlignment HorizontalOptions
    {
        get => (LayoutAlignment)GetValue(HorizontalOptionsProperty);
        set => SetValue(HorizontalOptionsProperty, value);
    }

    public LayoutAlignment VerticalOptions
    {
        get => (LayoutAlignment)GetValue(VerticalOptionsProperty);
        set => SetValue(VerticalOptionsProperty, value);
    }

    // The page presenting the popup while it is shown.
    internal ContentPage Presenter { get; set; }

    internal Task<object> Result => _result.Task;

    public void Close() => Close(null);

    public void Close(object result)
    {
        if (_result.TrySetResult(result))
        {
            _ = PopupExtensions.DismissAsync(this);
        }
    }

    private void OnContentChanged(View oldContent, View newContent)
    {
        if (oldContent != null)
        {
            RemoveLogicalChild(oldContent);
        }

        if (newContent != null && Presenter == null)
        {
            AddLogicalChild(newContent);
        }
    }
}

public static class PopupExtensions
{
    public static async Task<object> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default)
    {
        var content = popup.Content;

        if (content != null)
        {
            popup.RemoveLogicalChild(content);
        }

        var presenter = new ContentPage { Content = content, BackgroundColor = popup.Color };
        presenter.SetBinding(BindableObject.BindingContextProperty, new Binding(nameof(BindableObject.BindingContext), source: popup));
        popup.Presenter = presenter;

        // Closed while a page was pushed over it: it leaves when it is on top again.
        presenter.Appearing += async (_, _) =>
        {
            if (popup.Result.IsCompleted)
            {
                await DismissAsync(popup);
            }
        };

        var navigation = page.Navigation;
        await navigation.PushModalAsync(presenter, false);

        if (popup.Result.IsCompleted)
        {
            await DismissAsync(popup);
        }

        return await popup.Result.WaitAsync(token);
    }

    // Pops the popup's page when it is the top modal page (a page pushed over it, or a navigation that already
    // removed it, leaves nothing to pop).
    internal static async Task DismissAsync(Popup popup)
    {
        var presenter = popup.Presenter;
        var navigation = presenter?.Navigation;

        if (navigation != null && navigation.ModalStack.LastOrDefault() == presenter)
        {
            await navigation.PopModalAsync(false);
        }
    }
}
