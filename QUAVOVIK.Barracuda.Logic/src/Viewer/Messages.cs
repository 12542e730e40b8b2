/*
 * Messenger payloads. UpdateViewerDataMessage asks ViewerDataFetcher to refetch data for a reason
 * and an optional loop. UpdateViewerMessage announces the result, repeating the loop and
 * optionally carrying an unregister flag.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.Logic.Viewer;

public class UpdateViewerDataMessageParameters
{
    public UpdateViewerDataReason Reason { get; set; }
    public LoopIdentification? LoopIdentification { get; set; }
}

public class UpdateViewerDataMessage(UpdateViewerDataMessageParameters value) : ValueChangedMessage<UpdateViewerDataMessageParameters>(value);

public class UpdateViewerMessageParameters
{
    public UpdateViewerReason Reason { get; set; }
    public LoopIdentification? LoopIdentification { get; set; }
    public bool UnregisterIfNotTargeted { get; set; }
}

public class UpdateViewerMessage(UpdateViewerMessageParameters value) : ValueChangedMessage<UpdateViewerMessageParameters>(value);
