/*
 * Wraps a boolean applying flag, passed to the constructor, as a value-changed message for the
 * messenger.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message
{
    internal class ApplyingStateChangedMessage : ValueChangedMessage<bool>
    {
        public ApplyingStateChangedMessage(bool isApplying) : base(isApplying)
        {
        }
    }
}
