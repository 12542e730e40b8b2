/*
 * Wraps a parameter object in a value-changed message. The object pairs an optional loop
 * identification with a detection type, and both stay settable after the message is created.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message
{
    public class SaveUpdatedLoopMessage : ValueChangedMessage<SaveUpdatedLoopMessageParameters>
    {
        public SaveUpdatedLoopMessage(SaveUpdatedLoopMessageParameters value) : base(value)
        {
        }
    }

    public class SaveUpdatedLoopMessageParameters
    {
        public LoopIdentification? LoopIdentification { get; set; }
        public Domain.Data.LoopDetectionType DetectionType { get; set; }
    }
}
