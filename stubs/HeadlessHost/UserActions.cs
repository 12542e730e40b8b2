// Headless stand-in for the phone platform: what a finger does on the screen (tap, type, toggle, pick, back),
// done through the controls' own events, commands and properties. Call on the UI thread.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace HeadlessHost;

public static class UserActions
{
    /// <summary>The first target whose text or label is the given text (case-insensitive), else starts with it, else contains it.</summary>
    public static Target Find(IEnumerable<Target> targets, string text, params TargetKind[] kinds)
    {
        text = text.Trim();
        var list = targets.Where(t => kinds.Length == 0 || kinds.Contains(t.Kind)).ToList();
        const StringComparison ci = StringComparison.OrdinalIgnoreCase;
        var tests = new Func<string, bool>[] { s => s.Equals(text, ci), s => s.StartsWith(text, ci), s => s.Contains(text, ci) };
        var names = new Func<Target, string>[] { t => t.Text, t => t.Label, t => t.OtherLabel };
        foreach (var test in tests)
            foreach (var name in names)
                if (list.FirstOrDefault(t => name(t) is { } s && test(s.Trim())) is { } found)
                    return found;
        return null;
    }

    /// <summary>Taps the target; returns what happened when that is not visible on screen.</summary>
    public static string Tap(Target target)
    {
        switch (target.Kind)
        {
            case TargetKind.Button when target.Element is VisualElement { IsEnabled: false }:
                return "(disabled)";
            case TargetKind.Button when target.Element is IButton button:
                button.Pressed();
                button.Released();
                button.Clicked();
                return null;
            case TargetKind.Tappable when target.Item is Span span:
                foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                    SendTapped.Invoke(tap, [target.Element, null]);
                return null;
            case TargetKind.Tappable:
                return FireTaps((View)target.Element) ? null : "(nothing happens)";
            case TargetKind.Item:
                return TapItem(target);
            case TargetKind.Tab:
                switch (target.Element)
                {
                    case TabbedPage tabbed: tabbed.CurrentPage = (Page)target.Item; break;
                    case ShellItem item: item.CurrentItem = (ShellSection)target.Item; break;
                    case ShellSection section: section.CurrentItem = (ShellContent)target.Item; break;
                    case Element tabView when target.Element.GetType().GetProperty("SelectedIndex") is { CanWrite: true } index:
                        index.SetValue(tabView, target.Index);
                        break;
                    case Element tabView when target.Element.GetType().GetProperty("SelectedItem") is { CanWrite: true } item:
                        item.SetValue(tabView, target.Item);
                        break;
                    default:
                        target.Item.GetType().GetProperty("IsSelected")?.SetValue(target.Item, true);
                        break;
                }
                return null;
            case TargetKind.Menu when target.Element is FlyoutPage flyout:
                flyout.IsPresented = !flyout.IsPresented;
                return null;
            case TargetKind.Menu:
                ((Shell)target.Element).CurrentItem = (ShellItem)target.Item;
                return null;
            case TargetKind.Toolbar:
                if (!((ToolbarItem)target.Item).IsEnabled)
                    return "(disabled)";
                ((IMenuItemController)target.Item).Activate();
                return null;
            case TargetKind.Toggle:
                return Toggle(target);
            case TargetKind.Snackbar:
                (ScreenReader.GetProperty(target.Element, "Action") as Action)?.Invoke();
                HeadlessPlatform.DismissSnackbar(target.Element);
                return null;
            case TargetKind.Entry:
                return "(an input: use type <label> = <text>)";
            default:
                return "(a choice: use pick <label> = <item>)";
        }
    }

    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    /// <summary>Fires the view's tap gesture recognizers (event and command), as a tap would.</summary>
    public static bool FireTaps(View view)
    {
        if (view == null || !view.IsEnabled)
            return false;
        var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
        foreach (var tap in taps)
            SendTapped.Invoke(tap, [view, null]);
        return taps.Count > 0;
    }

    /// <summary>Taps the target at a point of it (the position its tap gestures read).</summary>
    public static string TapAt(Target target, Point point)
    {
        if (target.Element is not View { IsEnabled: true } view)
            return "(nothing happens)";
        var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
        foreach (var tap in taps)
            SendTapped.Invoke(tap, [view, (Func<IElement, Point?>)(_ => point)]);
        return taps.Count > 0 ? null : "(nothing happens)";
    }

    static View FirstTappable(Element element) =>
        element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            ? view
            : ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(FirstTappable).FirstOrDefault(v => v != null);

