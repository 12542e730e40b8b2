// Stand-in for CommunityToolkit.Maui (the API before v12): Popup, closed with Close()/Close(result), and
// Page.ShowPopupAsync(popup), which shows the popup over the app's pages and completes with the result given to
// Close. As in the toolkit, a popup is an overlay outside MAUI's navigation stacks: the open popups are kept in
// Popup.OpenPopups (the top one last), each with the page that showed it as its parent (so its Content binds to its
// BindingContext); the static Opened/Closed events (sender: the popup) let the platform draw and drive them.
using System;
using System.Collections.Generic;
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

    private static readonly List<Popup> _open = new();

    private readonly TaskCompletionSource<object> _result = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public static event EventHandler Opened;

    public static event EventHandler Closed;

    // The popups on show, the top one last.
    public static IReadOnlyList<Popup> OpenPopups
    {
        get
        {
            lock (_open)
            {
                return _open.ToArray();
            }
        }
    }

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

    internal Task<object> Result => _result.Task;

    public void Close() => Close(null);

    public void Close(object result)
    {
        if (!_result.TrySetResult(result))
        {
            return;
        }

        bool wasOpen;

        lock (_open)
        {
            wasOpen = _open.Remove(this);
        }

        if (wasOpen)
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    // Puts the popup on top of the others, unless it is closed already.
    internal void Show(Page page)
    {
        Parent = page;

        lock (_open)
        {
            if (Result.IsCompleted || _open.Contains(this))
            {
                return;
            }

            _open.Add(this);
        }

        Opened?.Invoke(this, EventArgs.Empty);
    }

    private void OnContentChanged(View oldContent, View newContent)
    {
        if (oldContent != null)
        {
            RemoveLogicalChild(oldContent);
        }

        if (newContent != null)
        {
            AddLogicalChild(newContent);
        }
    }
}

public static class PopupExtensions
{
    public static Task<object> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default)
    {
        popup.Show(page);
        return popup.Result.WaitAsync(token);
    }
}
