/*
 * Shows the progress of a dump in a popup, driven by DumpProgressionMessage broadcasts on the
 * weak-reference messenger. The constructor registers the handler, and each message either
 * advances the progress bar or, once Completed is set, unregisters and switches after a one-second
 * pause to a success or error view with a close button.
 */
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.Dump.Domain;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;

namespace QUAVOVIK.Teldabex.App.Views.Popup;

public partial class DumpProgressionPopup : BasePopupPage
{
    public DumpProgressionPopup(string title)
    {
        InitializeComponent();

        TitleLabel.Text = title;
        WeakReferenceMessenger.Default.Register<DumpProgressionMessage>(this, async (sender, message) =>
        {
            await ProgressionUpdate(message);
        });
    }

    private async Task ProgressionUpdate(DumpProgressionMessage message)
    {
        if (message.Value.Completed)
        {
            // Unregistering before the delayed completion stops later messages from updating the
            // hidden bar or running completion again.
            WeakReferenceMessenger.Default.Unregister<DumpProgressionMessage>(this);
            await CompleteProcess(message);
            return;
        }

        DataProgressBar.Value = message.Value.CurrentProcessing;
        DataProgressBar.Maximum = message.Value.MaxToProcess;
        // The ratio is rounded to two decimals and then formatted as a whole percentage, so 1 of 3
        // gives 0.33 and shows as about 33 %.
        DataProgressBar.CustomText = Math.Round((decimal)message.Value.CurrentProcessing / message.Value.MaxToProcess, 2).ToString("P0");
    }

    private async Task CompleteProcess(DumpProgressionMessage message)
    {
        await Task.Delay(1000);

        DataProgressBar.IsVisible = false;

        // Success needs both no failure flag and no errors, so a failure with an empty error list
        // still shows the error panel, just without the list.
        if (!message.Value.Failed && (message.Value.Errors == null || message.Value.Errors.Count == 0))
        {
            SuccessSL.IsVisible = true;
        }
        else
        {
            if (message.Value.Errors is { Count: > 0 })
            {
                ErrorLV.ItemsSource = message.Value.Errors;
                ErrorLV.IsVisible = true;
            }

            ErrorSL.IsVisible = true;
        }

        CloseButton.IsVisible = true;
    }

    private void CloseButton_OnClicked(object sender, EventArgs e)
    {
        PopupGenerator.Close();
    }
}