    /// <summary>
    /// Taps a list item: a ListView notifies the row tap; an item whose view has tap gestures (also the control's own
    /// item view, see ScreenReader.Render) fires them;
    /// else the item gets selected (SelectedItem / SelectedItems), which raises the control's own selection events.
    /// </summary>
    static string TapItem(Target target)
    {
        var owner = target.Element;
        var root = target.ItemView is ViewCell cell ? cell.View : target.ItemView as View;
        if (owner is ListView listView)
        {
            if (target.GroupIndex >= 0)
                listView.NotifyRowTapped(target.GroupIndex, target.Index, target.ItemView as Cell);
            else
                listView.NotifyRowTapped(target.Index, target.ItemView as Cell);
            return null;
        }
        if (root != null && root.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            return FireTaps(root) ? null : "(disabled)";
        if (owner is SelectableItemsView selectable)
        {
            switch (selectable.SelectionMode)
            {
                case SelectionMode.Single:
                    selectable.SelectedItem = target.Item;
                    return null;
                case SelectionMode.Multiple:
                    if (!selectable.SelectedItems.Remove(target.Item))
                        selectable.SelectedItems.Add(target.Item);
                    return null;
            }
        }
        else if (owner?.GetType().GetProperty("SelectedItem") is { CanWrite: true } selectedItem)
        {
            selectedItem.SetValue(owner, target.Item);
            return null;
        }
        return root != null && FireTaps(FirstTappable(root)) ? null : "(nothing happens)";
    }

    /// <summary>Types the text into an Entry/Editor/SearchBar (focus, text, unfocus; a search bar also searches).</summary>
    public static string Type(Target target, string text)
    {
        switch (target.Element)
        {
            case InputView { IsEnabled: false } or InputView { IsReadOnly: true }:
                return "(read-only)";
            case InputView input:
                input.PropertyChanged -= NoNullText;
                input.PropertyChanged += NoNullText;
                ((IView)input).IsFocused = true;
                input.Text = text;
                ((IView)input).IsFocused = false;
                if (input is SearchBar search)
                    ((ISearchBar)search).SearchButtonPressed();
                return null;
            case EntryCell cell:
                cell.Text = text;
                cell.SendCompleted();
                return null;
        }
        return "(not an input)";
    }

    /// <summary>A platform text box holds no null: where the app sets the input's text to null, it reports its empty text back.</summary>
    static void NoNullText(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(InputView.Text) && sender is InputView { Text: null } input)
            input.Text = "";
    }

    public static string Toggle(Target target)
    {
        switch (target.Element)
        {
            case VisualElement { IsEnabled: false }:
                return "(disabled)";
            case Switch s: s.IsToggled = !s.IsToggled; return null;
            case CheckBox c: c.IsChecked = !c.IsChecked; return null;
            case RadioButton r: r.IsChecked = true; return null;
            case SwitchCell cell: cell.On = !cell.On; return null;
        }
        foreach (var name in new[] { "IsToggled", "IsChecked" })
            if (ScreenReader.BoolProperty(target.Element, name) is { } on
                && target.Element.GetType().GetProperty(name) is { CanWrite: true } p)
            {
                p.SetValue(target.Element, !on);
                return null;
            }
        return "(not a switch)";
    }

    /// <summary>Picks an item (by its text) in a picker-like control, or sets a date, time or number.</summary>
    public static string Pick(Target target, string text)
    {
        const StringComparison ci = StringComparison.OrdinalIgnoreCase;
        int Choose(IList<string> items) =>
            items.IndexOf(items.FirstOrDefault(i => i.Equals(text, ci)) ?? items.FirstOrDefault(i => i.StartsWith(text, ci))
                          ?? items.FirstOrDefault(i => i.Contains(text, ci)));
        switch (target.Element)
        {
            case VisualElement { IsEnabled: false }:
                return "(disabled)";
            case Picker picker:
                var index = Choose(picker.Items);
                if (index < 0)
                    return $"(no item \"{text}\": {string.Join(" | ", picker.Items)})";
                picker.SelectedIndex = index;
                return null;
            case DatePicker date:
                date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                return null;
            case TimePicker time:
                time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                return null;
            case Slider slider:
                slider.Value = double.Parse(text, CultureInfo.InvariantCulture);
                return null;
            case Stepper stepper:
                stepper.Value = double.Parse(text, CultureInfo.InvariantCulture);
                return null;
        }
        if (ScreenReader.GetProperty(target.Element, "ItemsSource") is IEnumerable source
            && target.Element.GetType().GetProperty("SelectedItem") is { CanWrite: true } selected)
        {
            var items = source.Cast<object>().ToList();
            var texts = items.Select(i => ItemText(target.Element, i)).ToList();
            var at = Choose(texts);
            if (at < 0)
                return $"(no item \"{text}\": {string.Join(" | ", texts)})";
            selected.SetValue(target.Element, items[at]);
            return null;
        }
        return "(not a picker)";
    }

    static string ItemText(object owner, object item) =>
        ScreenReader.GetProperty(owner, "DisplayMemberPath") is string { Length: > 0 } path
            ? ScreenReader.GetProperty(item, path)?.ToString() ?? ""
            : item?.ToString() ?? "";

    /// <summary>
    /// The phone's back button: closes the top popup (with a null result); else the modal page on top (or the page)
    /// handles it, else the top page is popped.
    /// </summary>
    public static async Task<string> Back(Window window)
    {
        if (HeadlessPlatform.Popups.LastOrDefault() is { } popup)
        {
            HeadlessPlatform.ClosePopup(popup);
            return null;
        }
        var root = window.Page;
        if (root == null)
            return "(no page)";
        var modals = root.Navigation.ModalStack;
        if (modals.Count > 0)
        {
            if (!modals[^1].SendBackButtonPressed())
                await root.Navigation.PopModalAsync();
            return null;
        }
        return root.SendBackButtonPressed() ? null : "(nothing to go back to: the app would close)";
    }

    /// <summary>
    /// The web page on screen goes to the URL (a link in it, or its script, does so): Navigating, then unless that is
    /// cancelled the new source and Navigated, as a platform web view reports them.
    /// </summary>
    public static string Web(Window window, string url)
    {
        var web = ScreenReader.PagesOnScreen(window).Reverse().SelectMany(p => p.GetVisualTreeDescendants()).OfType<WebView>().FirstOrDefault();
        if (web == null)
            return "(no web page on screen)";
        IWebViewController controller = web;
        var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
        controller.SendNavigating(navigating);
        if (navigating.Cancel)
            return null;
        web.Source = url;
        controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
        return null;
    }

    /// <summary>Follows a Shell route (Shell.GoToAsync), e.g. "//MainPage" or "DetailsPage?Id=3" or "..".</summary>
    public static async Task<string> Go(Window window, string route)
    {
        if (window.Page is not Shell shell)
            return "(the app has no Shell)";
        await shell.GoToAsync(route);
        return null;
    }
}
