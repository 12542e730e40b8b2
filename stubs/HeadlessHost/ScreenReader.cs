// Headless stand-in for the phone platform: reads the screen (the open popups, top one first, then the page on top
// and its visual tree) as text, numbering what can be tapped, typed into, toggled or picked. Generic: by MAUI base types and common property names.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace HeadlessHost;

public enum TargetKind { Button, Item, Tappable, Entry, Toggle, Picker, Tab, Toolbar, Menu, Snackbar }

/// <summary>Something on screen the user can act on.</summary>
public sealed class Target
{
    public int Number { get; set; }
    public TargetKind Kind { get; init; }
    public string Text { get; init; }

    /// <summary>For inputs: placeholder/title and the nearest label's text.</summary>
    public string Label { get; init; }

    /// <summary>For switches and check boxes: the label after it (Label is the one before).</summary>
    public string OtherLabel { get; init; }

    /// <summary>The control (or the items view, the tab's owner, the page of a toolbar item).</summary>
    public object Element { get; init; }

    /// <summary>The list item, tab or toolbar item.</summary>
    public object Item { get; init; }

    /// <summary>The view rendered for a list item from the item template.</summary>
    public Element ItemView { get; init; }

    public int Index { get; init; }
    public int GroupIndex { get; init; } = -1;
}

public sealed class Screen
{
    public string Text { get; init; }
    public IReadOnlyList<Target> Targets { get; init; }
    public Page Page { get; init; }
}

public sealed class ScreenReader
{
    readonly List<(string Text, Target Target, int Indent)> _lines = new();
    List<(string Text, Target Target, int Indent)> _sink;
    Element _tapOwner;
    bool _tapUsed;

    ScreenReader() => _sink = _lines;

    /// <summary>Pages shown now: the window's page and its current pages, then each modal page and its current pages.</summary>
    public static IEnumerable<Page> PagesOnScreen(Window window)
    {
        var root = window?.Page;
        if (root == null)
            yield break;
        foreach (var page in Chain(root))
            yield return page;
        foreach (var modal in root.Navigation.ModalStack)
            foreach (var page in Chain(modal))
                yield return page;
    }

    static IEnumerable<Page> Chain(Page page)
    {
        for (var seen = 0; page != null && seen < 16; seen++)
        {
            yield return page;
            var next = page switch
            {
                Shell shell => ShellPage(shell),
                NavigationPage navigation => navigation.CurrentPage,
                FlyoutPage flyout => flyout.IsPresented ? flyout.Flyout : flyout.Detail,
                TabbedPage tabbed => tabbed.CurrentPage,
                _ => null,
            };
            if (next == page)
                break;
            page = next;
        }
    }

