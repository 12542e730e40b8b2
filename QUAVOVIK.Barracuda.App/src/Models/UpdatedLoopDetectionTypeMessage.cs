/*
 * Messenger message whose Value pairs a loop identification with a detection type. Recipients
 * registered for this type receive the parameters object.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Models;

public class UpdatedLoopDetectionTypeMessage : ValueChangedMessage<UpdatedLoopDetectionTypeMessageParameters>
{
    public UpdatedLoopDetectionTypeMessage(UpdatedLoopDetectionTypeMessageParameters value) : base(value)
    {
    }
}

/// <summary>
/// Payload for the message: the loop and its detection type, both set by the sender.
/// </summary>
public class UpdatedLoopDetectionTypeMessageParameters
{
    public LoopIdentification Loop { get; set; }
    public LoopDetectionType DetectionType { get; set; }
}
