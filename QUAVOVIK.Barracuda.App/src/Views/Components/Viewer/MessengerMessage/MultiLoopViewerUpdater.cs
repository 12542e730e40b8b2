using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// Asks for the viewers' data to be read again from the sensor (the viewer data fetcher answers with an
/// UpdateViewerMessage), or for the viewers to redraw what they have.
/// </summary>
public static class MultiLoopViewerUpdater
{
    public static void UpdateViewersData(UpdateViewerDataReason reason, LoopIdentification? loopIdentification = null)
    {
        WeakReferenceMessenger.Default.Send(new UpdateViewerDataMessage(new UpdateViewerDataMessageParameters
        {
            Reason = reason,
            LoopIdentification = loopIdentification
        }));
    }

    public static void UpdateViewers(UpdateViewerReason reason)
    {
        WeakReferenceMessenger.Default.Send(new UpdateViewerMessage(new UpdateViewerMessageParameters
        {
            Reason = reason
        }));
    }
}
