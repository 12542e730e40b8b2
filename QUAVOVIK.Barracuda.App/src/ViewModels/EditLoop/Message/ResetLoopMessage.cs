/*
 * Wraps an optional, possibly null, loop identification in a value-changed message for the
 * messenger.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message
{
    public class ResetLoopMessage : ValueChangedMessage<LoopIdentification?>
    {
        public ResetLoopMessage(LoopIdentification? value) : base(value)
        {
        }
    }
}