    /// <summary>The Shell's page on show; the current ShellContent's page is made as the platform's renderer would.</summary>
    static Page ShellPage(Shell shell)
    {
        if (shell.CurrentPage == null && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
            content.GetOrCreateContent();
        return shell.CurrentPage;
    }

    public static Screen Read(Window window)
    {
        var reader = new ScreenReader();
        var page = reader.ReadPages(window);
        var text = new StringBuilder();
        var targets = new List<Target>();
        foreach (var (line, target, indent) in reader._lines)
        {
            text.Append(' ', 2 + indent * 2);
            if (target != null)
            {
                targets.Add(target);
                target.Number = targets.Count;
                text.Append('#').Append(target.Number).Append(' ');
            }
            text.AppendLine(line);
        }
        return new Screen { Text = text.ToString(), Targets = targets, Page = page };
    }

    Page ReadPages(Window window)
    {
        var root = window?.Page;
        if (root == null)
        {
            _sink.Add(("(no page)", null, -1));
            return null;
        }
        var modals = root.Navigation.ModalStack;
        var chain = Chain(modals.Count > 0 ? modals[^1] : root).ToList();
        var top = chain[^1];
        var shell = chain.OfType<Shell>().FirstOrDefault();
        var title = chain.Where(p => p is not Shell).Select(p => p.Title).LastOrDefault(t => !string.IsNullOrWhiteSpace(t))
                    ?? top.GetType().Name;
        var header = $"== {title} ==";
        if (modals.Count > 0)
            header += $"  (modal {modals.Count})";
        if (shell?.CurrentState?.Location is { } location)
            header += $"  [{location}]";
        _sink.Add((header, null, -1));

        // The popups lie over the page: the top one first, so that a tap or a typed text reaches it first.
        var popups = HeadlessPlatform.Popups;
        foreach (var popup in popups.Reverse())
        {
            Add($"~~ popup {popup.GetType().Name} ~~", null);
            _indent++;
            Walk(GetProperty(popup, "Content") as Element, 0);
            _indent--;
        }
        if (popups.Count > 0)
            Add("~~ under the popup ~~", null);
        Walk(top, 0);
        foreach (var item in top.ToolbarItems)
            Add($"(toolbar) {item.Text}{Disabled(item.IsEnabled)}",
                new Target { Kind = TargetKind.Toolbar, Text = item.Text, Element = top, Item = item });
        if (shell != null && modals.Count == 0)
            ShellTabs(shell);
        foreach (var tabbed in chain.OfType<TabbedPage>())
            foreach (var child in tabbed.Children)
                Add($"(tab) {child.Title}{(child == tabbed.CurrentPage ? " *" : "")}",
                    new Target { Kind = TargetKind.Tab, Text = child.Title, Element = tabbed, Item = child });
        foreach (var flyout in chain.OfType<FlyoutPage>())
            Add($"(menu) {(flyout.IsPresented ? "close" : "open")} {flyout.Flyout?.Title}",
                new Target { Kind = TargetKind.Menu, Text = flyout.Flyout?.Title ?? "menu", Label = "menu", Element = flyout });
        if (HeadlessPlatform.Snackbar is { } snackbar)
        {
            Add($"(snackbar) {GetProperty(snackbar, "Text")}", null);
            if (GetProperty(snackbar, "ActionButtonText") is string { Length: > 0 } action && GetProperty(snackbar, "Action") is Action)
                Add($"[ {action} ]", new Target { Kind = TargetKind.Snackbar, Text = action, Element = snackbar });
        }
        return top;
    }

    void ShellTabs(Shell shell)
    {
        if (shell.FlyoutBehavior == FlyoutBehavior.Flyout)
            foreach (var item in shell.Items.Where(i => i is not TabBar && i.IsVisible && Shell.GetFlyoutItemIsVisible(i)))
                Add($"(menu) {item.Title}{(item == shell.CurrentItem ? " *" : "")}",
                    new Target { Kind = TargetKind.Menu, Text = item.Title, Element = shell, Item = item });
        var current = shell.CurrentItem;
        if (current?.Items.Count(s => s.IsVisible) > 1)
            foreach (var section in current.Items.Where(s => s.IsVisible))
                Add($"(tab) {section.Title}{(section == current.CurrentItem ? " *" : "")}",
                    new Target { Kind = TargetKind.Tab, Text = section.Title, Element = current, Item = section });
        var sectionNow = current?.CurrentItem;
        if (sectionNow?.Items.Count(c => c.IsVisible) > 1)
            foreach (var content in sectionNow.Items.Where(c => c.IsVisible))
                Add($"(top tab) {content.Title}{(content == sectionNow.CurrentItem ? " *" : "")}",
                    new Target { Kind = TargetKind.Tab, Text = content.Title, Element = sectionNow, Item = content });
    }

    static string Disabled(bool enabled) => enabled ? "" : " (disabled)";

    int _indent;

    void Add(string text, Target target) => _sink.Add((text, target, _indent));

    /// <summary>Plain text: the target of a tappable container around it if it is the first text there.</summary>
    void AddText(string text, Element element)
    {
        if (string.IsNullOrWhiteSpace(text))
            return;
        if (HasTap(element))
            Add(text, new Target { Kind = TargetKind.Tappable, Text = text, Element = element });
        else if (_tapOwner != null && !_tapUsed)
        {
            _tapUsed = true;
            Add(text, new Target { Kind = TargetKind.Tappable, Text = text, Element = _tapOwner });
        }
        else
            Add(text, null);
    }

    static bool HasTap(Element element) =>
        element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    void Walk(Element element, int depth)
    {
        if (element == null || depth > 200)
            return;
        if (element is VisualElement { IsVisible: false })
            return;
        switch (element)
        {
            case Label label:
                AddText(TextOf(label), label);
                foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? [])
                    Add($"(link) {span.Text}", new Target { Kind = TargetKind.Tappable, Text = span.Text, Element = label, Item = span });
                return;
            case Button button:
                Add($"[ {button.Text} ]{Disabled(button.IsEnabled)}", new Target { Kind = TargetKind.Button, Text = button.Text, Element = button });
                return;
            case ImageButton imageButton:
                var name = SourceName(imageButton.Source);
                Add($"[ image {name} ]{Disabled(imageButton.IsEnabled)}", new Target { Kind = TargetKind.Button, Text = name, Element = imageButton });
                return;
            case RadioButton radio:
                var radioText = radio.Content as string ?? radio.Value?.ToString();
                Add($"({(radio.IsChecked ? "•" : " ")}) {radioText}",
                    new Target { Kind = TargetKind.Toggle, Text = radioText, Label = LabelFor(radio), Element = radio });
                return;
            case InputView input when input is Entry or Editor or SearchBar:
                var label2 = string.IsNullOrEmpty(input.Placeholder) ? LabelFor(input) : null;
                var shown = input is Entry { IsPassword: true } ? new string('•', input.Text?.Length ?? 0) : input.Text;
                var caption = !string.IsNullOrEmpty(label2) ? label2 : input.Placeholder;
                Add($"{Kind(input)} {caption}: \"{shown}\"{(string.IsNullOrEmpty(input.Placeholder) || caption == input.Placeholder ? "" : $" ({input.Placeholder})")}{Disabled(input.IsEnabled && !input.IsReadOnly)}",
                    new Target { Kind = TargetKind.Entry, Text = input.Placeholder, Label = label2, Element = input });
                return;
            case Picker picker:
                var pickerLabel = LabelFor(picker);
                var pickedItems = GetProperty(picker, "SelectedItems") is IList { Count: > 0 } many // a multiple-choice picker shows its choices
                    ? string.Join(", ", many.Cast<object>().Select(i => picker.ItemsSource?.IndexOf(i) is >= 0 and var n && n < picker.Items.Count ? picker.Items[n] : GetProperty(i, "Name") ?? i))
                    : null;
                Add($"(pick) {(string.IsNullOrEmpty(picker.Title) ? pickerLabel : picker.Title)}: {pickedItems ?? (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")}  {{{string.Join(" | ", picker.Items)}}}",
                    new Target { Kind = TargetKind.Picker, Text = picker.Title, Label = pickerLabel, Element = picker });
                return;
            case DatePicker date:
                Add($"(date) {LabelFor(date)}: {date.Date:yyyy-MM-dd}", new Target { Kind = TargetKind.Picker, Label = LabelFor(date), Element = date });
                return;
            case TimePicker time:
                Add($"(time) {LabelFor(time)}: {time.Time:hh\\:mm}", new Target { Kind = TargetKind.Picker, Label = LabelFor(time), Element = time });
                return;
            case Slider slider:
                Add($"(slider) {LabelFor(slider)}: {slider.Value:0.##} ({slider.Minimum:0.##}..{slider.Maximum:0.##})", new Target { Kind = TargetKind.Picker, Label = LabelFor(slider), Element = slider });
                return;
            case Stepper stepper:
                Add($"(stepper) {LabelFor(stepper)}: {stepper.Value:0.##}", new Target { Kind = TargetKind.Picker, Label = LabelFor(stepper), Element = stepper });
                return;
            case ProgressBar progress:
                Add($"(progress {progress.Progress:P0})", null);
                return;
            case ActivityIndicator busy:
                if (busy.IsRunning)
                    Add("(busy…)", null);
                return;
            case Image image:
                var imageName = SourceName(image.Source);
                if (imageName != null)
                    AddText($"(image {imageName})", image);
                return;
            case WebView web:
                Add($"(web page {(web.Source as UrlWebViewSource)?.Url ?? (web.Source is HtmlWebViewSource ? "html" : "")})", null);
                return;
        }

        if (ToggleState(element) is { } on)
        {
            var text = GetProperty(element, "Text") as string ?? GetProperty(element, "Content") as string;
            var (before, after) = Neighbours(element);
            var shownLabel = text ?? (element is CheckBox ? after ?? before : before ?? after);
            Add($"[{(on ? "x" : " ")}] {shownLabel}", new Target { Kind = TargetKind.Toggle, Text = shownLabel, Label = before, OtherLabel = after, Element = element });
            return;
        }

        if (element is ListView listView)
        {
            Items(listView, listView.ItemsSource, listView.ItemTemplate, listView.IsGroupingEnabled, listView.SelectedItem);
            return;
        }
        if (element is ItemsView itemsView)
        {
            var selected = (itemsView as SelectableItemsView)?.SelectedItem;
            Items(itemsView, itemsView.ItemsSource, itemsView.ItemTemplate, (itemsView as GroupableItemsView)?.IsGrouped == true, selected);
            if (!(itemsView.ItemsSource?.Cast<object>().Any() ?? false) && itemsView.EmptyView is string empty)
                Add(empty, null);
            return;
        }
        if (element is not Layout && GetProperty(element, "ItemsSource") is IEnumerable source && source is not string)
        {
            var template = GetProperty(element, "ItemTemplate") as DataTemplate;
            var selectedItem = GetProperty(element, "SelectedItem");
            if (template == null && element.GetType().GetProperty("SelectedItem") != null)
            {
                var texts = source.Cast<object>().Select(i => ItemText(element, i)).ToList();
                var pickLabel = LabelFor(element);
                var placeholder = GetProperty(element, "Placeholder") as string;
                Add($"(pick) {(string.IsNullOrEmpty(placeholder) ? pickLabel : placeholder)}: {(selectedItem == null ? "-" : ItemText(element, selectedItem))}  {{{string.Join(" | ", texts)}}}",
                    new Target { Kind = TargetKind.Picker, Text = placeholder, Label = pickLabel, Element = element });
                return;
            }
            Items(element, source, template, GetProperty(element, "IsGrouped") is true || GetProperty(element, "IsGroupingEnabled") is true, selectedItem);
            return;
        }

        if (TabItems(element) is { } tabs)
        {
            var selectedTab = SelectedTab(element, tabs);
            var tabIndex = 0;
            foreach (var tab in tabs)
            {
                var header = GetProperty(tab, "HeaderText") as string;
                Add($"(tab) {header}{(tab == selectedTab ? " *" : "")}", new Target { Kind = TargetKind.Tab, Text = header, Element = element, Item = tab, Index = tabIndex++ });
            }
            foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
                if (child == selectedTab || !tabs.Contains(child))
                    Walk(child, depth + 1);
            if (selectedTab != null && !((IVisualTreeElement)element).GetVisualChildren().Contains(selectedTab as IVisualTreeElement)
                && GetProperty(selectedTab, "Content") is Element tabContent && tabContent.Parent == null)
                Walk(tabContent, depth + 1);
            return;
        }

        if (BoolProperty(element, "IsBusy") == true)
            Add("(busy…)", null);
        if (GetProperty(element, "BadgeText") is string { Length: > 0 } badge)
            Add($"(badge {badge})", null);

        var (owner, used) = (_tapOwner, _tapUsed);
        var tappable = HasTap(element) && element is not Page;
        if (tappable)
            (_tapOwner, _tapUsed) = (element, false);
        var children = ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().ToList();
        if (children.Count == 0 && element is ContentView { Content: { } content })
            children.Add(content);
        foreach (var child in children)
            Walk(child, depth + 1);
        if (children.Count == 0 && element is not Layout && GetProperty(element, "Text") is string ownText)
            AddText(ownText, element);
        if (tappable && !_tapUsed)
            Add("[ (tap area) ]", new Target { Kind = TargetKind.Tappable, Text = "", Element = element });
        (_tapOwner, _tapUsed) = tappable ? (owner, used) : (_tapOwner, _tapUsed);
    }

    static string Kind(InputView input) => input switch { SearchBar => "(search)", Editor => "(editor)", _ => "(entry)" };

    static bool? ToggleState(Element element) =>
        element is Switch s ? s.IsToggled
        : element is CheckBox c ? c.IsChecked
        : element is Layout ? null
        : BoolProperty(element, "IsToggled") ?? BoolProperty(element, "IsChecked");

    /// <summary>A bool or bool? property (null counts as false); null when there is none.</summary>
    internal static bool? BoolProperty(object element, string name) =>
        element.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance) is { } p
        && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(bool?))
            ? p.GetValue(element) as bool? ?? false
            : null;

    /// <summary>
    /// A tab-like control (e.g. a tab view): Items whose entries have a HeaderText, and a SelectedIndex or SelectedItem.
    /// </summary>
    internal static IList TabItems(Element element) =>
        element is not Layout
        && GetProperty(element, "Items") is IList { Count: > 0 } items
        && items.Cast<object>().All(i => i?.GetType().GetProperty("HeaderText") != null)
        && (element.GetType().GetProperty("SelectedIndex") != null || element.GetType().GetProperty("SelectedItem") != null)
            ? items
            : null;

    internal static object SelectedTab(Element element, IList items) =>
        GetProperty(element, "SelectedIndex") is int index && index >= 0 && index < items.Count ? items[index]
        : GetProperty(element, "SelectedItem") is { } item ? item
        : items.Cast<object>().FirstOrDefault(i => BoolProperty(i, "IsSelected") == true);

    static string SourceName(ImageSource source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString(),
        FontImageSource font => "glyph " + font.Glyph,
        StreamImageSource stream => SavedPicture(stream),
        null => null,
        _ => source.GetType().Name,
    };

    /// <summary>A picture drawn in memory (the captcha): written to the data folder for the user to look at.</summary>
    static string SavedPicture(StreamImageSource source)
    {
        // A picture made in memory is not drawn. Its stream is read synchronously and saved as a
        // file named with the first 12 hex digits of its SHA-1, with a .png ending whatever its
        // format, and the file's path stands in for the image.
        using var stream = source.Stream?.Invoke(CancellationToken.None).GetAwaiter().GetResult();
        if (stream == null)
            return nameof(StreamImageSource);
        using var bytes = new MemoryStream();
        stream.CopyTo(bytes);
        var folder = Directory.CreateDirectory(Path.Combine(HeadlessPlatform.DataFolder ?? Path.GetTempPath(), "pictures")).FullName;
        var path = Path.Combine(folder, Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(bytes.ToArray()))[..12] + ".png");
        if (!File.Exists(path))
            File.WriteAllBytes(path, bytes.ToArray());
        return path;
    }

    internal static object GetProperty(object target, string name)
    {
        try
        {
            return target?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(target);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>The text of the label nearest to the control: a sibling before it, else after it.</summary>
    internal static string LabelFor(Element element) => Neighbours(element) is var (before, after) ? before ?? after : null;

    /// <summary>
    /// The texts of the labels next to the control, before and after it among its siblings (up to two levels up),
    /// not across another control.
    /// </summary>
    internal static (string Before, string After) Neighbours(Element element)
    {
        string before = null, after = null;
        var branch = element;
        for (var level = 0; level < 2 && branch?.Parent is Layout layout && before == null && after == null; level++, branch = layout)
        {
            var siblings = ((IVisualTreeElement)layout).GetVisualChildren().OfType<Element>().ToList();
            var at = siblings.IndexOf(branch);
            for (var i = at - 1; i >= 0 && before == null; i--)
                before = FirstText(siblings[i]);
            for (var i = at + 1; i < siblings.Count && after == null; i++)
                after = FirstText(siblings[i]);
        }
        return (before is { Length: > 0 } ? before : null, after is { Length: > 0 } ? after : null);
    }

    /// <summary>A label's text, or the text of its FormattedText's spans.</summary>
    static string TextOf(Label label) =>
        label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text;

    /// <summary>The first label text in the element, "" if a control comes first, null if neither.</summary>
    static string FirstText(Element element)
    {
        if (element is VisualElement { IsVisible: false })
            return null;
        if (element is Label label)
            return string.IsNullOrWhiteSpace(TextOf(label)) ? null : TextOf(label);
        if (element is InputView or Button or ImageButton or Picker or DatePicker or TimePicker or Slider or Stepper || ToggleState(element) != null)
            return "";
        return ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(FirstText).FirstOrDefault(t => t != null);
    }

    // ----- list items -----

    static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> Rendered = new();
    static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> RenderedHeaders = new();

    /// <summary>Items are the same item when they are the same object (values: when equal).</summary>
    sealed class SameItem : IEqualityComparer<object>
    {
        public static readonly SameItem Instance = new();
        public new bool Equals(object a, object b) => a is ValueType ? object.Equals(a, b) : ReferenceEquals(a, b);
        public int GetHashCode(object o) => o is ValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
    }

    /// <summary>
    /// The view (or cell) of an item: the control's own one when it realizes its items as children (with their tap
    /// gestures), else made from the item template with the item as its BindingContext.
    /// </summary>
    internal static Element Render(Element owner, object item, DataTemplate template, bool header = false)
    {
        if (template == null || item == null)
            return null;
        if (!header && ((IVisualTreeElement)owner).GetVisualChildren().OfType<View>()
                .FirstOrDefault(v => SameItem.Instance.Equals(v.BindingContext, item)) is { } own)
            return own;
        // Each item gets one view from its template, and that view is cached for as long as the
        // owner lives. A CollectionView on a device instead recycles the views of items that
        // scroll out of sight.
        var cache = (header ? RenderedHeaders : Rendered).GetValue(owner, _ => new Dictionary<object, Element>(SameItem.Instance));
        if (cache.TryGetValue(item, out var done))
            return done;
        if (template is DataTemplateSelector selector)
            template = selector.SelectTemplate(item, owner);
        if (template?.CreateContent() is not Element view)
            return null;
        view.BindingContext = item;
        view.Parent = owner;
        cache[item] = view;
        // The new view is not attached to any platform handler, so its Loaded event is raised by
        // hand here rather than by a handler as it would be on a device.
        HeadlessPlatform.SendLoaded(view is ViewCell cell ? cell.View : view);
        return view;
    }

    static string ItemText(Element owner, object item)
    {
        if (item == null)
            return "";
        if (GetProperty(owner, "DisplayMemberPath") is string path && !string.IsNullOrEmpty(path))
            return GetProperty(item, path)?.ToString() ?? "";
        if (owner is Picker { ItemDisplayBinding: Binding { Path: { Length: > 0 } bindingPath } })
            return GetProperty(item, bindingPath)?.ToString() ?? "";
        return item.ToString();
    }

    void Items(Element owner, IEnumerable source, DataTemplate template, bool grouped, object selected)
    {
        if (source == null)
            return;
        var selectedMany = (owner as SelectableItemsView)?.SelectionMode == SelectionMode.Multiple
            ? (owner as SelectableItemsView).SelectedItems
            : null;
        var index = 0;
        var groupIndex = 0;
        // Every entry of the source is read and rendered, including ones a device's list would
        // only realize once they are scrolled into view.
        foreach (var entry in source.Cast<object>().ToList())
        {
            if (grouped && entry is IEnumerable group && entry is not string)
            {
                Add($"-- {GroupName(owner, entry)} --", null);
                var inGroup = 0;
                foreach (var item in group.Cast<object>().ToList())
                    Item(owner, item, template, selected, selectedMany, inGroup++, groupIndex);
                groupIndex++;
            }
            else
                Item(owner, entry, template, selected, selectedMany, index++, -1);
        }
    }

    static string GroupName(Element owner, object group)
    {
        var headerTemplate = GetProperty(owner, "GroupHeaderTemplate") as DataTemplate;
        var header = headerTemplate == null ? null : Render(owner, group, headerTemplate, header: true);
        var text = header switch
        {
            ViewCell cell => FirstText(cell.View),
            TextCell cell => cell.Text,
            Element view => FirstText(view),
            _ => null,
        } switch
        {
            { Length: > 0 } found => found,
            _ => null,
        };
        return text ?? (GetProperty(group, "Key") ?? GetProperty(group, "Name") ?? GetProperty(group, "Title") ?? group).ToString();
    }

    void Item(Element owner, object item, DataTemplate template, object selected, IList<object> selectedMany, int index, int groupIndex)
    {
        var view = Render(owner, item, template);
        var isSelected = Equals(item, selected) || selectedMany?.Contains(item) == true;

        var outer = _sink;
        var inner = new List<(string Text, Target Target, int Indent)>();
        _sink = inner;
        var (owner0, used0) = (_tapOwner, _tapUsed);
        (_tapOwner, _tapUsed) = (null, true);
        _indent++;
        switch (view)
        {
            case ViewCell cell:
                if (cell.View != null)
                    WalkItemRoot(cell.View);
                break;
            case TextCell cell:
                AddText(cell.Text, null);
                AddText(cell.Detail, null);
                break;
            case SwitchCell cell:
                Add($"[{(cell.On ? "x" : " ")}] {cell.Text}", new Target { Kind = TargetKind.Toggle, Text = cell.Text, Element = cell });
                break;
            case EntryCell cell:
                Add($"(entry) {cell.Label}: \"{cell.Text}\"", new Target { Kind = TargetKind.Entry, Text = cell.Placeholder, Label = cell.Label, Element = cell });
                break;
            case View root:
                WalkItemRoot(root);
                break;
        }
        _indent--;
        (_tapOwner, _tapUsed) = (owner0, used0);
        _sink = outer;

        var texts = inner.Where(l => l.Target == null).Select(l => l.Text).ToList();
        var text = texts.Count > 0 ? string.Join(" | ", texts) : ItemText(owner, item);
        Add($"• {text}{(isSelected ? "  (selected)" : "")}",
            new Target { Kind = TargetKind.Item, Text = text, Element = owner, Item = item, ItemView = view, Index = index, GroupIndex = groupIndex });
        outer.AddRange(inner.Where(l => l.Target != null));
    }

    /// <summary>An item's own view: its texts make the item's line, its buttons and inputs are targets of their own.</summary>
    void WalkItemRoot(View root)
    {
        if (!root.IsVisible)
            return;
        if (root is Layout or ContentView or Border or ScrollView)
            foreach (var child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
                Walk(child, 1);
        else
            Walk(root, 1);
    }

}
