/*
 * Shows the progress of a dump run in a popup, driven by dump progression messages from the
 * default weak-reference messenger. The constructor subscribes to those messages. Each message
 * that is not completed updates the progress bar. A completed message ends the subscription and,
 * after a one-second pause, swaps the bar for a success or error panel and reveals the close
 * button.
 */
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;
using System;
using System.Threading.Tasks;

namespace QUAVOVIK.Barracuda.App.Views.Dump;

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
            // Unsubscribing first means later messages cannot update the bar or run completion
            // again.
            WeakReferenceMessenger.Default.Unregister<DumpProgressionMessage>(this);

            await CompleteProcess(message);
        }
        else
        {
            DataProgressBar.Value = (double)message.Value.CurrentProcessing;
            DataProgressBar.Maximum = (double)message.Value.MaxToProcess;
            // For 3 of 8 items, 0.375 rounds to 0.38 and shows as about 38%. A zero maximum shows
            // 0% rather than dividing by zero.
            DataProgressBar.CustomText = (message.Value.MaxToProcess > 0
                ? Math.Round((Decimal)message.Value.CurrentProcessing / (Decimal)message.Value.MaxToProcess, 2)
                : 0m).ToString("P0");
        }
    }

    private async Task CompleteProcess(DumpProgressionMessage message)
    {
        await Task.Delay(1000);

        DataProgressBar.IsVisible = false;

        // A run that failed without listing errors shows only the error panel.
        if (message.Value.Failed == false && (message.Value.Errors == null || message.Value.Errors.Count == 0))
            SuccessSL.IsVisible = true;
        else
        {
            if (message.Value.Errors != null && message.Value.Errors.Count > 0)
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
        PopupGenerator.Close(null);
    }
}
