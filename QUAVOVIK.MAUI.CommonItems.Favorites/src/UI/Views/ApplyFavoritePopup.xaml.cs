/*
 * Shows a popup that tracks a favorite being applied. Progress messages from the messenger move a
 * bar forward. A completed message replaces the bar with a success panel or an error list, then
 * reveals a close button.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

public partial class ApplyFavoritePopup : BasePopupPage
{
    public ApplyFavoritePopup(string title)
    {
        InitializeComponent();
        TitleLabel.Text = title;

        // The messenger holds this popup only weakly, so the registration by itself does not keep
        // the popup alive.
        WeakReferenceMessenger.Default.Register<ApplyFavoriteProgressMessage>(this, async (sender, message) => await ProgressionUpdate(message));
    }

    private async Task ProgressionUpdate(ApplyFavoriteProgressMessage message)
    {
        if (message.Value.Completed)
        {
            // Unregistering first stops any later messages from starting the completion sequence
            // again.
            WeakReferenceMessenger.Default.Unregister<ApplyFavoriteProgressMessage>(this);
            await CompleteProcess(message);
        }
        else
        {
            FavoriteProgressBar.Value = message.Value.CurrentProcessing;
            FavoriteProgressBar.Maximum = message.Value.MaxToProcess;
            // For example, 3 of 8 gives 0.375, which rounds to 0.38 and is shown as 38%.
            FavoriteProgressBar.CustomText = Math.Round((decimal)message.Value.CurrentProcessing / message.Value.MaxToProcess, 2).ToString("P0");
        }
    }

    private async Task CompleteProcess(ApplyFavoriteProgressMessage message)
    {
        await Task.Delay(1000);
        FavoriteProgressBar.IsVisible = false;

        // A null error list and an empty one both count as success.
        if (message.Value.Errors == null || message.Value.Errors.Count == 0)
        {
            SuccessSL.IsVisible = true;
        }
        else
        {
            ErrorLV.ItemsSource = message.Value.Errors;
            ErrorSL.IsVisible = true;
        }

        CloseButton.IsVisible = true;
    }

    private void CloseButton_OnClicked(object sender, EventArgs e)
    {
        PopupGenerator.Close(null);
    }
}
