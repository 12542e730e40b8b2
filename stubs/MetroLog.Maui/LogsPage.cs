// Stand-in for MetroLog.Maui's logs page (package MetroLog.Maui, not served here): the kept entries, newest first,
// and a button that closes the page.
namespace MetroLog.Maui;

internal sealed class LogsPage : ContentPage
{
    public LogsPage(Func<Task> close)
    {
        Title = "Logs";

        var entries = new CollectionView
        {
            ItemsSource = LoggerFactory.GetEntries().Reverse().Select(e => e.ToString()).ToList(),
            ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label { FontSize = 12 };
                label.SetBinding(Label.TextProperty, ".");
                return label;
            })
        };

        var closeButton = new Button { Text = "Close" };
        closeButton.Clicked += async (_, _) =>
        {
            if (close is not null)
                await close();
        };

        var layout = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };
        layout.Add(closeButton, 0, 0);
        layout.Add(entries, 0, 1);
        Content = layout;
    }
}
